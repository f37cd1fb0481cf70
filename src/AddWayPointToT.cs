/*
 * When the scene starts, places four copies of the Waypoint prefab at the corners of a 4 by 4
 * square on the XZ plane, centred on this object.
 */
using UnityEngine;

public class AddWayPointToT : MonoBehaviour
{
    public GameObject Waypoint;
    public Transform Container;
    /// <summary>
    /// Corner offsets from this object's position. For example, Pos1 puts a waypoint 2 units along
    /// negative X and 2 along negative Z.
    /// </summary>
    Vector3 Pos1 = new Vector3(-2, 0,-2);
    Vector3 Pos2 = new Vector3(-2, 0, 2);
    Vector3 Pos3 = new Vector3(2, 0 , 2);
    Vector3 Pos4 = new Vector3(2, 0, -2);

    void Start()
    {
        Instantiate(this.Waypoint, transform.position + Pos1, new Quaternion());
        Instantiate(this.Waypoint, transform.position + Pos2, new Quaternion());
        Instantiate(this.Waypoint, transform.position + Pos3, new Quaternion());
        Instantiate(this.Waypoint, transform.position + Pos4, new Quaternion());
    }

    void Update()
    {

    }
}
