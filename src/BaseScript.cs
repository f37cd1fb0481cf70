/*
 * Shows or hides a fixed set of placed vehicle objects according to a flag set of vehicle types.
 * SetState(VehicleType) stores the flags in currentTypes, then the parameterless SetState walks
 * StaticVehicles and turns each prefab on or off.
 */
using System;
using UnityEngine;

public class BaseScript : MonoBehaviour
{
    [Serializable]
    public struct StaticVehicle
    {
        public string name;
        public GameObject prefab;
        public VehicleType type;
    }

    [TooltipAttribute("Описание базы")]
    [TextAreaAttribute(minLines: 1, maxLines: 3)]
    public string discription;

    public Transform[] startPoint;
    public Transform[] finishPoint;

    public StaticVehicle[] StaticVehicles;

    [EnumFlags("Текущая техника")]
    [HideInInspector]
    public VehicleType currentTypes;

    public void SetState(VehicleType _currentTypes)
    {
        currentTypes = _currentTypes;
        SetState();
    }

    public void SetState()
    {
        for (int i = 0; i < StaticVehicles.Length; i++)
        {
            // An entry is shown only when all bits of its type are set in currentTypes, so an
            // entry whose type is zero is always shown.
            if (currentTypes.HasFlag(StaticVehicles[i].type))
            {
                StaticVehicles[i].prefab.SetActive(true);
            }
            else
            {
                StaticVehicles[i].prefab.SetActive(false);
            }
        }
    }
}
