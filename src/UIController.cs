/*
 * Switches the main menu panels on and off.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
    [SerializeField] GameObject startMenu;
    [SerializeField] GameObject steeringMenu;
    [SerializeField] GameObject missionsMenu;
    [SerializeField] GameObject levelsMenu;
    [SerializeField] GameObject loadingMenu;

    private void Start()
    {
        Initialize();
    }

    /// <summary>
    /// Shows only the start menu.
    /// </summary>
    public void Initialize()
    {
        startMenu.SetActive(true);
        steeringMenu.SetActive(false);
        missionsMenu.SetActive(false);
        levelsMenu.SetActive(false);
        loadingMenu.SetActive(false);
    }

    /// <summary>
    /// Hides all five panels, including the steering menu.
    /// </summary>
    public void ChooseSteering()
    {
        startMenu.SetActive(false);
        steeringMenu.SetActive(false);
        missionsMenu.SetActive(false);
        levelsMenu.SetActive(false);
        loadingMenu.SetActive(false);        
    }
}
