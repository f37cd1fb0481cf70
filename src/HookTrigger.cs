/*
 * When a collider tagged CargoAttach enters, reports the keyHooked action with count 1 and hands
 * the cargoType from that object's AttachCargo to HookController.Grabb.
 */
using UnityEngine;

public class HookTrigger : MonoBehaviour
{
    [SerializeField]
    private HookController hookController;

    /// <summary>
    /// Строковый ключ, вызывающий миссию после поднятия
    /// </summary>
    [SerializeField]
    private string keyHooked;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("CargoAttach"))
        {
            // The broadcast is sent even if the hook already holds cargo and Grabb does nothing.
            Messenger<string,int>.Broadcast("ACTION_DONE",keyHooked,1,MessengerMode.DONT_REQUIRE_LISTENER);

            hookController.Grabb(other.gameObject.GetComponent<AttachCargo>().cargoType);
        }
    }
}
