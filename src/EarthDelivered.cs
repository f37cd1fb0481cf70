/*
 * Sets a flag on the linked scoop controller while a collider with the configured tag is inside
 * this trigger, and clears it on exit.
 */
using UnityEngine;

public class EarthDelivered : MonoBehaviour {

	[SerializeField] private ScoopController scoopController;
	[SerializeField] private string tagOfCollider = "none";

	void OnTriggerEnter(Collider collider) {
		if (collider.CompareTag(tagOfCollider))
			scoopController.scoopOverTruck = true;
	}

	void OnTriggerExit(Collider collider) {
		if (collider.CompareTag(tagOfCollider))
			scoopController.scoopOverTruck = false;
	}
}
