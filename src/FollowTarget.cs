/*
 * Destroys its own object once it is over 30 units from the target.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour {

	public GameObject target;
	void Start () {
	}
	void Update () {		
		if (Vector3.Distance(target.transform.position, transform.position) > 30f) {			
			Destroy(gameObject);
		}
	}
}
