/*
 * Drives a concrete pump: the tower turns from a cross-platform axis, each boom arm turns from its
 * own scrollbar within angle limits, and the hose swings down to pour concrete onto objects below
 * it. FixedUpdate runs the movement only when the player is out of drive mode. It clears
 * playHydraulicSound on each step, the movement methods set it again when something moves, and
 * Update then starts or stops the looping sound from it. Collision messages lock an arm's current
 * direction until the collision ends. Button messages toggle the hose and the spray.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections.Generic;

/// <summary>
/// Per-arm settings. The scrollbar value is the control: exactly 1 moves up, exactly 0 moves down,
/// and any value in between holds the arm still.
/// </summary>
[System.Serializable]
public class ArmInput
{
    public Transform arm;
    public Transform parent;
    public Scrollbar input;

    /// <summary>
    /// Only one rotation axis is used: z wins over y, y wins over x, and x is used when none is
    /// set.
    /// </summary>
    public bool xRotAxis;
    public bool yRotAxis;
    public bool zRotAxis;
    /// <summary>
    /// Limits in degrees on the signed angle returned by DirectionAngle, measured from the parent's
    /// up to the arm's up.
    /// </summary>
    public float minAngle;
    public float maxAngle;

    public bool xMoveAxis;
    public bool yMoveAxis;
    public bool zMoveAxis;
    public float minLength;
    public float maxLength;

    public float speed;

    /// <summary>
    /// Reset to true at start and cleared by OnCollisionDetected for the direction the arm was
    /// moving when it hit something.
    /// </summary>
    public bool canMoveUp;
    public bool canMoveDown;
}

public class PumpController : MonoBehaviour
{
    public Vector3 vtest;
    public float vangle;

    [Header("VEHICLE COMPONENTS")]
    [SerializeField] Transform tower;
    [SerializeField] GameObject concreteSpray;
    [SerializeField] Transform concreteHose;
    [SerializeField] Transform hoseEnd;

    [Header("VEHICLE SETTINGS")]
    [SerializeField] float speedTower;
    [SerializeField] float speedHose;
    [SerializeField] ArmInput[] armsInputs;
    [SerializeField] LayerMask objectOnConcreteLayer;

    [Header("AUDIO")]
    [SerializeField] AudioSource hydraulicSound;

    /// <summary>
    /// Written in FixedUpdate and read in Update, so it carries the result of the last physics
    /// step.
    /// </summary>
    bool playHydraulicSound;
    bool currentHydraulicStatus;
    bool canMove;
    List<Transform> arms;
    float[] currentInput;
    Quaternion defaultHoseRotation;
    Quaternion defaultDown; 
    bool hoseLiftDown;
    bool concreteClicked;

    bool concreteStatus = false;
    bool concreteHoseStatus = false;

    void Subscribing()
    {
        Messenger<GameObject>.AddListener("COLLISION_DETECTED", OnCollisionDetected);
        Messenger<GameObject>.AddListener("COLLISION_FINISHED", OnCollisionFinished);
        Messenger.AddListener("HOSE_BUTTON_CLICKED", OnHoseButtonClicked);
        Messenger.AddListener("CONCRETE_BUTTON_CLICKED", OnConcreteButtonClicked);
    }

    void Unsubscribing()
    {
        Messenger<GameObject>.RemoveListener("COLLISION_DETECTED", OnCollisionDetected);
        Messenger<GameObject>.RemoveListener("COLLISION_FINISHED", OnCollisionFinished);
        Messenger.RemoveListener("HOSE_BUTTON_CLICKED", OnHoseButtonClicked);
        Messenger.RemoveListener("CONCRETE_BUTTON_CLICKED", OnConcreteButtonClicked);
    }

    void OnDestroy()
    {
        Unsubscribing();
    }

    /// <summary>
    /// Listeners are added here and removed in OnDestroy, so each subscription is paired with one
    /// removal.
    /// </summary>
    void Start()
    {
        Subscribing();
        InitializeSettings();
        currentHydraulicStatus = false;
    }

    void InitializeSettings()
    {
        concreteStatus = false;
        concreteHoseStatus = false;
        concreteClicked = false;
        // Captured once so the hose can return to this local pose when it is lifted.
        defaultHoseRotation = concreteHose.localRotation;
        defaultDown = Quaternion.Euler(Vector3.forward);
        foreach (var arm in armsInputs) 
        {
            arm.canMoveUp = true;
            arm.canMoveDown = true;
        }
    }

    void Update()
    {
        // While the player drives, the body is left non-kinematic so physics moves it, and the
        // pump sound is kept off.
        if (Managers.Player.driveRegime != PlayerManager.PlayerState.NonDrive)
        {
            GetComponent<Rigidbody>().isKinematic = false;
            HydraulicSound(false);
        }
        else
            HydraulicSound(playHydraulicSound);
    }

    void FixedUpdate()
    {
        playHydraulicSound = false;
        if (Managers.Player.driveRegime != PlayerManager.PlayerState.NonDrive)
        {
            GetComponent<Rigidbody>().isKinematic = false;
            HydraulicSound(false);
            return;
        }

        // Freezes the body once it has nearly stopped, so the arm movements below don't push the
        // vehicle around.
        StopMoving();
        Tower();
        Arm();
        Hose();
    }

    void Hose()
    {
        if(hoseLiftDown)
        {
            // Slerp with speed times deltaTime as t moves a fraction of the remaining turn on each
            // step, so the hose eases in rather than turning at a fixed rate.
            concreteHose.rotation = Quaternion.Slerp(concreteHose.rotation, Quaternion.Euler(Vector3.down), speedHose * Time.deltaTime);
            if(concreteClicked)
            {
                RaycastHit hit = new RaycastHit();
                // Looks up to 50 units straight down from the hose tip, and only at objects on the
                // concrete layer.
                if (Physics.Raycast(hoseEnd.position, Vector3.down, out hit, 50, objectOnConcreteLayer))
                {
                    if (Debug.isDebugBuild)
                        Debug.DrawRay(hoseEnd.position, 10 * Vector3.down, Color.red);
                    // Any object hit is asked to run Pour each step while both toggles are on. An
                    // object with no such method is skipped silently.
                    hit.transform.gameObject.SendMessage("Pour", SendMessageOptions.DontRequireReceiver);
                }
            }

        }
        else
        {
            concreteHose.localRotation = Quaternion.Slerp(concreteHose.localRotation, defaultHoseRotation, speedHose * Time.deltaTime);
        }
    }

    /// <summary>
    /// Linear search that returns null when the object is not one of the configured arms. The
    /// collision handlers use the result without a null check, so they need a configured arm.
    /// </summary>
    ArmInput FindArm(GameObject arm)
    {
        foreach(var input in armsInputs)
        {
            if (input.arm == arm.transform)
                return input;
        }

        return null;
    }

    void OnCollisionDetected(GameObject obj)
    {
        ArmInput currentArm = FindArm(obj);
        // Only the direction the scrollbar is held at right now is blocked. An arm resting
        // mid-way, with a value between 0 and 1, gets no lock.
        if(currentArm.input.value == 1.0f) // up
        {
            currentArm.canMoveUp = false;
        }

        if (currentArm.input.value == 0F) // down
        {
            currentArm.canMoveDown = false;
        }
    }

    void OnCollisionFinished(GameObject obj)
    {
        ArmInput currentArm = FindArm(obj);
        // Both directions are released together, whichever one was blocked.
        currentArm.canMoveUp = true;
        currentArm.canMoveDown = true;
    }

    void Tower()
    {
        float turn = CrossPlatformInputManager.GetAxis("ConcretePumpHorizontal");
        ApllyRotation(tower, turn, speedTower);
    }

    void Arm()
    {
        foreach(var item in armsInputs)
        {
                float input = item.input.value;
                ApllyCurving(item.arm, input, item.speed, item.xRotAxis, item.yRotAxis, item.zRotAxis, 
                    item.minAngle, item.maxAngle, item);
        }
    }

    void ApllyRotation(Transform rotator, float input, float speed)
    {
        if (input != 0f)
        {
            // Adds yaw in world Euler angles. For example, speed 30, input 0.5 and deltaTime 0.02
            // turn the tower by 0.3 degrees.
            rotator.eulerAngles += new Vector3(0, speed * input * Time.deltaTime, 0);
            playHydraulicSound = true;
        }
    }

    float ApllyCurving(Transform rotator, float input, float speed, bool xAxis, bool yAxis, bool zAxis, float minAngle, float maxAngle, ArmInput armInput)
    {
        // An arm with no axis flag turns about x.
        Vector3 axis = Vector3.right;
        float currentSpeed = speed;
        if (xAxis)
            axis = Vector3.right;
        if (yAxis)
            axis = Vector3.up;
        if(zAxis)
            axis = Vector3.forward;

        // Exact comparisons: only scrollbar values at the very ends move the arm. For example,
        // speed 20 with input 0 and deltaTime 0.02 gives a turn of -0.4 degrees.
        if (input == 1.0f)
        {
            if (!armInput.canMoveUp)
                currentSpeed = 0f;
        }
        else if(input == 0)
        {
            currentSpeed = currentSpeed * -1;
            if (!armInput.canMoveDown)
                currentSpeed = 0f;
        }
        else
        {
            currentSpeed = 0f;
        }

        currentSpeed = currentSpeed * Time.deltaTime;

        rotator.Rotate(axis, currentSpeed);

        // The sign reference is the cross product of the parent's right and up vectors, which is
        // the parent's forward when the parent is orthonormal.
        float curAngle = DirectionAngle(armInput.parent.up, rotator.up, Vector3.Cross(armInput.parent.right, armInput.parent.up));
        // The arm moves first and is checked afterwards. If the result falls outside the limits,
        // the same turn is undone, so the arm stays where it was on that step.
        if (curAngle < minAngle || curAngle > maxAngle)
        {
            rotator.Rotate(axis, -1 * currentSpeed);
        }
        else if (currentSpeed != 0f)
        {
            playHydraulicSound = true;
        }

        // Returns the input unchanged. The movement happens through the transform.
        return input;
    }

    float DirectionAngle(Vector3 from, Vector3 to, Vector3 direction)
    {
        // Vector3.Angle is unsigned, from 0 to 180. Negating it when `to` points against
        // `direction` gives a range of -180 to 180.
        float angle = Vector3.Angle(from, to);
        if (Vector3.Dot(to, direction) < 0)
            angle *= -1;
        return angle;
    }

    void StopMoving()
    {
        if (GetComponent<Rigidbody>().velocity.magnitude < 0.3f)
            GetComponent<Rigidbody>().isKinematic = true;
    }

    void HydraulicSound(bool enable)
    {
        // Play and Stop are called only when the wanted state changes, so a sound that is already
        // playing isn't restarted every frame.
        if(currentHydraulicStatus != enable)
        {
            if (enable)
                hydraulicSound.Play();
            else
                hydraulicSound.Stop();

            currentHydraulicStatus = enable;
        }
    }

    void OnHoseButtonClicked()
    {
        // Each click flips the state. The hose is lowered on odd clicks and raised on even ones.
        concreteHoseStatus = !concreteHoseStatus;
        hoseLiftDown = concreteHoseStatus;
    }

    void OnConcreteButtonClicked()
    {
        concreteStatus = !concreteStatus;
        // The visible spray and the pouring raycast in Hose follow the same toggle.
        concreteSpray.SetActive(concreteStatus);
        concreteClicked = concreteStatus;
    }
}
