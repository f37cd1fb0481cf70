// Stand-in for Standard Assets' cross-platform input (UnityStandardAssets.CrossPlatformInput): named
// virtual axes that the on-screen controls set and the vehicle scripts read, and the on-screen stick.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        // The current value of the named axis; 0 when it was never set.
        public static float GetAxis(string name)
        {
            return axes.TryGetValue(name, out float value) ? value : 0f;
        }

        // What the on-screen controls (here the example and the tests) do as they are touched.
        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }
    }

    public class Joystick : MonoBehaviour { }
}
