/*
 * Reports trigger contacts with anything not tagged ConcretePump by broadcasting start and end
 * messages that carry the configured arm object.
 */
using UnityEngine;

public class DetectCollision : MonoBehaviour {

	public GameObject arm;

	void OnTriggerEnter(Collider other) {
		if (!other.CompareTag("ConcretePump"))
			Messenger<GameObject>.Broadcast("COLLISION_DETECTED", arm, MessengerMode.DONT_REQUIRE_LISTENER);
	}
	void OnTriggerExit(Collider other) {
		if (!other.CompareTag("ConcretePump"))
			Messenger<GameObject>.Broadcast("COLLISION_FINISHED", arm, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
