/*
 * Fails the mission when a collider tagged Cargo leaves this trigger, logging that object's name
 * first.
 */
using UnityEngine;

public class LoseCargo : MonoBehaviour
{
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Cargo"))
        {
            Debug.Log("loseCargo");
            Debug.Log(other.gameObject.name);
            Managers.Missions.LoseMission();
        }
    }
}
