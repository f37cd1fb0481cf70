/*
 * Works the excavator's upper parts from player input while the player is in the NonDrive state.
 * It turns the tower about the vertical axis and swings each arm segment and the scoop within
 * angle limits set relative to their starting pose, and it plays a hydraulic sound while anything
 * moves. In any other state it only scrolls the track materials to match the body's motion and
 * leaves the body to physics. Start must record the starting angles before Update uses them as the
 * centre of each limit range.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class ExcavatorController : MonoBehaviour {

	[Header("SETTINGS")]
	[SerializeField] private float speedOfExcavator = 10f;
	[SerializeField] private float speedOfArm = 10f;
	[SerializeField] private float speedOfScoop = 50f;

	[Header("LIMITS")]
	[SerializeField] private float holeArmMaxAngle = 30f;
	[SerializeField] private float holeArmMinAngle = -30f;
	[SerializeField] private float smallArmMaxAngle = 30f;
	[SerializeField] private float smallArmMinAngle = -30f;
	[SerializeField] private float scoopMaxAngle = 30f;
	[SerializeField] private float scoopMinAngle = -30f;

	[SerializeField] private Rigidbody holeArmRigidbody;
	[SerializeField] private Rigidbody smallArmRigidbody;
	[SerializeField] private Rigidbody scoopRigidbody;
	[SerializeField] private Transform holeArm;
	[SerializeField] private Transform smallArm;
	[SerializeField] private Transform scoop;
	[SerializeField] private Scrollbar holeArmControls;
	[SerializeField] private Scrollbar smallArmControls;
	[SerializeField] private Scrollbar scoopControls;	

	[SerializeField] private Transform tower;

	[SerializeField] private Material leftTrack;
	[SerializeField] private Material rightTrack;

	[Header("Audio")]
	[SerializeField] private AudioSource hydraulicSound;	
	/// <summary>
	/// Starting local z angles in the -180..180 range; with a start of 20 and limits of ±30, the
	/// part moves between -10 and 50.
	/// </summary>
	private float initialHoleArmAngle;
	private float initialSmallArmAngle;
	private float initialScoopAngle;
	/// <summary>
	/// Any moving part sets this during each Update; currentHydraulicStatus holds what the audio
	/// source was last told, so Play and Stop are called only when the state changes.
	/// </summary>
	private bool playHydraulicSound;
	private bool currentHydraulicStatus;

	private ScoopController m_scoopController;

	void Awake() {
		m_scoopController = GetComponent<ScoopController>();
	}

	void Start () {
		// Euler z comes back in 0..360; values above 180 are shifted down, so 350 becomes -10 and
		// compares correctly with negative limits.
		initialHoleArmAngle = (holeArm.localEulerAngles.z > 180) ? holeArm.localEulerAngles.z - 360 : holeArm.localEulerAngles.z;
		initialSmallArmAngle = (smallArm.localEulerAngles.z > 180) ? smallArm.localEulerAngles.z - 360 : smallArm.localEulerAngles.z;
		initialScoopAngle = (scoop.localEulerAngles.z > 180) ? scoop.localEulerAngles.z - 360 : scoop.localEulerAngles.z;
		currentHydraulicStatus = false;
	}

	void Update () {
		// Outside NonDrive the body is moved by forces, so it is kept non-kinematic, the tracks
		// are animated and the hydraulics are silenced.
		if (Managers.Player.driveRegime != PlayerManager.PlayerState.NonDrive) {
			ApllyTrackOffset();
			GetComponent<Rigidbody>().isKinematic = false;
			HydraulicSound(false);
			currentHydraulicStatus = false;
			return;
		}
		// While the upper parts are being worked, a body that has nearly stopped becomes kinematic
		// and holds still; above 0.3 it keeps coasting.
		if (GetComponent<Rigidbody>().velocity.magnitude < 0.3f) GetComponent<Rigidbody>().isKinematic = true;

		playHydraulicSound = false;
		float moveExcavator = CrossPlatformInputManager.GetAxis("ExcavatorHorizontal");
		if (moveExcavator != 0f) {
			// Only yaw is kept: the tower's world x and z rotation are forced to zero, so a tilted
			// body does not tilt it.
			tower.transform.eulerAngles = new Vector3(0f, tower.transform.eulerAngles.y + speedOfExcavator * moveExcavator * Time.deltaTime, 0f);
			playHydraulicSound = true;
		}
		// Both arms share speedOfArm, and each range is offset by that part's starting angle.
		ApllyRotationTransform(holeArmControls, holeArm, initialHoleArmAngle + holeArmMinAngle, holeArmMaxAngle + initialHoleArmAngle, speedOfArm);
		ApllyRotationTransform(smallArmControls, smallArm, initialSmallArmAngle + smallArmMinAngle, smallArmMaxAngle + initialSmallArmAngle, speedOfArm);
		ApllyRotationTransform(scoopControls, scoop, initialScoopAngle + scoopMinAngle, scoopMaxAngle + initialScoopAngle, speedOfScoop);

		if (currentHydraulicStatus != playHydraulicSound) {
			HydraulicSound(playHydraulicSound);
			currentHydraulicStatus = playHydraulicSound;
		}
	}

	private void ApllyRotationRigidbody(Scrollbar control, Rigidbody rotator, float minAngle, float maxAngle, float speed) {
		float currentAngle = (rotator.transform.localEulerAngles.z > 180) ? rotator.transform.localEulerAngles.z - 360 : rotator.transform.localEulerAngles.z;
		float type =0f;
		if (control.value == 1f && currentAngle < maxAngle) {
			type = 1f;
		} else if (control.value == 0f && currentAngle > minAngle) {
			type = -1f;
		}
		Vector3 eulerAngle = new Vector3(speed, 0, 0);
		Quaternion deltaRotation = Quaternion.Euler(eulerAngle * Time.deltaTime * type);
		rotator.MoveRotation(rotator.rotation * deltaRotation);
	}

	/// <summary>
	/// The scrollbar works as a three-state switch: exactly 1 raises z at speed degrees per second,
	/// exactly 0 lowers it, and any value in between holds. The limit is checked before each step,
	/// so the angle can pass it by up to one frame's step.
	/// </summary>
	private void ApllyRotationTransform(Scrollbar control, Transform rotator, float minAngle, float maxAngle, float speed) {
		float currentAngle = (rotator.transform.localEulerAngles.z > 180) ? rotator.transform.localEulerAngles.z - 360 : rotator.transform.localEulerAngles.z;
		if (control.value == 1f && currentAngle < maxAngle) {
			rotator.transform.localEulerAngles = new Vector3(rotator.transform.localEulerAngles.x, rotator.transform.localEulerAngles.y, rotator.transform.localEulerAngles.z + speed * Time.deltaTime);
			playHydraulicSound = true;
		} else if (control.value == 0f && currentAngle > minAngle) {
			rotator.transform.localEulerAngles = new Vector3(rotator.transform.localEulerAngles.x, rotator.transform.localEulerAngles.y, rotator.transform.localEulerAngles.z - speed * Time.deltaTime);
			playHydraulicSound = true;
		}
	}

	private void HydraulicSound(bool enable) {
		if (enable)
			hydraulicSound.Play();
		else
			hydraulicSound.Stop();
	}

	/// <summary>
	/// Scrolls both track textures by the body's speed each frame; steering input adds opposite
	/// offsets to the two tracks, so they turn against each other.
	/// </summary>
	private void ApllyTrackOffset() {
		float moveVertical = CrossPlatformInputManager.GetAxis("ExcavatorMovingVertical");
		float moveHorizontal = CrossPlatformInputManager.GetAxis("ExcavatorMovingHorizontal");
		// Forward input, or forward velocity above 0.03, moves the offset down; otherwise reverse
		// input, or any speed above 0.03, moves it up by the same amount.
		if (moveVertical > 0.0f || Vector3.Dot(GetComponent<Rigidbody>().velocity, transform.forward) > 0.03f) {
			leftTrack.mainTextureOffset += new Vector2(0f, -GetComponent<Rigidbody>().velocity.magnitude * Time.deltaTime);
			rightTrack.mainTextureOffset += new Vector2(0f, -GetComponent<Rigidbody>().velocity.magnitude * Time.deltaTime);
		} else if (moveVertical < 0.0f || GetComponent<Rigidbody>().velocity.magnitude > 0.03f) {
			leftTrack.mainTextureOffset -= new Vector2(0f, -GetComponent<Rigidbody>().velocity.magnitude * Time.deltaTime);
			rightTrack.mainTextureOffset -= new Vector2(0f, -GetComponent<Rigidbody>().velocity.magnitude * Time.deltaTime);
		}
		// Steering adds 3 texture units per second at full input, subtracted on the left track and
		// added on the right.
		leftTrack.mainTextureOffset -= new Vector2(0f, moveHorizontal * 3 * Time.deltaTime);
		rightTrack.mainTextureOffset += new Vector2(0f, moveHorizontal * 3 * Time.deltaTime);
	}
}
