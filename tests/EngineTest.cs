using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is shared static state: tests run one at a time, each on a fresh host.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable
{
    protected EngineTest()
    {
        EngineHost.Reset();
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "construction-game-tests", "playerprefs.txt");
        PlayerPrefs.DeleteAll();
        Debug.isDebugBuild = false;
        Scenes.Register();
    }

    public void Dispose()
    {
        EngineHost.Reset();
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineHost.Step(0.04f);
    }

    // Opens the menu and starts a level as its button does.
    protected static void StartLevel(int level)
    {
        Load("Menu");
        Scenes.menuManager.LoadGame(level);
        EngineHost.Step(0.04f);
    }

    protected static Transform Player { get { return Managers.Player.player.transform; } }

    protected static bool Playing(AudioClip clip)
    {
        return Scenes.audio.audioSources2D.GetComponentsInChildren<AudioSource>().Any(s => s.clip == clip && s.isPlaying);
    }

    // A plain object outside any scene, inactive until the test has set its fields.
    protected static GameObject Prefab(string name, params Type[] components)
    {
        return Inspector.Make(name, null, false, components);
    }

    protected static void ActionDone(string key)
    {
        Messenger<string, int>.Broadcast("ACTION_DONE", key, 1, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
