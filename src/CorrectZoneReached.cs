/*
 * Sends ReachCorrectZone true on entry and false on exit to the Player-tagged object's components,
 * such as ConcreteController; objects without a receiver are skipped.
 */
using UnityEngine;

public class CorrectZoneReached : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.SendMessage("ReachCorrectZone", true, SendMessageOptions.DontRequireReceiver);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.SendMessage("ReachCorrectZone", false, SendMessageOptions.DontRequireReceiver);
        }
    }
}
