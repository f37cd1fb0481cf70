// Stand-in for the car-controller asset's vehicle component: it carries the steering settings that
// the game sets; the vehicle physics itself is not rebuilt.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool useAccelerometerForSteer;
    public bool steeringWheelControl;
}
