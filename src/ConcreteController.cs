/*
 * Switches the concrete particle from the lever message only while correctZone is true;
 * ReachCorrectZone sets that flag.
 */
using UnityEngine;


public class ConcreteController : MonoBehaviour
{
    [SerializeField]private GameObject concreteParticle;
    [SerializeField]private bool correctZone;

    void Start()
    {
        Messenger<bool>.AddListener("CONCRETE_LEVER_CLICKED", EnableConcrete);
        correctZone = false;
    }
    void OnDestroy()
    {
        Messenger<bool>.RemoveListener("CONCRETE_LEVER_CLICKED", EnableConcrete);
    }

    void EnableConcrete(bool param)
    {
        // Clicks outside the zone are dropped, and leaving the zone does not hide a particle
        // already shown.
        if (correctZone)
        {
            concreteParticle.SetActive(param);
        }
    }
    public void ReachCorrectZone(bool param)
    {
        correctZone = param;
    }
}
