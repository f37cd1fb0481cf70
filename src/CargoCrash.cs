/*
 * Tells the mission manager about a crash whenever a collision's relative speed exceeds
 * crashForce, keeping the last impact speed in collisionForce.
 */
using UnityEngine;

public class CargoCrash : MonoBehaviour
{
    [SerializeField]private float crashForce;
    public float collisionForce;
    private void OnCollisionEnter(Collision collision)
    {
        collisionForce = collision.relativeVelocity.magnitude;
        if (collision.relativeVelocity.magnitude > crashForce)
        {
            Debug.Log("crash&lose");
            Managers.Missions.CagroCrashed();
        }
    }
}
