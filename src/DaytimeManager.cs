using UnityEngine;

/// <summary>
/// Day and night assets are held here; SetDaytime applies nothing.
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
    }
}
