/*
 * Broadcasts CONCRETE_BUTTON_CLICKED on Click, with or without a listener.
 */
using UnityEngine;

public class ConcreteSprayButton : MonoBehaviour

{
    public void Click()
    {
        Messenger.Broadcast("CONCRETE_BUTTON_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
