// Stand-in for the car-controller asset's camera manager: it keeps the current camera view.
using UnityEngine;

public class RCCCamManager : MonoBehaviour
{
    public enum CameraView { Default, Top, Wheel, Cabin, NonDrive }

    public CameraView view;

    public void Init()
    {
        DefaultCamera();
    }

    public void DefaultCamera()
    {
        view = CameraView.Default;
    }

    // Steps through the driving views and wraps back to the default one.
    public void ChangeCamera()
    {
        view = view >= CameraView.Cabin ? CameraView.Default : view + 1;
    }

    public void NonDriveCamera()
    {
        view = CameraView.NonDrive;
    }
}
