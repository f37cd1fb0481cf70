/*
 * Makes UI raycasts pass through the graphic it sits on by rejecting every hit point.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.VSRATE
{
    public class GraphicIgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
    {
        public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            print("screenPoint = " + screenPoint);
            // Returning false for every point means this graphic never receives clicks. Each check
            // also logs the point.
            return false;
        }
    }
}
