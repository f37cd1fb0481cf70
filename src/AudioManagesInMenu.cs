/*
 * Whenever a LEVEL_BUTTON_CLICKED message arrives, plays the button clip once on the canvas
 * AudioSource. It subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class AudioManagesInMenu : MonoBehaviour
{
    public AudioSource audioSourceOnCanvas;
    public AudioClip buttonClip;

    private void Start()
    {
        Messenger.AddListener("LEVEL_BUTTON_CLICKED", LevelButtonClicked);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("LEVEL_BUTTON_CLICKED", LevelButtonClicked);
    }

    private void LevelButtonClicked()
    {
        PlaySoundOneShot(buttonClip,audioSourceOnCanvas);
    }

    private void PlaySoundOneShot(AudioClip clip, AudioSource source)
    {
        source.loop = false;
        // PlayOneShot lets quick repeated clicks overlap instead of restarting one clip.
        source.PlayOneShot(clip);
    }
}
