/*
 * Reports one unit of progress on the configured mission when the player's non-trigger collider
 * enters this trigger. When stopPlayer is set, it reports instead on every physics step that the
 * player stays inside moving slower than 0.5.
 */
using UnityEngine;

public class FinishReached : MonoBehaviour {

	public string missionKey;
	public bool stopPlayer;

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player") && !other.isTrigger && !stopPlayer)
			Messenger<string,int>.Broadcast("ACTION_DONE", missionKey, 1, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnTriggerStay(Collider other) {
		if (stopPlayer && other.CompareTag("Player") && !other.isTrigger && Managers.Player.CalculateVelocity() < 0.5f)
			Messenger<string,int>.Broadcast("ACTION_DONE", missionKey, 1, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
