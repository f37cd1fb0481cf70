/*
 * Turns the object each frame so its forward axis points at the target.
 */
using UnityEngine;

public class TargetLook : MonoBehaviour
{
    public Transform target;

    void Start()
    {

    }

    void Update()
    {
        transform.LookAt(target);
    }
}
