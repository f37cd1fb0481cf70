/*
 * Cycles a set of lights through OFF, NEAR and FAR. Each ChangeLight call moves one step and
 * returns the new state.
 */
using UnityEngine;

public class HeadLights : MonoBehaviour
{
    public Light[] lights;
    public LightStates lightState;

    private void OnEnable()
    {
        // Setting FAR and then advancing one step means every enable starts with the lights OFF.
        lightState = LightStates.FAR;
        ChangeLight();
    }

    public LightStates ChangeLight()
    {
        if (lightState == LightStates.OFF)
        {
            lightState = LightStates.NEAR;

            foreach (Light light in lights)
            {
                // Near beam uses range 30 and intensity 3. Far beam uses range 50 and intensity 8.
                light.range = 30;
                light.intensity = 3;
                light.enabled = true;
            }
        }
        else if (lightState == LightStates.NEAR)
        {
            lightState = LightStates.FAR;

            foreach (Light light in lights)
            {
                light.range = 50;
                light.intensity = 8;
                light.enabled = true;
            }
        }
        else if (lightState == LightStates.FAR)
        {
            lightState = LightStates.OFF;

            foreach (Light light in lights)
            {
                light.enabled = false;
            }
        }

        return lightState;
    }
}
