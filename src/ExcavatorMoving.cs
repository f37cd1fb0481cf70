/*
 * Reads the moving axes each physics step and pushes the rigidbody along its forward axis and
 * turns it about its up axis, both scaled by the input. The last inputs read stay visible in the
 * inspector.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Drives the body only outside NonDrive, in physics steps.
/// </summary>
public class ExcavatorMoving : MonoBehaviour {

	[SerializeField] private float linearSpeed = 5f;
	[SerializeField] private float angularSpeed = 30f;

	[SerializeField] private float forwardRear;
	[SerializeField] private float leftRight;

	private Rigidbody rigidbodyThis;

	void Start () {
		rigidbodyThis = GetComponent<Rigidbody>();
	}

	void FixedUpdate () {
		if (Managers.Player.driveRegime == PlayerManager.PlayerState.NonDrive) return;
		forwardRear = CrossPlatformInputManager.GetAxis("ExcavatorMovingVertical");
		leftRight = CrossPlatformInputManager.GetAxis("ExcavatorMovingHorizontal");

		Debug.DrawRay(transform.position, transform.up * 10f, Color.blue);
		Debug.DrawRay(transform.position, transform.forward * 10f, Color.yellow);

		ApllyMoving(forwardRear);
		ApllyRotating(leftRight);
	}

	void ApllyMoving(float input) {
		// ForceMode.Acceleration ignores mass, so full input gives linearSpeed units per second
		// squared whatever the body weighs.
		if (Mathf.Abs(input) > 0.0f)
			rigidbodyThis.AddForce(transform.forward * linearSpeed * input, ForceMode.Acceleration);
	}

	void ApllyRotating(float input) {
		if (Mathf.Abs(input) > 0.0f)
			rigidbodyThis.AddTorque(transform.up * angularSpeed * input, ForceMode.Acceleration);
	}
}
