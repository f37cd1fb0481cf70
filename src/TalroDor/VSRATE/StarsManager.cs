/*
 * Star rating widget: Awake makes every star image fully transparent, and OnClicked lights the
 * stars up to the clicked index, clears the rest, then raises the static onNewratingEvent with
 * that index. The event is static, so it is shared by all instances, and each star object needs a
 * UI Image component.
 */
using UnityEngine;

namespace TalroDor.VSRATE
{
    public class StarsManager : MonoBehaviour
    {
        public delegate void OnNewratingEventHandler(int index);

        public static event OnNewratingEventHandler onNewratingEvent;

        public GameObject[] stars;

        private void Awake()
        {
            for (int i = 0; i < stars.Length; ++i)
            {
                SetColorAlpha(stars[i], 0);
            }
        }

        /// <summary>
        /// num is zero-based: with five stars, num 2 lights stars 0 to 2 and clears stars 3 and 4.
        /// </summary>
        public void OnClicked(int num)
        {
            for (int i = 0; i <= num; ++i)
            {
                SetColorAlpha(stars[i], 1);
            }

            for (int i = num + 1; i < stars.Length; ++i)
            {
                SetColorAlpha(stars[i], 0);
            }

            if (onNewratingEvent != null)
            {
                onNewratingEvent(num);

            }
        }

        private void SetColorAlpha(GameObject obj, float alpha)
        {
            Color color = obj.GetComponent<UnityEngine.UI.Image>().color;
            color.a = alpha;
            obj.GetComponent<UnityEngine.UI.Image>().color = color;
        }
    }
}
