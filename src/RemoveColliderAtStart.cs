/*
 * Removes the object's collider as soon as the object starts.
 */
using UnityEngine;

public class RemoveColliderAtStart : MonoBehaviour {

	void Start ()
    {
        Destroy(GetComponent<Collider>());
	}
	
}
