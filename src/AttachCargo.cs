/*
 * When a collider with the configured tag enters this trigger, and selfDestruction is set, this
 * object is deactivated. Leaving the tag as Untagged switches the check off.
 */
using UnityEngine;

public class AttachCargo : MonoBehaviour
{
    public GameObject cargoType;
    [SerializeField] private bool selfDestruction;
    [SerializeField] private string tagOfEnteredCollider = "Untagged";

    private void OnTriggerEnter(Collider other)
    {
        if (tagOfEnteredCollider == "Untagged")
        {
            return;
        }

        if (other.CompareTag(tagOfEnteredCollider))
        {
            // SetActive(!selfDestruction) means that when selfDestruction is false, the object
            // stays active and nothing changes.
            gameObject.SetActive(!selfDestruction);
        }
    }
}
