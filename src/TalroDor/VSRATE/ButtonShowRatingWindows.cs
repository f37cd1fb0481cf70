/*
 * A toggle button for the rating windows. Its label is refreshed each frame from the manager's
 * visibility state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.VSRATE
{
    public class ButtonShowRatingWindows : MonoBehaviour
    {
        public Text text;

        void Update()
        {
            SetText();
        }

        public void OnClicked()
        {
            // Asks for the opposite of the current visibility, so each click flips the windows.
            RateUsManager.ShowRateUs(!RateUsManager.RateUsIsVisible());
        }

        void SetText()
        {
            if (RateUsManager.RateUsIsVisible())
            {
                text.text = "Hide Rating Windows";
            }
            else
            {
                text.text = "Show Rating Windows";
            }
        }
    }
}
