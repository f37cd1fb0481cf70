/*
 * Drives a traffic car along a graph of Waypoint nodes. Each frame it turns toward curNode and
 * moves forward at speed; within 3 units of the node it picks a random next node from that node's
 * possibleNodes. Init must run after Awake: it snaps to the nearest node in Managers.Bots.nodes,
 * sets the city or highway speed, and disables the child BoxCollider for one second. Speed drops
 * to zero while a player or traffic car touches the trigger or is on the forward ray, and
 * coroutines restore it later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarAI : MonoBehaviour
{
    public string Action = "idle";
    public string Walk = "walk";
    public string Run = "run";
    public float speed = 0.04f;
    public float damping = 6.0f;
    public bool inCity = true;
    public float citySpeed;
    public float highWaySpeed;
    public bool doesAnimations = true;
    public GameObject ragdoll;
    public GameObject[] possibleNodes;

    public GameObject curNode;
    public GameObject preNode;
    GameObject newNode;
    public bool doesActions = false;
    public bool dontBackTrack = false;
    /// <summary>
    /// Speed to return to after a stop. UpdateSpeeds sets it to citySpeed or highWaySpeed.
    /// </summary>
    float defSpeed;
    public bool dontDestroy = false;
    bool waitForMove;
    Animation anim;
    private CarAI trafficCar;

    public bool playerCloseToCar = false;

    public event Action<CarAI> OnDestroy;
    public event Action<CarAI> OnDetached;
    public event Action<CarAI> OnAttached;

    private BoxCollider carCollider;
    private Rigidbody rb;
    private Transform _transform;

    private void Awake()
    {
        _transform = GetComponent<Transform>();
    }


    public void Init()
    {
        curNode = FindStartNode();
        anim = GetComponent<Animation>();
        UpdateSpeeds(true);
        carCollider = GetComponentInChildren<BoxCollider>();
        carCollider.enabled = false;
        // SetBox is invoked by its name one second later, so renaming that method breaks the
        // re-enable.
        Invoke("SetBox", 1.0f);
    }

    private void SetBox()
    {
        carCollider.enabled = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only solid colliders count, so another car's trigger volume does not stop this car.
        if (other.CompareTag("Player") || other.CompareTag("TrafficCar"))
        {
            if (!other.isTrigger)
            {
                playerCloseToCar = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") || other.CompareTag("TrafficCar"))
        {
            if (!other.isTrigger)
            {
                // A single exit clears the flag, even while another car or the player still
                // overlaps.
                playerCloseToCar = false;
            }
        }
    }

    public void Update()
    {
        // While the flag is set, speed stays zero and no steering, movement or node change happens
        // this frame.
        if (playerCloseToCar)
        {
            speed = 0f;
            return;
        }

        // Any speed other than the default, such as zero from an obstacle, schedules one restore;
        // waitForMove keeps it to a single pending coroutine and holds it off during an action.
        if (speed != defSpeed && !waitForMove)
        {
            waitForMove = true;
            StartCoroutine(MoveCar());
        }
        RaycastHit[] hits;
        bool obstacle = false;
        Vector3 forward = _transform.TransformDirection(new Vector3(0, 0, 1));
        Vector3 pos = _transform.position;
        float distance = 10.0f;

        // One 10-unit ray, starting one unit ahead and angled 20 degrees about the car's up axis,
        // looks for obstacles.
        hits = Physics.RaycastAll(pos + _transform.forward, Quaternion.AngleAxis(20, _transform.up) * forward, distance);

        Debug.DrawRay(pos + _transform.forward, Quaternion.AngleAxis(20, _transform.up) * forward * distance, Color.red);

        // A hit zeroes speed. On the next frame, the check above then schedules the two-second
        // restore.
        obstacle = FindObstacle(hits, obstacle);

        // A null node, left by FindNewNode when every try fails, deactivates the car.
        if (curNode == null)
        {
            this.gameObject.SetActive(false);
            return;
        }
        Quaternion rotation = Quaternion.LookRotation(curNode.transform.position - _transform.position);


        // Slerp with t = deltaTime * damping, for example 0.016 * 6 ≈ 0.1, closes about a tenth of
        // the remaining angle per frame at 60 fps.
        _transform.rotation = Quaternion.Slerp(_transform.rotation, rotation, Time.deltaTime * damping);
        // Beyond 3 units the car keeps driving. Translate works in local space, so the car moves
        // along its own facing while the Slerp turns it.
        if (Vector3.Distance(curNode.transform.position, _transform.position) > 3f)
        {
            _transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }
        else
        {

            // With doesActions set, an action node stops the car for 3 to 11 seconds, while the
            // target still advances to the next node at once.
            if (doesActions && curNode.GetComponent<Waypoint>().actionNode)
            {
                StartCoroutine(DoAction());

            }
            curNode = FindNewNode();
            // Cleared because FindNewNode's loop only draws while newNode is null.
            newNode = null;
        }
    }

    private bool FindObstacle(RaycastHit[] hits, bool obstacle)
    {
        foreach (RaycastHit hit in hits)
        {

            // Hits on this car's own transform and on trigger colliders are ignored.
            if (hit.transform != _transform)
            {
                if (hit.collider.isTrigger == false)
                {
                    if (hit.collider.CompareTag("Player") || hit.collider.CompareTag("TrafficCar"))
                    {
                        speed = 0;
                        obstacle = true;
                    }
                }
            }
        }

        return obstacle;
    }

    /// <summary>
    /// After two seconds, restores the default speed and allows another restore to be scheduled.
    /// </summary>
    IEnumerator MoveCar()
    {
        yield return new WaitForSeconds(2.0F);
        waitForMove = false;
        Debug.Log("asd");
        speed = defSpeed;
    }

    /// <summary>
    /// Chooses the city or highway default and applies it at once, replacing any current stop.
    /// </summary>
    public void UpdateSpeeds(bool inCityNow)
    {
        inCity = inCityNow;
        if (inCity)
        {
            defSpeed = citySpeed;
        }
        else
        {
            defSpeed = highWaySpeed;
        }

        speed = defSpeed;
    }



    /// <summary>
    /// Makes up to 10 random picks; if every pick is preNode while dontBackTrack is set, null is
    /// returned and the car deactivates next frame. A node with no way on deactivates the car.
    /// </summary>
    public GameObject FindNewNode()
    {
        int tries = 10;
        possibleNodes = curNode.GetComponent<Waypoint>().possibleNodes;
        if (possibleNodes.Length == 0)
        {
            this.gameObject.SetActive(false);
            return preNode;
        }
        while (newNode == null && tries-- > 0)
        {
            // Random.Range with ints excludes the maximum, so any index from 0 to Length - 1 can
            // be drawn.
            newNode = possibleNodes[UnityEngine.Random.Range(0, possibleNodes.Length)];
            if (dontBackTrack && newNode == preNode)
                newNode = null;
        }
        // The node just reached becomes preNode, which dontBackTrack avoids on the next pick.
        preNode = curNode;
        return newNode;
    }


    public GameObject FindStartNode()
    {
        // Starts as this car's own GameObject, which is what gets returned when
        // Managers.Bots.nodes is empty.
        GameObject closestNode = gameObject;
        float Dist = Mathf.Infinity;
        Vector3 pos = _transform.position;
        foreach (GameObject node in Managers.Bots.nodes)
        {
            float CurDist = Vector3.Distance(node.transform.position, pos);
            if (CurDist < Dist)
            {
                closestNode = node;
                Dist = CurDist;
            }
        }
        return closestNode;
    }

    IEnumerator DoAction()
    {
        speed = 0;
        waitForMove = true;
        yield return new WaitForSeconds(UnityEngine.Random.Range(3, 12));
        waitForMove = false;
        // Resumes at a fixed 2. Since that differs from defSpeed, Update then schedules MoveCar,
        // which restores defSpeed two seconds later.
        speed = 2;
    }
}
