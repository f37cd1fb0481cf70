/*
 * Gradually tilts this object about its local X axis toward having its forward vector point
 * straight down.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour
{
    [SerializeField]
    private Transform target;

    private Vector3 initialRotation;

    private Transform transformThis;

    void Start()
    {
        transformThis = transform;
        initialRotation = transformThis.localRotation.eulerAngles;
    }

    void Update()
    {
        float angle = Vector3.Angle(transformThis.forward, Vector3.down);
        angle = (Vector3.Dot(transformThis.up, Vector3.down) >= 0) ? (-angle) : angle;
        // The turn rate in degrees per second equals the current angle, so an angle of 30 gives 30
        // degrees per second and the turn slows as it closes in; below 1 degree it stops.
        if (Mathf.Abs(angle) > 1)
        {
            transformThis.Rotate(angle * Time.deltaTime, 0, 0);
        }
    }
}
