/*
 * Click broadcasts NEXT_LEVEL_CLICKED; having no listener is allowed.
 */
using UnityEngine;

public class NextLevelButton : MonoBehaviour {

    public void Click()
    {
        Messenger.Broadcast("NEXT_LEVEL_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
