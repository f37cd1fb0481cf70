/*
 * Data holder that pairs a vehicle type with its drive and non-drive interface lists.
 */
using UnityEngine;

public class VehicleInterface : MonoBehaviour {

    public VehicleType vehicleType;
    public DriveInterface[] driveInterfaces;
    public NonDriveInterface[] nonDriveInterfaces;

}
