/*
 * Broadcasts this checkpoint's index whenever a Player-tagged object enters its sphere trigger,
 * even with no listener.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class Checkpoint : MonoBehaviour
{
    public int checkpointIndex;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Messenger<int>.Broadcast("CHECKPOINT_ENTERED", checkpointIndex, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
