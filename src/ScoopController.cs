/*
 * Runs an excavator bucket's dig-and-dump cycle from its tilt. Each frame a signed tilt angle is
 * computed. A dig starts when the tilt is in range and ScoopTrigger reports that the bucket is in
 * the right zone and in the ground. Dumping happens when the tilt passes the empty limit, and
 * broadcasts action messages. inScoop stays set from the start of a dig until the dump, so a new
 * dig can't begin while the bucket is loaded.
 */
using System.Collections;
using UnityEngine;

public class ScoopController : MonoBehaviour
{
    public enum ScoopCargo
    {
        None,
        Ground
    }

    [Header("KEYS")]
    public string keyEmptyScoop;
    public string keyOverTruckGround;

    [Header("SETTINGS")]
    [SerializeField] GameObject scoop;
    [SerializeField] Transform excavator;
    [SerializeField] LayerMask layerToDig;
    [SerializeField] GameObject pointDigging;
    [SerializeField] GameObject ground;
    [SerializeField] ParticleSystem groundEffect;
    [SerializeField] GameObject garbage;
    [SerializeField] ParticleSystem garbageEffect;

    private Deformer deformer;

    public float minAngleToStartDigging = -65f;
    public float maxAngleToStartDigging = 0f;
    public float minAngleToEmptyScoop = -65;
    public float maxAngleToEmptyScoop = 0;
    public float craterDiameter = 4.0f;

    /// <summary>
    /// These flags are set from outside by ScoopTrigger, from trigger contacts.
    /// </summary>
    public bool correctZone = false;
    public bool canDig = false;
    public bool underGround = false;
    public bool inGarbage = false;
    public bool scoopOverTruck = false;
    public bool scoopOpen = false;

    Transform scoopTransform;    
    GameObject inScoop = null;
    float angleFromNormal = 0;
    BoxCollider scoopCollider;

    void Awake()
    {
        scoopCollider = scoop.GetComponent<BoxCollider>();
    }

    void Start()
    {
        correctZone = false;
        canDig = false;
        underGround = false;
        inGarbage = false;
        inScoop = null;
        scoopTransform = scoop.transform;
        deformer = scoop.GetComponent<Deformer>();
    }

    void Update()
    {
        // The angle between world up and the bucket's right axis, from 0 to 180. It is negated
        // when the horizontal vector from the bucket to the excavator lies along that axis.
        angleFromNormal = Vector3.Angle(Vector3.up, scoopTransform.right);
        angleFromNormal = Vector3.Dot(new Vector3(excavator.position.x - scoopTransform.position.x, 0, excavator.position.z - scoopTransform.position.z), scoopTransform.right) > 0 ? -angleFromNormal : angleFromNormal;
        Dig(angleFromNormal);
        EmptyScoop(angleFromNormal);

        // Marked open up to 20 degrees past the dump limit. With the default limit of 0, the
        // bucket counts as open at 20 degrees or less.
        if (angleFromNormal <= maxAngleToEmptyScoop + 20)
            scoopOpen = true;        
        else
            scoopOpen = false;
    }

    public float GetAngleFromNormal()
    {
        return angleFromNormal;
    }

    void Dig(float angleFromNormal)
    {
        // Both bounds are exclusive, so the limit angles themselves don't allow digging.
        canDig = (angleFromNormal < maxAngleToStartDigging) && (angleFromNormal > minAngleToStartDigging);

        if (canDig && correctZone && inScoop == null && underGround)
            StartCoroutine(Digging());
    }

    IEnumerator Digging()
    {
        // Set before the wait, so the inScoop check in Dig stops later frames from starting the
        // coroutine again.
        inScoop = ground;
        inScoop.SetActive(true);
        deformer.canDeform = true;

        // Lets the deformer change the ground for only two seconds per scoop.
        yield return new WaitForSeconds(2);
        deformer.canDeform = false;
    }

    void EmptyScoop(float angleFromNormal)
    {
        if (inScoop == null)
            return;

        if (angleFromNormal <= maxAngleToEmptyScoop)
        {
            if (inScoop == ground)
            {
                // Stopping first restarts the effect from the beginning when it is already
                // running.
                if(groundEffect.isPlaying)
                {
                    groundEffect.Stop();
                }

                groundEffect.Play();

                if(scoopOverTruck)
                    Messenger<string, int>.Broadcast("ACTION_DONE", keyOverTruckGround, 1, MessengerMode.DONT_REQUIRE_LISTENER);
            }

            // Sent for every dump, while the over-truck key is sent only when the bucket is over
            // the truck. The cargo type reported is always Ground.
            Messenger<string, int>.Broadcast("ACTION_DONE", keyEmptyScoop, 1, MessengerMode.DONT_REQUIRE_LISTENER);
            Messenger<ScoopCargo>.Broadcast("IN_SCOOP", ScoopCargo.Ground, MessengerMode.DONT_REQUIRE_LISTENER);
            inScoop.SetActive(false);
            inScoop = null;
        }
            
    }
}
