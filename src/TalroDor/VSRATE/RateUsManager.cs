using UnityEngine;

namespace TalroDor.VSRATE
{
    /// <summary>
    /// The rating window of the scene. The buttons call the static members, which act on the
    /// instance placed in the scene.
    /// </summary>
    public class RateUsManager : MonoBehaviour
    {
        public GameObject rateUsWindow;
        public string feedbackEmail;

        private static RateUsManager instance;

        void Awake()
        {
            instance = this;
        }

        public static void ShowRateUs(bool show)
        {
            instance.rateUsWindow.SetActive(show);
        }

        public static bool RateUsIsVisible()
        {
            return instance.rateUsWindow.activeSelf;
        }

        public static void HideRateUsWindows()
        {
            ShowRateUs(false);
        }

        /// <summary>
        /// Opens this app's store page, the same link as URLButton.RateUs.
        /// </summary>
        public static void OpenRateUsURL()
        {
            Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
            HideRateUsWindows();
        }

        public static void SendEmail()
        {
            Application.OpenURL("mailto:" + instance.feedbackEmail);
            HideRateUsWindows();
        }
    }
}
