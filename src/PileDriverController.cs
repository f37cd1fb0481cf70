/*
 * Drives a pile driver's working parts while the player is in the NonDrive state. Each frame
 * Update reads the tower axis and three scrollbars, and the Aplly methods raise or lower the drill
 * and tube, spin the drill, and pay out or reel in the hook cable. Drill and tube limits are
 * coupled through an offset captured at Start, so neither can close the starting gap. Each helper
 * sets a shared playHydraulicSound flag, which Update turns into one Play or Stop when it changes.
 * Drill depth is broadcast as DRILL_UNDER_TERRAIN, and zone messages decide whether the child
 * Deformer may deform. In drive mode only the track textures scroll.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class PileDriverController : MonoBehaviour {

    public float vtest;

    [Header("VEHICLE COMPONENTS")]
    [SerializeField]
    private Transform arm;
    [SerializeField]
    private Transform tower;
    [SerializeField]
    private Transform drill;
    [SerializeField]
    private Material leftTrack;
    [SerializeField]
    private Material rightTrack;
    [SerializeField]
    private Transform hook;
    [SerializeField]
    private Transform trossAnchor;
    [SerializeField]
    private Transform tross;
    [SerializeField]
    private Transform drillTubeAnchor;
    [SerializeField]
    private Transform drillAnchor;
    [SerializeField]
    private Transform tube;
    [SerializeField]
    private Transform tubeAnchor;
    [SerializeField]
    private Transform tubeAnchorTower;

    [Header("VEHICLE SETTINGS")]
    [SerializeField]
    private float speedTower;
    [SerializeField]
    private float speedDrill;
    [SerializeField]
    private float speedRotDrill;
    [SerializeField]
    private float speedHook;
    [SerializeField]
    private float minDrillPosition;
    [SerializeField]
    private float maxDrillPosition;
    [SerializeField]
    private float maxTrosLength;
    [SerializeField]
    private float minTubePosition;
    [SerializeField]
    private float maxTubePosition;
    [SerializeField]
    private float speedRotTubing;
    [SerializeField]
    private float speedMovTubing;

    [Header("VEHICLE INPUT")]
    [SerializeField]
    private Scrollbar drillControls;
    [SerializeField]
    private Scrollbar tubeControls;
    [SerializeField]
    private Scrollbar hookCraneControl;

    [Header("AUDIO")]
    [SerializeField]
    private AudioSource hydraulicSound;

    [Header("KEYS")]
    [SerializeField]
    private string keyInCorrectZone;

    /// <summary>
    /// Set by any movement during a frame and cleared at the start of each NonDrive Update.
    /// </summary>
    private bool playHydraulicSound;
    /// <summary>
    /// Last state handed to HydraulicSound, so the audio is started or stopped only on a change
    /// instead of being restarted every frame.
    /// </summary>
    private bool currentHydraulicStatus;
    private Deformer deformer;
    private bool inCorrectZone;
    /// <summary>
    /// Gap between the tube and drill local heights at Start. The drill's upper bound and the
    /// tube's lower bound are derived from it, so the gap never shrinks below its starting value.
    /// </summary>
    private float drillTubeOffset;
    private bool drillUnderTerrain;
    /// <summary>
    /// Last value broadcast as DRILL_UNDER_TERRAIN, so the message goes out only when the state
    /// flips.
    /// </summary>
    private bool currentDrillTerrainStatus;

    /// <summary>
    /// InitializeSettings reads the tube and drill positions, so both must be assigned in the
    /// inspector before Start runs.
    /// </summary>
    private void Start () {
        InitializeSettings();
        FindDeformer();
        Subscribing();
	}

    /// <summary>
    /// Removing the listeners stops the messenger from calling handlers on a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        Unsubscribing();
    }

    private void Subscribing()
    {
        Messenger<string>.AddListener("IN_CORRECT_ZONE", CorrectZoneHandler);
        Messenger<Transform, Transform>.AddListener("ATTACH_TRY", OnAttachTry);
    }

    private void Unsubscribing()
    {
        Messenger<string>.RemoveListener("IN_CORRECT_ZONE", CorrectZoneHandler);
        Messenger<Transform, Transform>.RemoveListener("ATTACH_TRY", OnAttachTry);
    }

    private void InitializeSettings()
    {
        currentDrillTerrainStatus = false;
        drillUnderTerrain = false;
        inCorrectZone = false;
        currentHydraulicStatus = false;
        drillTubeOffset = tube.localPosition.y - drill.localPosition.y;
    }

    /// <summary>
    /// Any key other than keyInCorrectZone clears the flag, which then keeps the drill from
    /// enabling deformation.
    /// </summary>
    private void CorrectZoneHandler(string message)
    {
        if (message == keyInCorrectZone)
        {
            inCorrectZone = true;
        } else
        {
            inCorrectZone = false;
        }
    }

    /// <summary>
    /// Reparents whatever transform the ATTACH_TRY sender passes, with no zone or mode check.
    /// SetParent with one argument keeps the world position.
    /// </summary>
    private void OnAttachTry(Transform obj, Transform newParent)
    {
        obj.SetParent(newParent);
    }

    private void Update()
    {
        // In drive mode only the tracks animate. The body is made non-kinematic so physics can
        // move it, and the hydraulic sound is stopped with its status reset.
        if (Managers.Player.driveRegime != PlayerManager.PlayerState.NonDrive)
        {
            ApllyTrackOffset();
            GetComponent<Rigidbody>().isKinematic = false;
            HydraulicSound(false);
            currentHydraulicStatus = false;
            return;
        }
        else
        {
            // In work mode the body is frozen once its speed drops below 0.3, so it stays still
            // while the arm works. Above that speed it keeps coasting until it slows.
            if (GetComponent<Rigidbody>().velocity.magnitude < 0.3f)
            {
                GetComponent<Rigidbody>().isKinematic = true;
            }
        }
        playHydraulicSound = false;
        float horizontal = CrossPlatformInputManager.GetAxis("PileDriverHorizontal");
        // The tower cannot slew while the drill is below terrain level.
        if (drillUnderTerrain)
        {
            horizontal = 0f;
        }
        if (horizontal != 0)
        {
            // Time.deltaTime makes speedTower a rate in degrees per second; e.g. speedTower 30
            // with a full axis of 1 at 0.02 s per frame turns the tower 0.6 degrees.
            tower.eulerAngles = tower.eulerAngles + new Vector3(0, speedTower * horizontal * Time.deltaTime, 0);
            playHydraulicSound = true;
        }
        // Each Aplly call may set playHydraulicSound, so the sound check must come after all of
        // them.
        ApllyDrilling();
        ApllyHooking();
        ApllyTubing();
        if (currentHydraulicStatus != playHydraulicSound)
        {
            HydraulicSound(playHydraulicSound);
            currentHydraulicStatus = playHydraulicSound;
        }
        if (currentDrillTerrainStatus != drillUnderTerrain)
        {
            currentDrillTerrainStatus = drillUnderTerrain;
            Messenger<bool>.Broadcast("DRILL_UNDER_TERRAIN", drillUnderTerrain, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void ApllyHooking()
    {
        // The distance is made negative when the hook is above the anchor, so with a positive
        // maxTrosLength the cable can still pay out from there.
        float distance = Vector3.Distance(hook.transform.position, trossAnchor.transform.position);
        if (hook.transform.position.y > trossAnchor.transform.position.y)
        {
            distance = -distance;
        }
        
        // Scrollbar value 0 lengthens the cable by scaling tross on Y until the distance reaches
        // maxTrosLength, and 1 shortens it while the distance exceeds 7. Values in between do
        // nothing.
        if (distance < maxTrosLength && hookCraneControl.value == 0)
        {
            tross.transform.localScale += Vector3.up * speedHook * Time.deltaTime;
            playHydraulicSound = true;
        }
        else if (distance > 7f && hookCraneControl.value == 1)
        {
            tross.transform.localScale += Vector3.down * speedHook * Time.deltaTime;
            playHydraulicSound = true;
        }
        // The hook is snapped each frame to the first child of tross, so it follows the scaled
        // cable end; tross must have at least one child.
        hook.transform.position = tross.GetChild(0).transform.position;
    }

    private void ApllyDrilling ()
    {
        // The drill's upper bound is the tube height minus the start offset, capped by
        // maxDrillPosition; e.g. offset 10, tube at 170 and max 165 give an upper bound of 160.
        float drillPosCorrection = tube.localPosition.y - drillTubeOffset;
        drillPosCorrection = Mathf.Min(drillPosCorrection, maxDrillPosition);
        ApllyYTransform(drillControls, drill, minDrillPosition, drillPosCorrection, speedDrill, true);
        ApplyYRotation(drillControls, drill, speedRotDrill);
        // Below local height 145 the drill counts as under terrain, which blocks tower rotation in
        // Update and is broadcast on change.
        if (drill.localPosition.y < 145f)
        {
            drillUnderTerrain = true;
        } else
        {
            drillUnderTerrain = false;
        }
    }

    private void ApllyTubing()
    {
        // The tube's lower bound mirrors the drill's: the drill height plus the offset, raised to
        // at least minTubePosition; e.g. drill at 150, offset 10 and min 155 give 160.
        float tubePosCorrection = drill.localPosition.y + drillTubeOffset;
        tubePosCorrection = Mathf.Max(minTubePosition, tubePosCorrection);
        ApllyYTransform(tubeControls, tube, tubePosCorrection, maxTubePosition, speedMovTubing, false);
    }

    /// <summary>
    /// Scrollbar value exactly 1 moves obj up, exactly 0 moves it down, and anything in between
    /// holds it. The bound is checked before the step, so one frame's step can carry obj slightly
    /// past it.
    /// </summary>
    private void ApllyYTransform(Scrollbar control, Transform obj, float minPos, float maxPos, float speedMovement, bool deformator)
    {
        float currentPosition = obj.localPosition.y;
        if (control.value == 1f && currentPosition < maxPos)
        {
            obj.transform.localPosition += new Vector3(0, speedMovement * Time.deltaTime, 0);
            playHydraulicSound = true;
        }
        else if (control.value == 0 && currentPosition > minPos)
        {
            obj.transform.localPosition -= new Vector3(0, speedMovement * Time.deltaTime, 0);
            playHydraulicSound = true;
            // For the drill, deformation is enabled only while it is moving down inside the
            // correct zone.
            if (deformator)
            {
                if (inCorrectZone)
                {
                    deformer.canDeform = true;
                }
                else
                {
                    deformer.canDeform = false;
                }
            }
        } else if (deformator)
        {
            // Reached when the drill neither moves up nor down this frame, including when it sits
            // at a bound. The upward branch leaves canDeform as it was.
            deformer.canDeform = false;
        }
    }

    /// <summary>
    /// Rotation has no limits and runs whenever the scrollbar sits at either end, even when
    /// ApllyYTransform has stopped the drill at a bound.
    /// </summary>
    private void ApplyYRotation(Scrollbar control, Transform obj, float speedRotation)
    {
        if (control.value == 1f)
        {
            obj.transform.localEulerAngles += new Vector3(0, speedRotation * Time.deltaTime, 0);
            playHydraulicSound = true;
        }
        else if (control.value == 0)
        {
            obj.transform.localEulerAngles -= new Vector3(0, speedRotation * Time.deltaTime, 0);
            playHydraulicSound = true;
        }
    }

    /// <summary>
    /// AudioSource.Play restarts the clip, which is why Update calls this only when the status
    /// changes.
    /// </summary>
    private void HydraulicSound(bool enable)
    {
        if (enable)
        {
            hydraulicSound.Play();
        }
        else
        {
            hydraulicSound.Stop();
        }
    }

    private void ApllyTrackOffset ()
    {
        float moveVertical = CrossPlatformInputManager.GetAxis("PileDriverMovingVertical");
        float moveHorizontal= CrossPlatformInputManager.GetAxis("PileDriverMovingHorizontal");
        // Textures scroll forward when there is forward input or the forward velocity component
        // exceeds 0.03. Otherwise they scroll the other way on backward input or any speed above
        // 0.03.
        if (moveVertical > 0 || Vector3.Dot(GetComponent<Rigidbody>().velocity, transform.forward) > 0.03f)
        {
            leftTrack.mainTextureOffset += new Vector2(0, -GetComponent<Rigidbody>().velocity.magnitude * Time.deltaTime);
            rightTrack.mainTextureOffset += new Vector2(0, -GetComponent<Rigidbody>().velocity.magnitude * Time.deltaTime);
        }
        else  if (moveVertical < 0 || GetComponent<Rigidbody>().velocity.magnitude > 0.03f)
        {
            leftTrack.mainTextureOffset -= new Vector2(0, -GetComponent<Rigidbody>().velocity.magnitude * Time.deltaTime);
            rightTrack.mainTextureOffset -= new Vector2(0, -GetComponent<Rigidbody>().velocity.magnitude * Time.deltaTime);
        }
        // Steering scrolls the two tracks in opposite directions, 3 offset units per second at
        // full axis, on top of the speed-based scroll.
        leftTrack.mainTextureOffset -= new Vector2(0, moveHorizontal*3 * Time.deltaTime);
        rightTrack.mainTextureOffset += new Vector2(0, moveHorizontal*3 * Time.deltaTime);
    }

    /// <summary>
    /// Takes the first Deformer on this object or its children. ApllyYTransform writes canDeform on
    /// it, so one must exist whenever the drill moves.
    /// </summary>
    private void FindDeformer()
    {
        deformer = GetComponentInChildren<Deformer>();
    }
}
