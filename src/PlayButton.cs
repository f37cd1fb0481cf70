/*
 * Click broadcasts PLAY_CLICKED; having no listener is allowed.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour {

    public void Click()
    {
        Messenger.Broadcast("PLAY_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
