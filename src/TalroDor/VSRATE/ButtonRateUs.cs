/*
 * A UI click handler that opens the rating link.
 */
using UnityEngine;

namespace TalroDor.VSRATE
{
    public class ButtonRateUs : MonoBehaviour
    {
        public void OnClikedRateUs()
        {
            RateUsManager.OpenRateUsURL();
        }
    }
}
