/*
 * Runs the current level as a sequence of Mission steps taken from the MultiMission picked by the
 * saved level number. When useNewMissionManager is set, it forwards each call to
 * MultiMissionManager.instance instead. Initialize subscribes to the ACTION_DONE message, loads
 * the level and starts step zero. Each ACTION_DONE whose key matches the current step adds its
 * value to currentProgress. Reaching progressToFinish runs the step's finish toggles and then
 * either starts the next step or completes the level. Completion and loss each pause the game,
 * switch music, show a panel and request an advertisement.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour, IManager
{
    public enum MissionType
    {
        Excavator,
        Truck,
        CraneAuto,
        ConcreteMixer,
        TruckTrailer,
        PileDriver,
        CraneTower,
        ConcretePump,
        TruckAndTrailer,
        FuelTanker
    }
    public bool useNewMissionManager = false;
    /// <summary>
    /// The level's step list and the step now being played; LoadCurrentMission sets both and only
    /// the built-in path reads them.
    /// </summary>
    MultiMission thisMultiMission;
    Mission thisMission;
    public Text MissionProgress;
    /// <summary>
    /// maxProgress and curProggess only hold the numbers written into MissionProgress.
    /// </summary>
    int maxProgress;
    int curProggess;

    [SerializeField]
    TaskController taskController;
    /// <summary>
    /// One MultiMission per level, indexed by level number minus one, so level 1 plays missions[0].
    /// </summary>
    [SerializeField]
    MultiMission[] missions;

    /// <summary>
    /// Index of the current step inside thisMultiMission.multiMission; 0 marks the level's first
    /// step, for which SetMission does one-time setup.
    /// </summary>
    int missionIndex;

    public int currentMission
    {
        get;
        private set;
    }

    public MissionType currentMissionType
    {
        get;
        private set;
    }

    public int currentProgress
    {
        get;
        private set;
    }

    /// <summary>
    /// Removes the ACTION_DONE listener added in Initialize so later broadcasts stop reaching this
    /// component.
    /// </summary>
    void OnDestroy()
    {
        Unsubscribe();
    }

    /// <summary>
    /// Order matters: LoadCurrentMission sets thisMission, which SetMission then reads.
    /// </summary>
    public void Initialize()
    {
        Subscribe();

        LoadCurrentMission();
        SetMission();
    }

    void Subscribe()
    {
        Messenger<string, int>.AddListener("ACTION_DONE", OnActionDone);
    }

    void Unsubscribe()
    {
        Messenger<string, int>.RemoveListener("ACTION_DONE", OnActionDone);
    }

    void LoadCurrentMission()
    {
        missionIndex = 0;
        currentMission = Managers.Data.currentLevel;
        if (useNewMissionManager)
        {
            MultiMissionManager.instance.LoadCurrentMission();
        }
        else
        {
            // The negative-level check runs only in development builds, where it logs and returns
            // before any step is chosen.
            if (Debug.isDebugBuild)
            {
                if (currentMission < 0)
                {
                    Debug.Log("Current mission was not set");
                    return;
                }
            }
            thisMultiMission = missions[currentMission - 1];
            thisMission = thisMultiMission.multiMission[missionIndex];
            Managers.Game.ShowAdvertisement();
        }
    }

    void SetMission()
    {
        if (useNewMissionManager)
        {
            MultiMissionManager.instance.SetMission();
        }
        else
        {
            // Vehicle type, player placement and GUI setup happen only for step 0. Later steps
            // only reset progress, update the navigator and toggle their objects.
            if (missionIndex == 0)
            {
                if (Debug.isDebugBuild)
                    Managers.Game.guiController.ShowCurrentLevel(currentMission);

                currentMissionType = thisMission.missionType;
                ActivatePlayer();
                Managers.Game.guiController.Initialize();
                Managers.Game.guiController.SetMissionText();
                Managers.Game.guiController.SwitchRegime(0);
            }
            currentProgress = 0;
            taskController.Navigator(thisMission);
            ActivateMissionObjects();
        }
    }

    void ActivatePlayer()
    {
        if (useNewMissionManager)
        {
            MultiMissionManager.instance.ActivatePlayer();
        }
        else
        {
            // TruckTrailer and FuelTanker have no case, so no vehicle is activated for them,
            // though the player is still moved below.
            switch (currentMissionType)
            {
                case MissionType.Truck:
                    Managers.Player.Activate(VehicleType.Truck);
                    break;
                case MissionType.Excavator:
                    Managers.Player.Activate(VehicleType.Excavator);
                    break;
                case MissionType.ConcreteMixer:
                    Managers.Player.Activate(VehicleType.ConcreteMixer);
                    break;
                case MissionType.CraneAuto:
                    Managers.Player.Activate(VehicleType.CraneAuto);
                    break;
                case MissionType.PileDriver:
                    Managers.Player.Activate(VehicleType.PileDriver);
                    break;
                case MissionType.ConcretePump:
                    Managers.Player.Activate(VehicleType.ConcretePump);
                    break;
                case MissionType.CraneTower:
                    Managers.Player.Activate(VehicleType.CraneTower);
                    break;
                case MissionType.TruckAndTrailer:
                    Managers.Player.Activate(VehicleType.TruckAndTrailer);
                    break;
                default:
                    break;
            }
            // The player is placed at the step's start transform before both camera scripts are
            // initialized.
            Managers.Player.player.transform.position = thisMission.positionStart.position;
            Managers.Player.player.transform.rotation = thisMission.positionStart.rotation;
            Managers.Game.mainCamera.GetComponent<RCCCarCamera>().Init();
            Managers.Game.mainCamera.GetComponent<RCCCamManager>().Init();
        }
    }

    public void CompleteMission()
    {
        if (useNewMissionManager)
        {
            MultiMissionManager.instance.CompleteMission();
        }
        else
        {
            Managers.PauseManager.Pause();
            Managers.Audio.StopAllMusic();
            Managers.Audio.PLayWinMusic();
            Managers.Game.guiController.ShowWinPanel();
            // With 10 missions and maxLevel 3, finishing level 3 raises maxLevel, while finishing
            // level 2 does not; at maxLevel 10 nothing is raised.
            if (Managers.Data.currentLevel == Managers.Data.maxLevel && Managers.Data.maxLevel < missions.Length)
            {
                Managers.Data.IncreaseMaxLevel();
            }
            Managers.Game.ShowAdvertisement();
        }
    }

    public void LoseMission()
    {
        if (useNewMissionManager)
        {
            MultiMissionManager.instance.LoseMission();
        }
        else
        {
            Managers.Audio.StopAllMusic();
            Managers.Audio.PlayFailMusic();
            Managers.PauseManager.Pause();
            Managers.Game.guiController.ShowLosePanel();
            Managers.Game.ShowAdvertisement();
        }
    }

    public void MoveNextLevel()
    {
        if (useNewMissionManager)
        {
            MultiMissionManager.instance.MoveNextLevel();
        }
        else
        {
            // With maxLevel 5, level 4 moves on to level 5, but from level 5 the current level is
            // reset instead.
            if (currentMission < Managers.Data.maxLevel)
            {
                Managers.Data.IncreaseCurrentLevel();
            }
            else
            {
                Managers.Data.ResetCurrentLevel();
            }
        }
    }

    public void ChangeMissionProgress(int param)
    {
        if (useNewMissionManager)
            MultiMissionManager.instance.ChangeMissionProgress(param);
        else
        {
            currentProgress += param;
            if (Debug.isDebugBuild)
                Debug.Log("Current Mission: " + (missionIndex + 1) + "/" + (thisMultiMission.multiMission.Length) + "\nProgress: " + currentProgress + "/" + thisMission.progressToFinish);

            // When a step's target is at least the number of steps, the label shows the step
            // number instead of raw progress. With 3 steps, target 3 and missionIndex 1, it reads
            // "Progress: 2/3".
            if (thisMission.progressToFinish >= thisMultiMission.multiMission.Length)
                curProggess = missionIndex + 1;
            else curProggess = currentProgress;
            MissionProgress.text = "Progress: " + curProggess + "/" + thisMission.progressToFinish;

            // The step finishes only when the sum lands exactly on the target. With target 5,
            // values 3 then 3 reach 6 and do not finish it.
            if (currentProgress == thisMission.progressToFinish)
            {
                DeactivateMissionObjects();
                // The last step completes the level; otherwise the next step starts, and
                // SetMission skips first-step setup because missionIndex is no longer 0.
                if (missionIndex == thisMultiMission.multiMission.Length - 1)
                {
                    CompleteMission();
                }
                else
                {
                    missionIndex++;
                    thisMission = thisMultiMission.multiMission[missionIndex];
                    SetMission();
                }
            }
        }
    }

    void OnActionDone(string key, int value)
    {
        if (useNewMissionManager)
            MultiMissionManager.instance.OnActionDone(key, value);
        else
        {
            // Messages with other keys are ignored; the value of a matching message is added to
            // progress as is, including negative values.
            if (thisMission.key == key)
            {
                ChangeMissionProgress(value);
            }
        }
    }

    void ActivateMissionObjects()
    {
        if (useNewMissionManager)
            MultiMissionManager.instance.ActivateMissionObjects();
        else
        {
            int length = thisMission.objectsToActivate.Length;
            if (length > 0)
            {
                for (int i = 0; i < length; i++)
                {
                    if (thisMission.objectsToActivate[i] != null)
                    {
                        thisMission.objectsToActivate[i].SetActive(true);
                    }
                }
            }
            // The label's denominator is the larger of the step count and the target: 4 steps with
            // target 2 gives "Progress: 0 /4".
            if (thisMission.progressToFinish < thisMultiMission.multiMission.Length)
                maxProgress = thisMultiMission.multiMission.Length;
            else maxProgress = thisMission.progressToFinish;
            MissionProgress.text = "Progress: 0" + " /" + maxProgress;
            // This runs after the start activations, so an object in both start lists ends
            // inactive.
            length = thisMission.objectsToDeactivateStart.Length;
            if (length > 0)
            {
                for (int i = 0; i < length; i++)
                {
                    if (thisMission.objectsToDeactivateStart[i] != null)
                    {
                        thisMission.objectsToDeactivateStart[i].SetActive(false);
                    }
                }
            }
        }
    }

    void DeactivateMissionObjects()
    {
        if (useNewMissionManager)
            MultiMissionManager.instance.DeactivateMissionObjects();
        else
        {
            int length = thisMission.objectsToDeactivate.Length;
            if (length > 0)
            {
                for (int i = 0; i < length; i++)
                {
                    if (thisMission.objectsToDeactivate[i] != null)
                    {
                        thisMission.objectsToDeactivate[i].SetActive(false);
                    }
                }
            }
            // Finish activations run after finish deactivations, so an object in both lists ends
            // active.
            length = thisMission.objectsToActivateFinish.Length;
            if (length > 0)
            {
                for (int i = 0; i < length; i++)
                {
                    if (thisMission.objectsToActivateFinish[i] != null)
                    {
                        thisMission.objectsToActivateFinish[i].SetActive(true);
                    }
                }
            }
        }
    }

    public void CagroCrashed()
    {
        if (useNewMissionManager)
            MultiMissionManager.instance.CagroCrashed();
        else
            StartCoroutine("CrashAndLose");
    }
    IEnumerator CrashAndLose()
    {
        Managers.Game.guiController.SetCrash(true);
        float waitingTime = 0;
        // Unscaled time lets the one-second wait pass even while the time scale is zero.
        while (waitingTime < 1)
        {
            waitingTime += Time.unscaledDeltaTime;
            yield return null;
        }
        yield return null;
        Managers.Game.guiController.SetCrash(false);
        Managers.Missions.LoseMission();
    }
}
