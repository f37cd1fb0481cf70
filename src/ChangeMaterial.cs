/*
 * Swaps in newMaterial and turns the box collider from a trigger into a solid collider.
 */
using UnityEngine;

public class ChangeMaterial : MonoBehaviour
{
    [SerializeField] private Material newMaterial;

    public void ApllyNewMaterail()
    {
        gameObject.GetComponent<MeshRenderer>().material = newMaterial;
        gameObject.GetComponent<BoxCollider>().isTrigger = false;
    }
    
}
