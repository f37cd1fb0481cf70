/*
 * Serializable data for one mission step: start and finish transforms, the key and progress total
 * that advance it, and objects toggled when it starts and finishes.
 */
using UnityEngine;

[System.Serializable]
public class Mission
{
    public MissionManager.MissionType missionType;
    public Transform positionStart;
    public Transform positionFinish;
    public Transform checkpoints;
    public int progressToFinish;
    public string key;
    public string description;

    [Header("AT START")]
    public GameObject[] objectsToActivate;
    public GameObject[] objectsToDeactivateStart;
    [Header("AT FINISH")]
    public GameObject[] objectsToActivateFinish;
    public GameObject[] objectsToDeactivate;
}
