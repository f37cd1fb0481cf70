/*
 * Copies trigger contacts into the scoop controller's zone, ground and garbage flags, matched by
 * tag.
 */
using UnityEngine;

public class ScoopTrigger : MonoBehaviour
{
    [SerializeField] ScoopController scoopController;

    /// <summary>
    /// Runs on every physics step while the overlap lasts, so the flags are set again after an exit
    /// from another overlapping collider with the same tag.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("CorrectZone"))
            scoopController.correctZone = true;

        if(other.CompareTag("Terrain"))
        {
            scoopController.underGround = true;
        }

        if(other.CompareTag("Garbage"))
        {
            scoopController.inGarbage = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("CorrectZone"))
            scoopController.correctZone = false;

        if (other.CompareTag("Terrain"))
        {
            scoopController.underGround = false;
        }

        if (other.CompareTag("Garbage"))
        {
            scoopController.inGarbage = false;
        }
    }
}
