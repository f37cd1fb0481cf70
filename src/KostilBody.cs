/*
 * Damps sudden jumps in SelfRigidbody's velocity and clamps its yaw spin, using a coroutine that
 * starts on enable.
 */
using UnityEngine;
using System.Collections;

public class KostilBody : MonoBehaviour {
   public Rigidbody SelfRigidbody;
   public bool isTrailer;
   public Rigidbody carRigidbody;
   private Vector3 currentVel;
   public Vector3 curentVelosVector3 = new Vector3();
   public Vector3 oldVelosVector3 = new Vector3();
   public float RangeLimitChange = 0.5f;
   public float downChange = 0.9f;
   public float angularChange = 0.1f;
   public bool isBot = true;

	void OnEnable ()
	{
		currentVel = SelfRigidbody.velocity;
		StartCoroutine (LimitVelocityChange ());
	}
	
	/// <summary>
	/// Each loop compares the velocity sampled one physics step earlier with the value stored at
	/// the end of the previous loop, starting from the initial oldVelosVector3. With
	/// RangeLimitChange 0.5 and downChange 0.9, a jump of 0.7 sets velocity to the old one times
	/// 0.9, and a jump of 1.2 sets it to the old one times 0.81. Angular y is then clamped to plus
	/// or minus angularChange.
	/// </summary>
	private IEnumerator LimitVelocityChange(){
		while (true) {
			curentVelosVector3 = SelfRigidbody.velocity;
			yield return new WaitForFixedUpdate();
			float d = Vector3.Distance (oldVelosVector3, curentVelosVector3);
			if (d>RangeLimitChange) {
				if (d < RangeLimitChange * 2) {
					SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange , oldVelosVector3.y*downChange , oldVelosVector3.z * downChange );
				} 
				else {
					SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange*downChange , oldVelosVector3.y*downChange*downChange , oldVelosVector3.z * downChange*downChange );
				}
			}
			oldVelosVector3 = SelfRigidbody.velocity;

			if (SelfRigidbody.angularVelocity.y > angularChange) {
				SelfRigidbody.angularVelocity =new Vector3 (SelfRigidbody.angularVelocity.x,  angularChange , SelfRigidbody.angularVelocity.z );
			}
			if (SelfRigidbody.angularVelocity.y < -angularChange) {
				SelfRigidbody.angularVelocity = new Vector3 (SelfRigidbody.angularVelocity.x,  -angularChange , SelfRigidbody.angularVelocity.z );
			}
			yield return new WaitForFixedUpdate();
		}
	}


}
