/*
 * Click broadcasts PAUSE_CLICKED; having no listener is allowed.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {

    public void Click()
    {
        Messenger.Broadcast("PAUSE_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
