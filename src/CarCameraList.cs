/*
 * Holds Inspector references to four camera mount points and a Targets transform, with no logic.
 */
using UnityEngine;

public class CarCameraList : MonoBehaviour
{

    public Transform UpCamTransform;
    public Transform WheelCamTransform;
    public Transform CabinaCamTransform;
    public Transform FourthCamTransform;

    public Transform Targets;

}
