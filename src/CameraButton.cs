/*
 * On click, broadcasts CAMERA_CLICKED without requiring any listener to be registered.
 */
using UnityEngine;

public class CameraButton : MonoBehaviour
{
    public void Click()
    {
        Messenger.Broadcast("CAMERA_CLICKED", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
