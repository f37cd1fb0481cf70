/*
 * Moves a crane from UI controls only while the player is in the NonDrive regime, stopping the
 * sound otherwise. Each Update clears playHydraulicSound, and the boom, telescopic, cable and
 * tower steps set it when something moved. The clip is then played or stopped only when the result
 * differs from currentHydraulicStatus, so Play is not repeated every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class CraneController : MonoBehaviour
{
    #region variables

    [Header("SETTINGS")]
    [SerializeField] float speedOfVehicle=10f;
    [SerializeField] float speedOfTelecsopic=10f;
    [SerializeField] float speedOfLifting=10f;
    [SerializeField] float maxLiftingLength=70f;
    [SerializeField] float maxTrosLength=15f;

    [SerializeField] Joystick towerControl;
    [SerializeField] Scrollbar holeCraneControl;
    [SerializeField] Scrollbar smallCraneControl;
    [SerializeField] Scrollbar hookCraneControl;
    
    [SerializeField] Transform holeCrane;
    [SerializeField] Transform[] telescopicArms;
    [SerializeField] Transform hook;
    [SerializeField] Transform trossAnchor;
    [SerializeField] Transform tross;

    [SerializeField] GameObject tower;

    float[] minTelescopicLength;
    [SerializeField][Header ("LIMITS")]
    float[] maxTelescopicLength;
    [SerializeField] float minLiftingLength;
    

    [SerializeField][Header ("AUDIO")]
    AudioSource hydraulicSound;
    public float trossDist;
    
    #endregion
    #region variables
    private ConfigurableJoint hookAnchor;

    private bool playHydraulicSound;
    private bool currentHydraulicStatus;
    #endregion
    void Start()
    {
        hookAnchor = hook.gameObject.GetComponent<ConfigurableJoint>();
        // Each arm's retracted limit is its local x at start; maxTelescopicLength needs at least
        // as many entries as telescopicArms.
        minTelescopicLength = new float[telescopicArms.Length];//length of array from gameobjects
        for (int i=0;i< telescopicArms.Length; i++)
        {
            minTelescopicLength[i] = telescopicArms[i].transform.localPosition.x;
        }


    }

    // Update is called once per frame
    void Update()
    {
        
        if (Managers.Player.driveRegime!=PlayerManager.PlayerState.NonDrive)
        {
            HydraulicSound(false);
            currentHydraulicStatus = false;
            return;
        }else
        {
            playHydraulicSound = false;
        }
        ApllyLifting();
        ApllyTelescopic();
        ApllyHooking();
        if (towerControl.enabled)
        {
            float inputValue = CrossPlatformInputManager.GetAxis("CraneHorizontal");
            if (inputValue != 0)
            {
                // Rebuilding the angles from y alone also zeroes the tower's world x and z
                // rotation.
                tower.transform.eulerAngles = new Vector3(0, tower.transform.eulerAngles.y + speedOfVehicle * inputValue * Time.deltaTime, 0);
                playHydraulicSound = true;
            }
        }
        
        // Example: moving on two frames in a row leaves both flags true, so Play is not called
        // again; releasing every control clears the flag and Stop runs once.
        if(currentHydraulicStatus != playHydraulicSound)
        {
            HydraulicSound(playHydraulicSound);
            currentHydraulicStatus = playHydraulicSound;
        }
    }

    void HookFollowTrossAnchor()
    {
        hook.position = new Vector3(trossAnchor.transform.position.x, hook.position.y, trossAnchor.transform.position.z);
    }
    
    void ApllyTelescopic()
    {

        
        // The scrollbar works as a three-state switch: exactly 1 extends, exactly 0 retracts, and
        // anything between holds still. Each arm stops at its own limit, and since the check comes
        // before the move, an arm can pass that limit by one frame's step.
        if (smallCraneControl.value==1f)
        {
            for(int i = 0; i < telescopicArms.Length; i++)
            {
                if (telescopicArms[i].transform.localPosition.x < maxTelescopicLength[i])
                {
                    telescopicArms[i].transform.localPosition += new Vector3(speedOfTelecsopic * Time.deltaTime, 0, 0);
                    playHydraulicSound = true;
                }
            }
        }else if (smallCraneControl.value == 0f)
        {
            for (int i = 0; i < telescopicArms.Length; i++)
            {
                if (telescopicArms[i].transform.localPosition.x > minTelescopicLength[i])
                {
                    telescopicArms[i].transform.localPosition += new Vector3(-speedOfTelecsopic * Time.deltaTime, 0, 0);
                    playHydraulicSound = true;
                }
            }
        }
    }
    void ApllyLifting()
    {
        // localEulerAngles.z lies in [0,360), so it is first mapped to (-180,180]; 350 becomes
        // -10, which lets minLiftingLength be negative.
        float eulerZ = (holeCrane.transform.localEulerAngles.z > 180) ? holeCrane.transform.localEulerAngles.z - 360 : holeCrane.transform.localEulerAngles.z;
        if (holeCraneControl.value==1f && eulerZ < maxLiftingLength)
        {
            holeCrane.Rotate(0, 0, speedOfLifting * Time.deltaTime);
            playHydraulicSound = true;
        }else if (holeCraneControl.value==0f && eulerZ> minLiftingLength)
        {
            holeCrane.Rotate(0, 0, -speedOfLifting * Time.deltaTime);
            playHydraulicSound = true;
        }

    }
    void ApllyHooking()
    {
        // The length is signed: negative when the hook is above the anchor, so shortening stops
        // once the hook rises past it.
        float trossLength = Vector3.Distance(hook.position, trossAnchor.position);
        trossLength = hook.position.y > trossAnchor.position.y ? -trossLength : trossLength;

        trossDist = trossLength;
        // Here 0 lengthens and 1 shortens, the reverse of the other two scrollbars, at one unit of
        // y scale per second whatever the speed settings.
        if (hookCraneControl.value==0f && trossLength < maxTrosLength)
        {
            tross.localScale += Vector3.up * Time.deltaTime;
            playHydraulicSound = true;
        }else if (hookCraneControl.value==1f && trossLength > 0f)
        {
            tross.localScale += Vector3.down * Time.deltaTime;
            playHydraulicSound = true;
        }
        // The hook is placed at the cable's first child each frame, so the next frame measures
        // length from there.
        hook.position = tross.GetChild(0).transform.position;
    }
    void HydraulicSound(bool enable)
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
}
