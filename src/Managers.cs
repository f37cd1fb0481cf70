using UnityEngine;
using System.Collections.Generic;

public class Managers : MonoBehaviour
{
    /*Manager static properties*/
    public static DataManager Data;
    public static PlayerManager Player;
    public static TimeManager PauseManager;
    public static AudioManager Audio;
    public static MissionManager Missions;
    public static GameManager Game;
    public static BotController Bots;
    public static TextManager Text;

    /*Sequence of managers*/
    private List<IManager> startUpSequence;

    /// <summary>
    /// Runs in Awake so every static reference is set before any Start.
    /// </summary>
    void Awake()
    {
        // All managers must sit on this same object. A missing component leaves its field null,
        // and the loop below then throws on it.
        PauseManager = GetComponent<TimeManager>(); // global time setter
        Data = GetComponent<DataManager>(); // level and constants data setter
        Audio = GetComponent<AudioManager>(); // game audio manager
        Player = GetComponent<PlayerManager>(); // player manager: player mods, player interface, player activity
        Missions = GetComponent<MissionManager>(); // mission manager, GPS 
        Bots = GetComponent<BotController>(); // setter for non-player objects 
        Game = GetComponent<GameManager>(); // global game process functions, vehicles parts, level building
        Text = GetComponent<TextManager>(); // text data mannager
        
        // The order matters: statics are all assigned first, then Initialize runs in list order.
        // Data precedes Game because GameManager.Initialize reads Managers.Data.
        startUpSequence = new List<IManager>();
        startUpSequence.Add(PauseManager);
        startUpSequence.Add(Data);
        startUpSequence.Add(Game);
        startUpSequence.Add(Player);
        startUpSequence.Add(Missions);
        startUpSequence.Add(Bots);
        startUpSequence.Add(Text);
        startUpSequence.Add(Audio);


        foreach (IManager manager in startUpSequence)
        {
            manager.Initialize();
        }
    }
}
