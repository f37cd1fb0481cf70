/*
 * Plays the horn AudioSource on this object for as long as the pointer holds the button down.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class HornButton : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    private Button hornBtn;
    private AudioSource hornSound;
    private bool playSound;

    private void OnEnable()
    {
        playSound = false;
        hornSound = GetComponent<AudioSource>();
    }
    
    public void OnPointerDown(PointerEventData eventData)
    {
        playSound = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        playSound = false;
    }

    /// <summary>
    /// Play starts only when the sound is not already playing, so a held press restarts the clip
    /// each time it ends; releasing stops it on the next frame.
    /// </summary>
    void Update()
    {
        if (playSound)
        {
            if (!hornSound.isPlaying)
            {
                hornSound.Play();
            }
        }
        else
        {
            hornSound.Stop();
        }
    }
}
