using UnityEngine;

/// <summary>
/// Day and night assets are held here; SetDaytime switches the skybox and the two object groups.
/// </summary>
public class DaytimeManager : MonoBehaviour
{
    public enum Daytime { Day, Night };


    public Material nightSky;
    public Material daySky;


    public GameObject dayObjects;
    public GameObject nightObjects;


    public void SetDaytime(Daytime daytime)
    {
        RenderSettings.skybox = daytime == Daytime.Day ? daySky : nightSky;
        dayObjects.SetActive(daytime == Daytime.Day);
        nightObjects.SetActive(daytime == Daytime.Night);
    }
}
