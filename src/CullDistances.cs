/*
 * Sets the per-layer cull distances on this object's Camera at start.
 */
using UnityEngine;

public class CullDistances : MonoBehaviour
{
    public float[] distances;
    // Use this for initialization
    void Start()
    {
        Camera cam = GetComponent<Camera>();
        cam.layerCullDistances = distances;
    }
}
