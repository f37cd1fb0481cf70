/*
 * Sets the steering input mode on every RCCCarControllerV2 under carsToHijack. The controllers are
 * collected once, in Awake.
 */
using UnityEngine;

public class ControlsManager : MonoBehaviour
{
    public GameObject carsToHijack;
    private RCCCarControllerV2[] rcc;

    void Awake()
    {
        rcc = carsToHijack.GetComponentsInChildren<RCCCarControllerV2>();
    }

    public void ChangeSteering(string param)
    {
        foreach (RCCCarControllerV2 car in rcc)
        {
            // Accelerometer leaves steeringWheelControl unchanged. Arrows and Wheel both turn the
            // accelerometer off and differ only in the wheel flag. Any other string changes
            // nothing.
            if (param == "Accelerometer")
            {
                car.useAccelerometerForSteer = true;
            }
            else if (param == "Arrows")
            {
                car.useAccelerometerForSteer = false;
                car.steeringWheelControl = false;
            }
            else if (param == "Wheel")
            {
                car.useAccelerometerForSteer = false;
                car.steeringWheelControl = true;
            }
        }
    }
}
