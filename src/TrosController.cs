/*
 * Draws the rope as a two-point line from the rope anchor to the hook, updated every frame so it
 * follows both.
 */
using UnityEngine;

public class TrosController : MonoBehaviour
{
    [SerializeField] Transform hook;
    [SerializeField] Transform tross;
    [SerializeField] LineRenderer trossRenderer;

	void Start ()
    {
	}
	
	void Update ()
    {
        Vector3[] vector = new Vector3[2] {tross.transform.position, hook.transform.position};
        trossRenderer.SetPositions(vector);
    }
}
