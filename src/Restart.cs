/*
 * A UI click handler that broadcasts a restart message, even when nobody listens.
 */
using UnityEngine;

public class Restart : MonoBehaviour
{
    public void Click()
    {
        Messenger.Broadcast("RESTAR_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
}
