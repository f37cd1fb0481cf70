// Stand-in for the car-controller asset's camera: Init takes the active vehicle as its target.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;

    public void Init()
    {
        RCCCarControllerV2 car = FindObjectOfType<RCCCarControllerV2>();
        playerCar = car != null ? car.transform : null;
    }
}
