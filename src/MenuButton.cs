/*
 * Broadcasts MENU_CLICKED on Click, and DONT_REQUIRE_LISTENER allows this even with no subscriber.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour
{
    public void Click()
    {
        Messenger.Broadcast("MENU_CLICKED",MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
