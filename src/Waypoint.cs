/*
 * Node in the traffic graph that CarAI reads when picking its next target from possibleNodes.
 * Unless manual is set, Awake fills fixed slots by raycasting from the node within searchRange,
 * keeping only hits tagged Node. Forward fills slot 0, back slot 1, right slot 2 and left slot 3;
 * with VertNode, up fills slot 4 and down slot 5. Nodes with trafficNode set call
 * TrafficLightCheck by name after one second and every five seconds after that.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour
{
    public GameObject[] possibleNodes;
    public bool manual;
    public bool actionNode;
    public bool VertNode;
    public bool trafficNode;
    public GameObject trafficLight;
    public bool redLight;
    public float searchRange = 10f;
    public bool noCollisions = true;

    void TrafficLightCheck()
    {
    }

    void Awake()
    {
        if (trafficNode)
        {
            InvokeRepeating("TrafficLightCheck", 1f, 5f);
        }

        // Slots are assigned by index, so possibleNodes needs at least four entries, or six with
        // VertNode. A missed ray leaves its slot as set in the Inspector.
        if (!manual)
        {
            Vector3 forward = transform.TransformDirection(Vector3.forward);
            Vector3 right = transform.TransformDirection(Vector3.right);
            Vector3 up = transform.TransformDirection(Vector3.up);
            RaycastHit hit = new RaycastHit();

            if (Physics.Raycast(transform.position, forward, out hit, searchRange) && hit.transform.gameObject.tag == "Node")
            {
                Debug.DrawLine(transform.position, hit.point, Color.red);
                possibleNodes[0] = hit.transform.gameObject;
            }
            if (Physics.Raycast(transform.position, -forward, out hit, searchRange) && hit.transform.gameObject.tag == "Node")
            {
                Debug.DrawLine(transform.position, hit.point, Color.red);
                possibleNodes[1] = hit.transform.gameObject;
            }
            if (Physics.Raycast(transform.position, right, out hit, searchRange) && hit.transform.gameObject.tag == "Node")
            {
                Debug.DrawLine(transform.position, hit.point, Color.red);
                possibleNodes[2] = hit.transform.gameObject;
            }
            if (Physics.Raycast(transform.position, -right, out hit, searchRange) && hit.transform.gameObject.tag == "Node")
            {
                Debug.DrawLine(transform.position, hit.point, Color.red);
                possibleNodes[3] = hit.transform.gameObject;
            }

            if (VertNode)
            {
                if (Physics.Raycast(transform.position, up, out hit, searchRange) && hit.transform.gameObject.tag == "Node")
                {
                    Debug.DrawLine(transform.position, hit.point, Color.red);
                    possibleNodes[4] = hit.transform.gameObject;
                }
                if (Physics.Raycast(transform.position, -up, out hit, searchRange) && hit.transform.gameObject.tag == "Node")
                {
                    Debug.DrawLine(transform.position, hit.point, Color.red);
                    possibleNodes[5] = hit.transform.gameObject;
                }
            }
        }

        // With noCollisions false, collision detection is turned off on this node's Rigidbody,
        // which must be present.
        if (!noCollisions)
        {
            GetComponent<Rigidbody>().detectCollisions = false;
        }
    }
}
