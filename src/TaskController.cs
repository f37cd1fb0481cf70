/*
 * Moves this trigger marker along a mission's checkpoints and keeps arrow pointed at it. A
 * Navigator overload sets the finish point and checkpoint list, places the marker on checkpoint 0
 * or the finish, and starts the arrow coroutine. Each CHECKPOINT_ENTERED message moves the marker
 * to the next index, or to the finish once no checkpoint carries that index. The arrow is hidden
 * while a tagged collider is inside the marker.
 */
using UnityEngine;

[RequireComponent (typeof (SphereCollider))]
public class TaskController : MonoBehaviour {

	public Transform arrow;
	
	private int currentMission = 0;
	Vector3 startPosition;
	Transform finishPosition;
	Checkpoint[] checkpoints;
	int nextCheckpointIndex;

	public string tagToDeactivate = "Player";

	void Start () {
		Subscribe ();
	}

	/// <summary>
	/// Entering checkpoint 2 targets index 3; if no checkpoint has index 3, the marker goes to the
	/// finish.
	/// </summary>
	void OnCheckpointEnter(int checkpointIndex) {
		nextCheckpointIndex = checkpointIndex + 1;
		FindNextChekpoint ();
	}

	/// <summary>
	/// Matches on checkpointIndex rather than array position, because GetComponentsInChildren
	/// returns hierarchy order.
	/// </summary>
	void FindNextChekpoint() {
		for(int i = 0; i < checkpoints.Length; ++i) {
			if(checkpoints[i].checkpointIndex == nextCheckpointIndex) {
				transform.position = checkpoints[i].transform.position;
				return;
			}
		
		}
		
		transform.position = finishPosition.position;
	}

	public void OnDestroy()
	{
		Unsubscribe ();
	}

	void OnTriggerEnter(Collider col){
		if (!col.CompareTag (tagToDeactivate)) return;
		arrow.gameObject.SetActive (false);
	}

	void OnTriggerExit(Collider col){
		if (!col.CompareTag (tagToDeactivate)) return;
		arrow.gameObject.SetActive (true);
	}

	void OnDrawGizmos(){
		Gizmos.color = new Color(255.0f, 0.0f, 0.0f, 128.0f);
		Gizmos.DrawSphere (transform.position, 10);
	}

	void Subscribe(){
		Messenger<int>.AddListener ("CHECKPOINT_ENTERED", OnCheckpointEnter);
	}
	
	void Unsubscribe(){
		Messenger<int>.RemoveListener ("CHECKPOINT_ENTERED", OnCheckpointEnter);
	}

	public void Navigator(Mission currentMission)
	{
		// Without a finish, the whole marker is deactivated and no arrow coroutine starts.
		if (currentMission.positionFinish == null)
		{
			Activate (false);
			return;
		} 

		Activate (true);


		finishPosition = currentMission.positionFinish;		
		nextCheckpointIndex = 0;


		if (currentMission.checkpoints != null)
		{
			// Collects checkpoints from the whole child hierarchy of the checkpoints object.
			checkpoints = currentMission.checkpoints.GetComponentsInChildren<Checkpoint>();
			if(checkpoints.Length > 0)
				FindNextChekpoint();
			else transform.position = finishPosition.position;
		}
		else {
			transform.position = finishPosition.position;
		}

		StartCoroutine (CrUpdateArrow ());
	}

	public void Navigator(NMultiMission.NMission currentMission)
	{
		// Follows the same flow, with finish and checkpoints taken from
		// MultiMissionManager.instance.currentLocation.
		if (MultiMissionManager.instance.currentLocation.positionFinish == null)
		{
			Activate (false);
			return;
		} 
		
		Activate (true);
		
		
		finishPosition = MultiMissionManager.instance.currentLocation.positionFinish;		
		nextCheckpointIndex = 0;
		
		
		if (MultiMissionManager.instance.currentLocation.checkpoints != null)
		{
			checkpoints = MultiMissionManager.instance.currentLocation.checkpoints.GetComponentsInChildren<Checkpoint>();
			if(checkpoints.Length > 0)
				FindNextChekpoint();
			else transform.position = finishPosition.position;
		}
		else {
			transform.position = finishPosition.position;
		}
		
		StartCoroutine (CrUpdateArrow ());
	}

	void Activate(bool enable) {
		// Deactivating the GameObject also stops coroutines running on it, including
		// CrUpdateArrow.
		gameObject.SetActive (enable);

		GetComponent<SphereCollider> ().enabled = enable;
		arrow.gameObject.SetActive (enable);
	}

	System.Collections.IEnumerator CrUpdateArrow () {
	
		while(true) {
			// LookAt aims the arrow straight at the marker, then the pitch is fixed at 60 degrees
			// while yaw and roll are kept.
			arrow.LookAt(transform);
			Vector3 tmpVect3 = arrow.eulerAngles;
			tmpVect3.x = 60;
			arrow.eulerAngles = tmpVect3;
			yield return null;
		}
	}

}
