/*
 * Serves mission and tutorial text by the current mission number, which starts at 1, so mission n
 * reads entry n - 1. An editor menu action fills the mission list from built-in strings when the
 * list is empty.
 */
using UnityEngine;

public class TextManager : MonoBehaviour, IManager
{
    [SerializeField] TextList[] missionText;
    [SerializeField] TextList[] tutorialText;

    public TextList GetMissionText()
    {
        return missionText[Managers.Missions.currentMission - 1];
    }

    /// <summary>
    /// Returns null when the mission has no tutorial parts or the first-run counter has reached the
    /// max level. Otherwise each call that returns text raises the counter, so tutorials show only
    /// for a limited number of runs.
    /// </summary>
    public TextList GetTutorialText()
    {
        if (tutorialText[Managers.Missions.currentMission - 1].textPart.Length == 0 || Managers.Data.firstRun >= Managers.Data.maxLevel)
            return null;

        Managers.Data.IncreaseFirstRun();

        return tutorialText[Managers.Missions.currentMission - 1];
    }    

    public void Initialize()
    {

    }
    
    [ContextMenu("InitText")]
    void InitText()
    {
        // Runs only on an empty or missing list, so texts set in the inspector are never
        // overwritten.
        if(missionText == null || missionText.Length == 0)
        {
            // The blank lines group the texts. Each entry becomes one mission, in order, starting
            // at mission 1, and the list is repeated once for the missions after it.
            string[] strings = new string[]
        {
            "Load 3 tubes to the truck.",
            "Drive a truck to the Construction Site.",
            "Drive a concrete mixer to the Construction Site.",
            "Deliver an excavator to the Construction Site.",
            "Drive a crane to the Construction Site.",

            "Unload tubes to the highlighted spot.",            
            "Dig the ground and put it to the truck.",
            "Drive a truck to the Warehouse.",
            "Set a tube for a pile.",
            "Dig a pile and set tree tubes.",
            "Drive a concrete pump to the Construction Site.",
            "Pour concrete to the pile.",
            "Set three tubes in a pile.",
            "Pour concrete to the pile.",

            "Load three decks to the truck.",
            "Drive a truck with decks to the Construction Site.",
            "Pour concrete to the prepared place.",
            "Unload decks to the highlighted spot.",
            "Drive a truck to the Concrete Products Plant.",
            "Load decks to the truck.",
            "Drive a truck to the Concrete Products Plant.",
            "Set decks to the slots.",
            "Pour concrete to the prepared place.",

            "Drive an oil truck to the Construction Site.",
            "Set decks to the slots.",
            "Pour concrete to the prepared place.",
            "Drive a trailer to the Construction Site.",
            "Set decks to the slots.",
            "Pour concrete to the prepared place.",
            "Drive a concrete mixer to the Concrete Products Plant.",
            "Set decks to the slots.",
            "Drive a concrete mixer to the Construction Site."
        };

            // With the 32 strings above this makes 64 entries. Entry 32, used for mission 33,
            // repeats the text of mission 1.
            missionText = new TextList[strings.Length * 2];

            Debug.Log(string.Format("{0} {1}", strings.Length, missionText.Length));
            for (int i = 0; i < strings.Length; i++)
            {
                missionText[i] = new TextList(strings[i]);
            }

            for (int i = 0; i < strings.Length; i++)
            {
                missionText[strings.Length + i] = new TextList(strings[i]);
            }
        }        
    }
}

[System.Serializable]
public class TextList
{
    public string[] textPart;

    public TextList()
    {
        
    }
    /// <summary>
    /// Wraps a single string as a one-part text.
    /// </summary>
    public TextList(string _values)
    {
        textPart = new string[1] { _values };
    }
    public TextList(string[] _values)
    {
        textPart = _values;
    }
}
