/*
 * Drives the in-game HUD. It shows the drive or non-drive control set for the player's current
 * vehicle type, pages through tutorial and mission text, and shows the loading, win, lose and
 * pause panels. Initialize must run first: it collects the VehicleInterface components under
 * allDriveControllers, records the HUD roots whose images are hidden and shown, and subscribes to
 * the button events, and OnDestroy removes those same subscriptions. Each interface change looks
 * up the entry whose vehicleType matches Managers.Player.currentType, switches everything off,
 * then switches the chosen index on. Restart, menu and next-level clicks show the loading panel
 * before GameManager loads a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class GUIController : MonoBehaviour
{
    //Vehicle Interface
    [SerializeField]
    [Header("VEHICLE INTERFACE")]
    private GameObject allDriveControllers;

    //GameProcess
    [Header("GAME PROCESS")]
    [SerializeField]
    private GameObject staticInterface;

    [SerializeField]
    private GameObject nonStaticInterface;

    [SerializeField]
    private GameObject winPanel;

    [SerializeField]
    private GameObject losePanel;

    [SerializeField]
    private GameObject pausePanel;

    [SerializeField]
    private GameObject loadingPanel;

    [SerializeField]
    private GameObject currentLevel;

    [SerializeField]
    private GameObject cargoCrash;

    [SerializeField]
    private GameObject missionText;

    [SerializeField]
    private GameObject gearbox;

    //Private Fields
    private Dictionary<GameObject, bool> interfaceObjects;

    /// <summary>
    /// Устанавливает текст миссии и обучения из списка, соответвующего локации на данном уровне
    /// </summary>
    private TextList missionTextCurrent;

    /// <summary>
    /// Устанавливает текст обучения из списка, соответвующего локации на данном уровне
    /// </summary>
    private TextList tutorialTextCurrent;

    /// <summary>
    /// 1-based position of the next text part that ShowNextSlide will display; SetMissionText
    /// resets it to 1.
    /// </summary>
    private int currentSlide;
    /// <summary>
    /// Tutorial parts followed by mission parts, built by SetMissionText.
    /// </summary>
    private string[] fullMissionText;
    private GameObject rccChangeRegimeButton;
    private VehicleInterface[] vehicleInterfaces;

    /// <summary>
    /// The order matters: the vehicle interfaces and HUD roots must be filled before Subscribe lets
    /// any listener reach them.
    /// </summary>
    public void Initialize()
    {
        InitializeSettings();
        FillInterfaceObjects();
        Subscribe();
    }

    void OnDestroy()
    {
        // Mirrors Subscribe name for name, so each event name, including RESTAR_CLICKED, must be
        // spelled the same in both places.
        Unsubscribe();
    }

    private void InitializeSettings()
    {
        vehicleInterfaces = allDriveControllers.GetComponentsInChildren<VehicleInterface>();
    }

    #region EventSystem

    void Subscribe()
    {
        Messenger.AddListener("PAUSE_CLICKED", PauseClicked);
        Messenger.AddListener("PLAY_CLICKED", PlayClicked);
        Messenger.AddListener("RESTAR_CLICKED", RestartClicked);
        Messenger.AddListener("MENU_CLICKED", MenuClicked);
        Messenger.AddListener("NEXT_LEVEL_CLICKED", NextLevelClicked);
    }

    void Unsubscribe()
    {
        Messenger.RemoveListener("PAUSE_CLICKED", PauseClicked);
        Messenger.RemoveListener("PLAY_CLICKED", PlayClicked);
        Messenger.RemoveListener("RESTAR_CLICKED", RestartClicked);
        Messenger.RemoveListener("MENU_CLICKED", MenuClicked);
        Messenger.RemoveListener("NEXT_LEVEL_CLICKED", NextLevelClicked);
    }

    #endregion

    #region Interface Methods

    /// <summary>
    /// Выключает отображение интерфейса для текущего транспортного средства.
    /// </summary>
    private void VehicleInterfaceOff()
    {
        // A result of -1 means no VehicleInterface matches the current vehicle type, and nothing
        // is switched off.
        int interfaceIndex = FindInterface();

        if (interfaceIndex < 0)
        {
            return;
        }

        // Each SetInterface call here also deactivates the whole VehicleInterface object, so after
        // both loops the interface and all of its parts are hidden.
        for (int i = 0; i < vehicleInterfaces[interfaceIndex].driveInterfaces.Length; i++)
        {
            SetInterface(true, i, false);
        }
        for (int i = 0; i < vehicleInterfaces[interfaceIndex].nonDriveInterfaces.Length; i++)
        {
            SetInterface(false, i, false);
        }
    }

    /// <summary>
    /// Вклюает Drive интерфейс по входному индексу (для текущего транспортного средства).
    /// </summary>
    /// <param name="indexDrive">Drive interface elements index.</param>
    public void SetDriveInterface(int indexDrive)
    {
        // Everything is switched off first so that parts of a set shown earlier do not stay
        // visible; the next call reactivates the VehicleInterface object and only the parts at
        // indexDrive.
        VehicleInterfaceOff();
        SetInterface(true, indexDrive, true);
    }

    /// <summary>
    /// Включает Non-Drive интерфейс по входному индексу (для текущего транспортного средства).
    /// </summary>
    /// <param name="indexNonDrive">Non-Drive interface elements index.</param>
    public void SetNoNDriveInterface(int indexNonDrive)
    {
        VehicleInterfaceOff();
        SetInterface(false, indexNonDrive, true);
    }

    /// <summary>
    /// Shows or hides one part set of the current vehicle's interface. When drive is true it uses
    /// driveInterfaces, otherwise nonDriveInterfaces, and indexInterface must be valid for that
    /// array. The VehicleInterface object itself also follows enable.
    /// </summary>
    private void SetInterface(bool drive, int indexInterface, bool enable)
    {
        int index = FindInterface();

        if (index < 0)
        {
            return;
        }
        if (drive)
        {
            vehicleInterfaces[index].gameObject.SetActive(enable);
            for (int i = 0; i < vehicleInterfaces[index].driveInterfaces[indexInterface].driveParts.Length; i++)
            {
                vehicleInterfaces[index].driveInterfaces[indexInterface].driveParts[i].SetActive(enable);
            }
            if (enable)
            {
                // Sent only when enabling, with DONT_REQUIRE_LISTENER so that no camera listener
                // has to exist.
                Messenger.Broadcast("ACTIVATE_DEFAULT_CAMERA", MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
        else
        {
            vehicleInterfaces[index].gameObject.SetActive(enable);
            for (int i = 0; i < vehicleInterfaces[index].nonDriveInterfaces[indexInterface].nonDriveParts.Length; i++)
            {
                vehicleInterfaces[index].nonDriveInterfaces[indexInterface].nonDriveParts[i].SetActive(enable);
            }

            // Only non-drive sets flagged changeCamera switch the main camera, and only when they
            // are being enabled.
            if (vehicleInterfaces[index].nonDriveInterfaces[indexInterface].changeCamera && enable)
            {
                Managers.Game.mainCamera.GetComponent<CameraController>().NonDriveCamera();
            }
        }
    }

    // Находит интерфейс, соответсвующий текущему транспортному средству
    /// <summary>
    /// Возвращает interfaceStruct для текущего транспортного средства.
    /// </summary>
    /// <returns>The interface.</returns>
    private int FindInterface()
    {
        // Returns the first match, so if two entries share a vehicleType the later one is never
        // used.
        for (int i = 0; i < vehicleInterfaces.Length; i++)
        {
            if (vehicleInterfaces[i].vehicleType == Managers.Player.currentType)
            {
                return i;
            }
        }

        return -1;
    }

    #endregion


    /// <summary>
    /// Переключает мод текущего транспортного средства: Driver/Non-Driver
    /// </summary>
    /// <param name="index">Drive/Non-Drive elements index.</param>
    public void SwitchRegime(int index)
    {
        // Toggles between the two states, and the same index is used for whichever array is
        // switched on, so it must be valid in both driveInterfaces and nonDriveInterfaces.
        if (Managers.Player.driveRegime == PlayerManager.PlayerState.Drive)
        {
            Managers.Player.ChangeDriveRegime(PlayerManager.PlayerState.NonDrive);
            SetNoNDriveInterface(index);
        }
        else
        {
            Managers.Player.ChangeDriveRegime(PlayerManager.PlayerState.Drive);
            SetDriveInterface(index);
        }
    }

    // Resets the gearbox object to it's initial state  after mode changing
    private void ResetGearBox()
    {
        // Deactivating and then reactivating makes Unity run the gearbox components' OnDisable and
        // OnEnable, and this is what returns it to its initial state.
        gearbox.SetActive(false);
        gearbox.SetActive(true);
    }

    public void SetLoading()
    {
        loadingPanel.SetActive(true);
    }

    public void ShowWinPanel()
    {
        // HUD images are hidden before the result panel appears.
        EnableImages(false);
        winPanel.SetActive(true);
    }

    public void ShowLosePanel()
    {
        EnableImages(false);
        losePanel.SetActive(true);
    }

    public void SetCrash(bool param)
    {
        cargoCrash.SetActive(param);
    }

    /// <summary>
    /// Устанавливает весь текст обучения и миссии на уровне
    /// </summary>
    public void SetMissionText()
    {
        currentSlide = 1;
        tutorialTextCurrent = Managers.Text.GetTutorialText();
        missionTextCurrent = Managers.Text.GetMissionText();

        // A null list counts as zero parts. Example: 2 tutorial and 3 mission parts give a 5-entry
        // array, with the tutorial parts at 0-1 and the mission parts at 2-4.
        int lenTut = tutorialTextCurrent == null ? 0 : tutorialTextCurrent.textPart.Length;
        int lenMission = missionTextCurrent == null ? 0 : missionTextCurrent.textPart.Length;

        fullMissionText = new string[lenTut + lenMission];

        for (int i = 0; i < lenTut; i++)
        {
            fullMissionText[i] = tutorialTextCurrent.textPart[i];
        }

        for (int i = lenTut; i < (lenTut + lenMission); i++)
        {
            fullMissionText[i] = missionTextCurrent.textPart[i - lenTut];
        }

        // Shows the first part right away; if there are no parts at all, the mission panel is
        // hidden instead.
        ShowNextSlide();
    }

    public void ShowCurrentLevel(int level)
    {
        currentLevel.SetActive(true);
        currentLevel.GetComponent<Text>().text = "LEVEL: " + level.ToString();
    }

    /// <summary>
    /// Устанавливает текст обучения и миссии на уровне n
    /// </summary>
    public void ShowNextSlide()
    {
        // currentSlide is 1-based: with 5 parts, calls 1 to 5 show entries 0 to 4, and the sixth
        // call hides the panel.
        if (currentSlide > fullMissionText.Length)
        {
            missionText.SetActive(false);
            return;
        }

        missionText.SetActive(true);
        missionText.GetComponentInChildren<Text>().text = fullMissionText[currentSlide - 1];
        currentSlide++;
    }

    private void FillInterfaceObjects()
    {
        // Dictionary.Add throws if staticInterface and allDriveControllers are the same object or
        // if either is null. The stored bool is each root's own active state at this moment.
        interfaceObjects = new Dictionary<GameObject, bool>();
        interfaceObjects.Add(staticInterface, staticInterface.activeSelf);
        interfaceObjects.Add(allDriveControllers, allDriveControllers.activeSelf);
    }

    private void EnableImages(bool param)
    {
        // Only the keys are read. GetComponentsInChildren skips inactive children by default, so
        // Images on inactive children keep their previous state.
        GameObject[] interfaceObjectsArray = interfaceObjects.Keys.ToArray();

        foreach(GameObject gm in interfaceObjectsArray)
        {
            Image[] imagess = gm.GetComponentsInChildren<Image>();
            foreach(Image im in imagess)
            {
                im.enabled = param;
            }
        }
    }

    //LISTENERS

    void RestartClicked()
    {
        // The loading panel is shown before the scene load starts.
        SetLoading();
        Managers.Game.Restart();
    }

    void MenuClicked()
    {
        SetLoading();
        Managers.Game.Menu();
    }

    void NextLevelClicked()
    {
        SetLoading();
        Managers.Game.MoveNextLevel();
    }

    void PlayClicked()
    {
        // Undoes each step of PauseClicked, then resets the gearbox.
        EnableImages(true);
        Managers.PauseManager.Play();
        Managers.Audio.PlayCitySound();
        Managers.Player.Audio(true);
        pausePanel.SetActive(false);
        ResetGearBox();
    }

    void PauseClicked()
    {
        // Hides the HUD images, pauses time through TimeManager, stops music and player audio,
        // then shows the pause panel.
        EnableImages(false);
        Managers.PauseManager.Pause();
        Managers.Audio.StopAllMusic();
        Managers.Player.Audio(false);
        pausePanel.SetActive(true);
    }
}
