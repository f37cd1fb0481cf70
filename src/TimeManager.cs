/*
 * Controls game speed by setting the global time scale.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour, IManager
{
    public void Initialize()
    {
        Play();
    }

    public void Play()
    {
        Time.timeScale = 1f;
    }

    public void Pause()
    {
        // A time scale of 0 stops physics and any movement scaled by deltaTime. Play sets it back
        // to normal speed.
        Time.timeScale = 0f;
    }
}
