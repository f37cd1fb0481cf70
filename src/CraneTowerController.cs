/*
 * Controls a tower crane. In Update, and only in the NonDrive regime, an axis turns the tower and
 * the hookBase arm slides along its selected local axes. FixedUpdate changes the cable length in
 * every regime and then copies the hook arm's position to the hook model. Motion steps set
 * playHydraulicSound; HydraulicSound, at the end of Update or on the early return, plays or stops
 * the clip and clears the flag, so cable motion from FixedUpdate is heard on the next Update.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CraneTowerController : MonoBehaviour {

    #region variables
    [Header("VEHICLE COMPONENTS")]
    [SerializeField] Transform tower;
    [SerializeField] Transform hookModel;
    [SerializeField] Transform tross;
    [SerializeField] Transform trossAnchor;
    [SerializeField] ArmInput hookBase;
    [SerializeField] ArmInput hook;
    [Header("VEHICLE SETTINGS")]
    [SerializeField] float speedTower;
    [Header("AUDIO")]
    [SerializeField] AudioSource hydraulicSound;
    private bool playHydraulicSound;
    private bool currentHydraulicStatus;
    public float testLength;
    #endregion

    void Start () {
        InitializeSettings();		
	}

    void InitializeSettings()
    {
        currentHydraulicStatus = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (Managers.Player.driveRegime != PlayerManager.PlayerState.NonDrive)
        {
            HydraulicSound(false);
            return;
        }
        Tower();
        HookBase();
        HydraulicSound(playHydraulicSound);
    }

    void Tower() {
        float inputValue = CrossPlatformInputManager.GetAxis("CraneTowerHorizontal");
        ApllyYRotation(tower, inputValue, speedTower);
    }
    void UpdateHookModelPosition()
    {
        hookModel.position = hook.arm.position;
    }
    private void FixedUpdate()
    {
        Hook();
        UpdateHookModelPosition();
    }
    void HookBase()
    {
        float inputValue = hookBase.input.value;
        // Exactly 0.5 is neutral, exactly 1 moves out up to maxLength and exactly 0 moves back
        // down to minLength; other values do nothing.
        if (inputValue == 0.5f) return;
        Vector3 direction = Vector3.zero;
        if (hookBase.xMoveAxis) direction += Vector3.right;
        if (hookBase.yMoveAxis) direction += Vector3.up;
        if (hookBase.zMoveAxis) direction += Vector3.forward;
        // The length is signed by local z, so a local position of (0,0,-3) gives -3. Hook also
        // writes testLength, so it holds whichever method ran last.
        float length = Vector3.Magnitude(hookBase.arm.localPosition);
        testLength = length;
        length = hookBase.arm.localPosition.z >= 0 ? length : -length;
        if (inputValue == 1f && length < hookBase.maxLength)
            hookBase.arm.localPosition += direction * hookBase.speed * Time.deltaTime;
        else if (inputValue == 0f && length > hookBase.minLength)
            hookBase.arm.localPosition -= direction * hookBase.speed * Time.deltaTime;

    }
    void Hook()
    {
        float inputValue = hook.input.value;
        if (inputValue == 0.5f) return;
        float trossLength = Vector3.Distance(hook.arm.position, trossAnchor.transform.position);
        // The length is negative when the hook model is above the anchor. Input 0 lengthens the
        // cable by hook.speed units of y scale per second, and 1 shortens it.
        trossLength = hookModel.position.y > trossAnchor.position.y ? -trossLength : trossLength;
        testLength = trossLength;
        if (inputValue == 0f && trossLength < hook.maxLength)
        {
            tross.localScale += hook.speed * Vector3.up * Time.deltaTime;
            playHydraulicSound = true;
        }
        else if (inputValue == 1f && trossLength > hook.minLength)
        {
            tross.localScale += hook.speed * Vector3.down * Time.deltaTime;
            playHydraulicSound = true;
        }
    }

    void ApllyYRotation(Transform rotator, float input, float speed)
    {
        if (input != 0)
        {
            // Adds to the world angles; a zero input changes nothing and requests no sound.
            rotator.eulerAngles += new Vector3(0, speed * input * Time.deltaTime, 0);
            playHydraulicSound = true;
        }
    }
    void HydraulicSound(bool enable)
    {
        if (enable)
        {
            // Play restarts the clip, so it is called only when the sound is not playing yet.
            if (!hydraulicSound.isPlaying) hydraulicSound.Play();

        }
        else
        {
            hydraulicSound.Stop();
        }
        playHydraulicSound = false;
    }
}
