using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Utility
{
	public class SmoothFollow : MonoBehaviour
	{

		// The target we are following
		[SerializeField] Transform target;
		[SerializeField] float rotationDamping;
		[SerializeField] float heightDamping;
		// The distance in the x-z plane to the target
		[SerializeField] float distance = 10f;
		// the height we want the camera to be above the target
		[SerializeField] float height = 5f;


		// Use this for initialization
		void Start() { }

		// Update is called once per frame
		void LateUpdate()
		{
			// Early out if we don't have a target
			if (!target)
				return;

			// LateUpdate runs after the target has moved this frame, so the camera does not trail
			// by one frame.
			float wantedRotationAngle = target.eulerAngles.y;
			float wantedHeight = target.position.y + height;

			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;

			// LerpAngle takes the short way across 360 degrees. The factor is damping times
			// deltaTime: with damping 3 at 60 fps, about 0.05, so 5% of the remaining gap closes
			// each frame.
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
			currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
			Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

			// Only yaw is followed. The camera sits distance units behind the target, and its
			// smoothed height then replaces the y value.
			transform.position = target.position;
			transform.position -= currentRotation * Vector3.forward * distance;
			transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
			transform.LookAt(target);
		}
	}
}
