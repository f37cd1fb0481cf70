/*
 * Runs the level-select menu. On Start it takes the DataManager from dataContainer, initializes it
 * and publishes it through the static Data field. It then locks every location and level button
 * and unlocks those that the saved maxLevel allows. LoadGame stores the chosen level, saves, shows
 * the loading panel and loads the Game scene.
 */
using UnityEngine;
using SceneManagement = UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Static so that other code can read it; it is set only in Start.
    /// </summary>
    public static DataManager Data;

    [SerializeField]
    private LocationLevel[] locationButtons;

    [SerializeField]
    private GameObject[] levelButtons;

    [SerializeField]
    private GameObject loadingMenu;

    [SerializeField]
    private GameObject dataContainer;

    public void Start()
    {
        Data = dataContainer.GetComponent<DataManager>();
        Data.Initialize();
        UpdateAllowedLevels();
    }

    public void LoadGame(int loadingLevel)
    {
        Data.currentLevel = loadingLevel;
        Data.Save();
        loadingMenu.SetActive(true);
        SceneManagement.SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// Учитывает максимально доступный уровень и открывает доступные локации
    /// </summary>
    private void UpdateAllowedLevels()
    {
        // Locking everything first makes the result depend only on the current maxLevel.
        LockAllLocations();
        LockAllLevels();
        OpenAllowedLocations();
        // Unlocks the first maxLevel level buttons in array order, so maxLevel must not exceed
        // levelButtons.Length. Example: a maxLevel of 3 unlocks indices 0 to 2, and the rest stay
        // locked.
        for (int i = 0; i < Data.maxLevel; i++)
        {
            // Each level button needs children named Text and ImageLock; if one is missing,
            // FindChild returns null and the call throws.
            levelButtons[i].transform.FindChild("Text").GetComponent<Text>().enabled = true;
            levelButtons[i].transform.FindChild("ImageLock").GetComponent<Image>().enabled = false;
            Button buttonLevel = levelButtons[i].GetComponent<Button>();
            // Disabling the Button component rather than the GameObject keeps a locked button
            // visible but unclickable.
            buttonLevel.enabled = true;
        }
    }

    /// <summary>
    /// Скрывает все уровни (кнопки)
    /// </summary>
    private void LockAllLevels()
    {
        for (int i = 0; i < levelButtons.Length; i++)
        {
            levelButtons[i].transform.FindChild("Text").GetComponent<Text>().enabled = false;
            levelButtons[i].transform.FindChild("ImageLock").GetComponent<Image>().enabled = true;
            Button buttonLevel = levelButtons[i].GetComponent<Button>();
            buttonLevel.enabled = false;
        }
    }

    /// <summary>
    /// Скрыет все локации
    /// </summary>
    private void LockAllLocations()
    {
        for (int i = 0; i < locationButtons.Length; i++)
        {
            locationButtons[i].locationButton.transform.FindChild("ImageLevel").GetComponent<Image>().enabled = false;
            locationButtons[i].locationButton.transform.FindChild("ImageLock").GetComponent<Image>().enabled = true;
            Button buttonLocation = locationButtons[i].locationButton.GetComponent<Button>();
            buttonLocation.enabled = false;
        }
    }

    /// <summary>
    /// Открывает доступные локации
    /// </summary>
    private void OpenAllowedLocations()
    {
        for (int i = 0; i < locationButtons.Length; i++)
        {
            // A location opens once maxLevel reaches its enableOnLevel: with a maxLevel of 4, a
            // location set to 4 opens and one set to 5 stays locked.
            if (Data.maxLevel >= locationButtons[i].enableOnLevel)
            {
                locationButtons[i].locationButton.transform.FindChild("ImageLevel").GetComponent<Image>().enabled = true;
                locationButtons[i].locationButton.transform.FindChild("ImageLock").GetComponent<Image>().enabled = false;
                Button buttonLocation = locationButtons[i].locationButton.GetComponent<Button>();
                buttonLocation.enabled = true;
            }
        }
    }
}
