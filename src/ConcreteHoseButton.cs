/*
 * Broadcasts HOSE_BUTTON_CLICKED on Click, with or without a listener.
 */
using UnityEngine;

public class ConcreteHoseButton : MonoBehaviour

{
    public void Click()
    {
        Messenger.Broadcast("HOSE_BUTTON_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
