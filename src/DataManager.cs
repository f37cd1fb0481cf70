/*
 * Keeps progress and the steering choice in PlayerPrefs. Initialize loads them when a FirstRun key
 * exists, and otherwise sets defaults and writes them. Every public change saves at once.
 */
using UnityEngine;

public class DataManager : MonoBehaviour, IManager
{
    public int firstRun;
    public int currentLevel;
    public int maxLevel;
    public string steeringType;
    

    public void Initialize()
    {
        if (PlayerPrefs.HasKey("FirstRun"))
        {
            Load();
        }else
        {
            Create();
            Save();
        }
    }

    public void Save()
    {
        PlayerPrefs.SetInt("FirstRun", firstRun);
        PlayerPrefs.SetInt("CurrentLevel", currentLevel);
        PlayerPrefs.SetInt("MaxLevel", maxLevel);
        PlayerPrefs.SetString("SteeringType", steeringType);
        PlayerPrefs.Save();
    }
    public void Load()
    {
        firstRun = PlayerPrefs.GetInt("FirstRun");
        currentLevel = PlayerPrefs.GetInt("CurrentLevel");
        maxLevel = PlayerPrefs.GetInt("MaxLevel");
        steeringType=PlayerPrefs.GetString("SteeringType");
    }

    public void IncreaseMaxLevel()
    {
        maxLevel++;
        Save();
    }
    public void IncreaseFirstRun()
    {
        // Sets firstRun equal to maxLevel rather than adding one.
        firstRun = maxLevel;
        Save();
    }

    public void IncreaseCurrentLevel()
    {
        currentLevel++;
        Save();
    }

    public void ResetCurrentLevel()
    {
        currentLevel = 1;
        Save();
    }

    public void SetSteeringType(string param)
    {
        steeringType = param;
        Save();
    }
    
    void Create()
    {
        firstRun = 0;
        currentLevel = 1;
        // Debug builds start with maxLevel 64, other builds with 1.
        maxLevel = Debug.isDebugBuild ? 64 : 1;
		steeringType="Arrows";
    }

    [ContextMenu("Clear prefs")]
    public void Clear()
    {
        // Deletes every PlayerPrefs key, not only these four, so the next Initialize finds no
        // FirstRun and writes defaults again.
        PlayerPrefs.DeleteAll();
    }
}
