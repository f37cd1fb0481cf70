/*
 * Plays 2D sounds through a pool of AudioSource children under audioSources2D, and grows the pool
 * from a prefab when every source is busy. Initialize must be called first. It builds the source
 * array, starts the looping city sound and subscribes the button sound to five UI click messages;
 * OnDestroy removes those subscriptions. Each play takes the first idle source, sets its clip,
 * loop and volume, and then rebuilds the array so that newly created sources are included.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour, IManager
{
    public AudioClip winMusic;
    public AudioClip failMusic;
    public AudioClip citySound;
    public AudioClip buttonSound;
    public GameObject audioSources2D;
    public GameObject vacantAudioPrefab;

    private AudioSource[] audioSources2DList;

    public void Initialize()
    {
        RefreshAudioSources();
        PlayCitySound();
        ApllyListeningEvents();
    }

    private void OnDestroy()
    {
        RevertListeningEvents();
    }

    private void ApllyListeningEvents()
    {
        Messenger.AddListener("CAMERA_CLICKED", PlayButtonSound);
        Messenger.AddListener("MENU_CLICKED", PlayButtonSound);
        Messenger.AddListener("PAUSE_CLICKED", PlayButtonSound);
        Messenger.AddListener("PLAY_CLICKED", PlayButtonSound);
        Messenger.AddListener("RESTAR_CLICKED", PlayButtonSound);
    }

    private void RevertListeningEvents()
    {
        Messenger.RemoveListener("CAMERA_CLICKED", PlayButtonSound);
        Messenger.RemoveListener("MENU_CLICKED", PlayButtonSound);
        Messenger.RemoveListener("PAUSE_CLICKED", PlayButtonSound);
        Messenger.RemoveListener("PLAY_CLICKED", PlayButtonSound);
        Messenger.RemoveListener("RESTAR_CLICKED", PlayButtonSound);
    }

    private void RefreshAudioSources()
    {
        // Rebuilds the array from the current children on every call. A child without an
        // AudioSource gets one, and spatialBlend is forced to 0 so every source plays as 2D.
        var sourceCount = audioSources2D.transform.childCount;
        audioSources2DList = new AudioSource[sourceCount];

        for (int i = 0; i < sourceCount; i++)
        {
            var audioSourceObv = audioSources2D.transform.GetChild(i).gameObject;
            var audioSourseComp = audioSourceObv.GetComponent<AudioSource>();
            audioSources2DList[i] = audioSourseComp == null ? audioSourceObv.AddComponent<AudioSource>() : audioSourseComp;
            audioSources2DList[i].spatialBlend = 0;
        }
    }

    public void PLayWinMusic()
    {
        PlayMusic(winMusic, false, 1);
    }

    public void PlayButtonSound()
    {
        PlayMusic(buttonSound, false, 1);
    }

    public void PlayCitySound()
    {
        // The city ambience loops at 0.7 volume. The win and button sounds play once at full
        // volume, and the fail music plays once at 0.7.
        PlayMusic(citySound, true, 0.7f);
    }

    public void PlayFailMusic()
    {
        PlayMusic(failMusic, false, 0.7f);
    }

    private void PlayMusic(AudioClip audioClip, bool enableLoop, float volume)
    {
        var playAudioSource = TakeVacantAudioSource();

        // When every source is busy, or none exists yet, a new source is instantiated under
        // audioSources2D.
        if (playAudioSource == null)
        {
            playAudioSource = CreateNew();
        }

        playAudioSource.clip = audioClip;
        playAudioSource.loop = enableLoop;
        playAudioSource.volume = volume;
        playAudioSource.Play();

        // Refreshing after Play puts any source made by CreateNew into the array for the next
        // TakeVacantAudioSource.
        RefreshAudioSources();
    }

    private void StopMusic(AudioClip audioClip)
    {
        RefreshAudioSources();

        foreach (var audioSource in audioSources2DList)
        {
            // Every source whose clip matches is stopped, so two overlapping plays of the same
            // clip both stop.
            if (audioSource.clip == audioClip)
            {
                audioSource.Stop();
            }
        }
    }

    public void StopAllMusic()
    {
        RefreshAudioSources();

        foreach (var audioSource in audioSources2DList)
        {
            audioSource.Stop();
        }
    }

    private AudioSource TakeVacantAudioSource()
    {
        foreach (var source in audioSources2DList)
        {
            // Returns the first non-playing source in child order. A looping source, such as the
            // city sound, keeps playing and is not handed out here.
            if (!source.isPlaying)
            {
                return source;
            }
        }

        return null;
    }

    private AudioSource CreateNew()
    {
        var go = Instantiate(vacantAudioPrefab, Vector3.zero, Quaternion.identity);
        go.transform.SetParent(audioSources2D.transform);
        return go.GetComponent<AudioSource>();
    }
}
