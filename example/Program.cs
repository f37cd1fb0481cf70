using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start: the host's part. It registers the scenes, opens the menu and plays as a person would,
// through the game's own buttons and entry points, printing what the game shows after each step.
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Console.WriteLine("Progress is kept in " + PlayerPrefs.path);
        SceneManager.LoadScene("Menu");
        EngineHost.Step(0.04f);
        ShowMenu();

        Console.WriteLine("\n> Click level 1");
        Scenes.levelButtons[0].GetComponent<LevelButton>().Click();
        Scenes.menuManager.LoadGame(1);
        Console.WriteLine("Button sound playing: " + Scenes.menuAudio.isPlaying + ", loading menu shown: " + Scenes.loadingMenu.activeSelf);
        EngineHost.Step(0.1f);
        ShowLevel();
        while (Scenes.missionPanel.activeSelf)
        {
            Console.WriteLine("> Tap the mission text");
            Scenes.gui.ShowNextSlide();
            Console.WriteLine(Scenes.missionPanel.activeSelf ? "Mission text: " + Scenes.missionPanel.GetComponentInChildren<Text>().text : "Mission text hidden");
        }
        EngineHost.Step(2f);
        Console.WriteLine("Interstitials shown after 2 s: " + GMHZ_Show.Instance.interstitialsShown);

        Console.WriteLine("\n> Drive to the finish");
        Drive(Scenes.finishZones[0].transform.position);
        Console.WriteLine(Scenes.progress.text + ", win panel shown: " + Scenes.winPanel.activeSelf + ", time scale: " + Time.timeScale
            + ", win music playing: " + Playing(Scenes.audio.winMusic));
        Console.WriteLine("Highest unlocked level saved: " + PlayerPrefs.GetInt("MaxLevel"));

        Console.WriteLine("\n> Click Next level");
        Scenes.nextLevelButton.GetComponent<NextLevelButton>().Click();
        EngineHost.Step(0.1f);
        ShowLevel();

        Console.WriteLine("\n> Click Pause, then Menu");
        Scenes.pauseButton.GetComponent<PauseButton>().Click();
        Console.WriteLine("Pause panel shown: " + Scenes.pausePanel.activeSelf + ", time scale: " + Time.timeScale);
        Scenes.menuButton.GetComponent<MenuButton>().Click();
        EngineHost.Step(0.04f);
        ShowMenu();
    }

    static void ShowMenu()
    {
        Console.WriteLine("Scene: " + EngineHost.loadedScene + ", start menu shown: " + Scenes.startMenu.activeSelf);
        Console.WriteLine("Open levels: " + string.Join(", ", Scenes.levelButtons.Where(b => b.GetComponent<Button>().enabled).Select(b => b.name)));
        Console.WriteLine("Open locations: " + string.Join(", ", Scenes.locations.Where(l => l.locationButton.GetComponent<Button>().enabled).Select(l => l.locationButton.name)));
    }

    static void ShowLevel()
    {
        Transform player = Managers.Player.player.transform;
        Console.WriteLine("Scene: " + EngineHost.loadedScene + ", level " + Managers.Missions.currentMission + ", vehicle: " + player.name + " at " + player.position
            + ", regime: " + Managers.Player.driveRegime);
        Console.WriteLine("Mission text: " + Scenes.missionPanel.GetComponentInChildren<Text>().text);
        Console.WriteLine(Scenes.progress.text + ", navigator at " + Scenes.navigator.transform.position + ", city sound playing: " + Playing(Scenes.audio.citySound));
    }

    static bool Playing(AudioClip clip)
    {
        return Scenes.audio.audioSources2D.GetComponentsInChildren<AudioSource>().Any(s => s.clip == clip && s.isPlaying);
    }

    // Moves the vehicle at 10 m/s, as the car controller would under the player's pedals.
    static void Drive(Vector3 target)
    {
        Transform player = Managers.Player.player.transform;
        Vector3 marker = Scenes.navigator.transform.position;
        while (Vector3.Distance(player.position, target) > 0.5f && !Scenes.winPanel.activeSelf)
        {
            Vector3 step = target - player.position;
            player.position += step.magnitude > 0.2f ? step.normalized * 0.2f : step;
            EngineHost.Frame(0.02f);
            if (Scenes.navigator.transform.position != marker)
            {
                marker = Scenes.navigator.transform.position;
                Console.WriteLine("Vehicle at " + player.position + ", navigator moved to " + marker);
            }
        }
        EngineHost.Step(0.1f);
    }
}
