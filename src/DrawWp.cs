/*
 * A component that hooks Unity's scene-view gizmo drawing callback.
 */
using UnityEngine;

public class DrawWp : MonoBehaviour {

	void OnDrawGizmos() {
	}

}
