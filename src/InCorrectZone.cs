using UnityEngine;

public class InCorrectZone : MonoBehaviour
{
    /// <summary>
    /// Строка, которая будет отправлена в случае входа в целевую зону
    /// </summary>
    [SerializeField]
    private string messageInZone;

    /// <summary>
    /// Строка, которая будет отправлена в случае выхода из целевой зоны
    /// </summary>
    [SerializeField]
    private string messageOutZone = "None";

    /// <summary>
    /// Enter and exit use the same event name, and listeners tell them apart only by the message
    /// string.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("CorrectZone"))
        {
            Messenger<string>.Broadcast("IN_CORRECT_ZONE",messageInZone,MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("CorrectZone"))
        {
            Messenger<string>.Broadcast("IN_CORRECT_ZONE", messageOutZone, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Disabling the object while inside the zone would produce no exit event, so the out message
    /// is also sent here. It is sent even if the object never entered the zone.
    /// </summary>
    void OnDisable()
    {
        Messenger<string>.Broadcast("IN_CORRECT_ZONE", messageOutZone, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
