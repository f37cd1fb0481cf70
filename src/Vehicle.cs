/*
 * Holds a vehicle's camera settings and its type, which is read-only from outside.
 */
using UnityEngine;

public class Vehicle : MonoBehaviour {

    public VehicleCameraSettings cameraSettings;

    [SerializeField]
    VehicleType typeOfVehicle;

    public VehicleType GetVehicleType
    {
        get { return typeOfVehicle; }
    }
}

[System.Serializable]
public class VehicleCameraSettings
{
    /// <summary>
    /// These defaults apply unless the values are set in the inspector.
    /// </summary>
    public float distance = 10;
    public float height = 8.7f;
}
