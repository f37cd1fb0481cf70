/*
 * Drives a single level from load to win or loss. LoadCurrentMission maps the saved level number,
 * counted across all locations, onto one location and one NMission. It publishes that mission
 * through the static NMultiMission.currentMission, which the location's properties and methods
 * read. SetMission then runs once per sub-task index: on index 0 it places the player, GUI,
 * buildings and base vehicles, and on each call it shows the finish marker, points the navigator
 * and toggles scene objects. Progress arrives through OnActionDone, and ChangeMissionProgress
 * either advances missionIndex and calls SetMission again or ends the level through
 * CompleteMission.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class MultiMissionManager : MonoBehaviour
{
    public Transform FinishCircle;

    [SerializeField] private TaskController taskController;

    #region Static Method
    private static MultiMissionManager _instance;
    /// <summary>
    /// Found lazily on first access and cached; while no instance exists in the scene, each access
    /// searches again and returns null.
    /// </summary>
    public static MultiMissionManager instance { get { if (_instance == null) _instance = FindObjectOfType<MultiMissionManager>(); return (_instance); } }
    #endregion

    public NMultiMission currentLocation;
    public NMultiMission[] listLocation;
    /// <summary>
    /// One-based level number copied from Managers.Data.currentLevel, counted across all locations
    /// rather than within one.
    /// </summary>
    public int currentMission { get; private set; }
    /// <summary>
    /// Index of the active task in the special mission's tasks array; LoadCurrentMission resets it
    /// to 0 and ChangeMissionProgress raises it.
    /// </summary>
    private int missionIndex = 0;
    public MissionManager.MissionType currentMissionType { get; private set; }

    public Text MissionProgress;
    private int maxProgress = 0;
    /// <summary>
    /// Numerator shown in the progress text, chosen in ChangeMissionProgress.
    /// </summary>
    private int curProggess = 0;
    /// <summary>
    /// Amount gathered for the current task; SetMission resets it to 0 before each task.
    /// </summary>
    public int currentProgress { get; private set; }
    private NMultiMission.NMission thisMission;
    private SMission thisSpecialMission;

    public void LoadCurrentMission()
    {
        missionIndex = 0;
        currentMission = Managers.Data.currentLevel;
        // Only debug builds stop here on a negative level.
        if (Debug.isDebugBuild && currentMission < 0)
        {
            Debug.Log("Current mission was not set");
            return;
        }

        // Subtracts each location's mission count until the remainder fits. Example: with
        // locations of 5 and 8 missions, level 7 skips the first (7 > 5, remainder 2) and selects
        // NMissions[1] of the second, while level 5 stays in the first and selects NMissions[4].
        int _tempIndex = currentMission;
        for (int i = 0; i < listLocation.Length; i++)
        {
            if (_tempIndex > listLocation[i].NMissions.Length)
            {
                _tempIndex -= listLocation[i].NMissions.Length;
            }
            else
            {
                currentLocation = listLocation[i];
                thisMission = currentLocation.NMissions[_tempIndex - 1];
                // Starts on the first task, so index 0 has a task before SetMission runs.
                if (thisMission.specialMission.mission != null && thisMission.specialMission.mission.tasks.Length > 0)
                {
                    thisSpecialMission = thisMission.specialMission.mission.tasks[0];
                }
                // Must be set before any NMultiMission property or method is used, because they
                // all read this static field.
                NMultiMission.currentMission = thisMission;
                break;
            }
        }

        Managers.Game.ShowAdvertisement();
    }

    public void SetMission()
    {
        // The location moves special-mission objects and replaces the start position before
        // ActivatePlayer reads positionStart below.
        currentLocation.SpecialMission(missionIndex);

        if (thisMission.specialMission != null && thisMission.specialMission.mission != null && thisMission.specialMission.mission.tasks.Length > 0)
        {
            thisSpecialMission = thisMission.specialMission.mission.tasks[missionIndex];
        }

        // Vehicle, GUI, buildings and base vehicles are set up only for the first task; later
        // tasks keep that state.
        if (missionIndex == 0)
        {
            if (Debug.isDebugBuild)
            {
                Managers.Game.guiController.ShowCurrentLevel(currentMission);
            }

            currentMissionType = thisMission.missionType;

            ActivatePlayer();

            Managers.Game.guiController.Initialize();
            Managers.Game.guiController.SetMissionText();
            Managers.Game.guiController.SwitchRegime(0);

            currentLocation.SetBuildings();
            currentLocation.SetBaseVehicles();
        }

        currentProgress = 0;

        // positionFinish is null when the mission has fewer than two bases, and in that case the
        // marker is left as it is.
        if (currentLocation.positionFinish) SetFinishCircle(currentLocation.positionFinish.position, true);

        taskController.Navigator(thisMission);

        ActivateMissionObjects();
    }

    public void ActivatePlayer()
    {
        // активация техники при старте миссии
        switch (currentMissionType)
        {
            case MissionManager.MissionType.Truck:
                Managers.Player.Activate(VehicleType.Truck);
                break;

            case MissionManager.MissionType.Excavator:
                Managers.Player.Activate(VehicleType.Excavator);
                break;

            case MissionManager.MissionType.ConcreteMixer:
                Managers.Player.Activate(VehicleType.ConcreteMixer);
                break;

            case MissionManager.MissionType.CraneAuto:
                Managers.Player.Activate(VehicleType.CraneAuto);
                break;

            case MissionManager.MissionType.PileDriver:
                Managers.Player.Activate(VehicleType.PileDriver);
                break;

            case MissionManager.MissionType.ConcretePump:
                Managers.Player.Activate(VehicleType.ConcretePump);
                break;

            case MissionManager.MissionType.CraneTower:
                Managers.Player.Activate(VehicleType.CraneTower);
                break;

            case MissionManager.MissionType.TruckAndTrailer:
                Managers.Player.Activate(VehicleType.TruckAndTrailer);
                break;

            case MissionManager.MissionType.FuelTanker:
                Managers.Player.Activate(VehicleType.FuelTanker);
                break;
        }

        // The start pose comes from positionStart, which prefers the special mission's start
        // position over base points.
        Managers.Player.player.transform.position = currentLocation.positionStart.position;
        Managers.Player.player.transform.rotation = currentLocation.positionStart.rotation;

        // Both camera components are re-initialised after the player has been activated and moved.
        Managers.Game.mainCamera.GetComponent<RCCCarCamera>().Init();
        Managers.Game.mainCamera.GetComponent<RCCCamManager>().Init();
    }

    public void CompleteMission()
    {
        Managers.PauseManager.Pause();
        Managers.Audio.StopAllMusic();
        Managers.Audio.PLayWinMusic();
        Managers.Game.guiController.ShowWinPanel();

        // The unlocked level rises only when the highest unlocked level is won. It is capped by
        // the mission count of all locations, since levels are numbered across them.
        if (Managers.Data.currentLevel == Managers.Data.maxLevel && Managers.Data.maxLevel < listLocation.Sum(location => location.NMissions.Length))
        {
            Managers.Data.IncreaseMaxLevel();
        }

        Managers.Game.ShowAdvertisement();
    }

    public void LoseMission()
    {
        Managers.Audio.StopAllMusic();
        Managers.Audio.PlayFailMusic();
        Managers.PauseManager.Pause();
        Managers.Game.guiController.ShowLosePanel();

        Managers.Game.ShowAdvertisement();
    }

    public void MoveNextLevel()
    {
        // Advances only while below the unlocked maximum; at or past it, Managers.Data resets the
        // current level.
        if (currentMission < Managers.Data.maxLevel)
        {
            Managers.Data.IncreaseCurrentLevel();
        }
        else
        {
            Managers.Data.ResetCurrentLevel();
        }
    }

    /// <summary>
    /// Adds param to currentProgress and redraws the text. The level ends only when currentProgress
    /// exactly equals the NMission's progressToFinish while missionIndex is on the last task; at
    /// that value on an earlier task, the next task starts instead.
    /// </summary>
    public void ChangeMissionProgress(int param)
    {
        currentProgress += param;
        int progress;
        if (NMultiMission.currentMission.specialMission.mission != null && thisSpecialMission != null)
        {
            progress = thisMission.specialMission.mission.tasks.Length;
            // Example: with 3 tasks and missionIndex 1, a current task whose progressToFinish is 3
            // shows 2, while one whose progressToFinish is 1 shows currentProgress.
            curProggess = (thisSpecialMission.progressToFinish >= progress) ? missionIndex + 1 : currentProgress;
            if (Debug.isDebugBuild) Debug.Log("Current Mission: " + (missionIndex + 1) + "/" + progress + "\nProgress: " + currentProgress + "/" + thisSpecialMission.progressToFinish);
        } else
        {
            // Without a special mission, the level counts as a single task, so reaching
            // progressToFinish completes it.
            progress = 1;
            curProggess = currentProgress;
            if (Debug.isDebugBuild) Debug.Log("Current Mission: " + (missionIndex + 1) + "/" + progress + "\nProgress: " + currentProgress + "/" + thisMission.progressToFinish);
        }
        MissionProgress.text = "Progress: " + curProggess + "/" + thisMission.progressToFinish;
        // Compared with the NMission's progressToFinish, not the current task's own value.
        if (currentProgress == thisMission.progressToFinish)
        {
            DeactivateMissionObjects();
            if (missionIndex == progress - 1)
            {
                CompleteMission();
            }
            else
            {
                // The next task is loaded, and SetMission then resets currentProgress to 0.
                missionIndex++;
                thisSpecialMission = thisMission.specialMission.mission.tasks[missionIndex];
                SetMission();
            }
        }
    }

    /// <summary>
    /// With a special mission, an action counts only when its key matches the current task's key,
    /// or when no task is set. Without one, every action counts.
    /// </summary>
    public void OnActionDone(string key, int value)
    {
        if (thisMission.specialMission.mission != null)
        {
            if (thisSpecialMission == null || thisSpecialMission.key == key)
                ChangeMissionProgress(value);
        } else
        {
            ChangeMissionProgress(value);
        }
    }

    /// <summary>
    /// The NMission's lists are applied first, then the current task's lists, so the task's lists
    /// decide the state of any object that appears in both.
    /// </summary>
    public void ActivateMissionObjects()
    {
        ActivateMissionObjects(thisMission.objectsToActivate, thisMission.objectsToDeactivate);
        if (thisMission.specialMission.mission != null && thisSpecialMission != null)
        {
            ActivateMissionObjects(thisSpecialMission.objectsToActivate.ToArray(), thisSpecialMission.objectsToDeactivateStart.ToArray());
        }
    }

    public void DeactivateMissionObjects()
    {
        DeactivateMissionObjects(thisMission.objectsToActivate, thisMission.objectsToDeactivate);
        if (thisMission.specialMission.mission != null && thisSpecialMission != null)
        {
            DeactivateMissionObjects(thisSpecialMission.objectsToDeactivate.ToArray(), thisSpecialMission.objectsToActivateFinish.ToArray());
        }
    }

    /// <summary>
    /// Turns the first array on and the second off, skipping null entries; an object in both arrays
    /// ends up inactive because deactivation runs last.
    /// </summary>
    public void ActivateMissionObjects(GameObject[] objectsToActivate, GameObject[] objectsToDeactivateStart)
    {
        // The task count when a special mission exists, otherwise the NMission's progressToFinish.
        int _tasksCount = (thisMission.specialMission.mission) ? thisMission.specialMission.mission.tasks.Length : thisMission.progressToFinish;
        int count = objectsToActivate.Length;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (objectsToActivate[i] != null) objectsToActivate[i].SetActive(true);
            }
        }
        if (thisMission.specialMission.mission && thisSpecialMission != null)
        {
            // Example: with 4 tasks, a current task progressToFinish of 6 shows the NMission's
            // progressToFinish as the total, while 2 shows 4.
            maxProgress = (thisSpecialMission.progressToFinish >= _tasksCount) ? thisMission.progressToFinish : _tasksCount;
            MissionProgress.text = "Progress: 0 /" + maxProgress;
        }
        count = objectsToDeactivateStart.Length;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (objectsToDeactivateStart[i] != null) objectsToDeactivateStart[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Turns the first array off and the second on, so an object in both arrays ends up active.
    /// </summary>
    public void DeactivateMissionObjects(GameObject[] objectsToDeactivate, GameObject[] objectsToActivateFinish)
    {
        int count = objectsToDeactivate.Length;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (objectsToDeactivate[i] != null) objectsToDeactivate[i].SetActive(false);
            }
        }
        count = objectsToActivateFinish.Length;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (objectsToActivateFinish[i] != null) objectsToActivateFinish[i].SetActive(true);
            }
        }
    }

    public void CagroCrashed()
    {
        // The coroutine is started by its method name as a string.
        StartCoroutine("CrashAndLose");
    }

    IEnumerator CrashAndLose()
    {
        Managers.Game.guiController.SetCrash(true);
        float waitingTime = 0;

        // Counts unscaled time, so the one-second delay does not depend on Time.timeScale.
        while (waitingTime < 1)
        {
            waitingTime += Time.unscaledDeltaTime;
            yield return null;
        }

        Managers.Game.guiController.SetCrash(false);
        LoseMission();
    }

    /// <summary>
    /// Does nothing when no marker is assigned; with enable false, it hides the marker but still
    /// moves it.
    /// </summary>
    public void SetFinishCircle(Vector3 _pos, bool enable = true)
    {
        if (FinishCircle)
        {
            FinishCircle.gameObject.SetActive(enable);
            FinishCircle.position = _pos;
        }
    }
}
