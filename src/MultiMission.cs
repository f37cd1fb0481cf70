/*
 * Scene component holding the ordered Mission steps that MissionManager plays as one level.
 */
using UnityEngine;

[System.Serializable]
public class MultiMission : MonoBehaviour
{
    [SerializeField]
    public Mission[] multiMission;
}
