/*
 * Forwards camera messages from the global Messenger to the scene's RCCCamManager. Start
 * subscribes and OnDestroy unsubscribes with the same method references, so no handler outlives
 * this object.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    void Start()
    {
        Messenger.AddListener("CAMERA_CLICKED", ChangeView);
        Messenger.AddListener("ACTIVATE_DEFAULT_CAMERA", DefaultCamera);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("CAMERA_CLICKED", ChangeView);
        Messenger.RemoveListener("ACTIVATE_DEFAULT_CAMERA", DefaultCamera);
    }
    
    public void ChangeView()
    {
        // Each call looks the manager up again rather than caching it, and does nothing when none
        // exists.
        if (FindObjectOfType<RCCCamManager>())
        {
            FindObjectOfType<RCCCamManager>().ChangeCamera();
        }
    }
    public void NonDriveCamera()
    {
        if (FindObjectOfType<RCCCamManager>())
        {
            FindObjectOfType<RCCCamManager>().NonDriveCamera();
        }
    }
    void DefaultCamera()
    {
        if (FindObjectOfType<RCCCamManager>())
        {
            FindObjectOfType<RCCCamManager>().DefaultCamera();
        }
    }
}
