// Stand-in for the Unity engine's built-in components and assets: Camera, Light, Material,
// renderers, TextMesh, ParticleSystem, Animation, Sprite, AudioClip and AudioSource. Nothing is
// drawn or heard; they hold the state the game reads. Not the engine.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float[] layerCullDistances = new float[32];

        // The enabled camera tagged MainCamera.
        public static Camera main
        {
            get { return EngineHost.Objects().Where(go => go.activeInHierarchy && go.CompareTag("MainCamera")).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
    }

    public class Light : Behaviour
    {
        public float range = 10f;
        public float intensity = 1f;
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPositions(Vector3[] newPositions) { positions = (Vector3[])newPositions.Clone(); }
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animation : Behaviour { }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        // A silent placeholder clip of the given length.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // Plays in real time: isPlaying is true from Play until Stop, or until a non-looping clip's
    // length has passed.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float spatialBlend;

        bool playing;
        float startedAt, oneShotAt;
        AudioClip oneShot;

        public bool isPlaying
        {
            get
            {
                return playing && clip != null && (loop || Time.unscaledTime - startedAt < clip.length)
                    || oneShot != null && Time.unscaledTime - oneShotAt < oneShot.length;
            }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.unscaledTime;
        }

        public void PlayOneShot(AudioClip shot)
        {
            oneShot = shot;
            oneShotAt = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
            oneShot = null;
        }
    }
}
