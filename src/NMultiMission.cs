/*
 * Holds a location's levels and applies the one held in the static currentMission, which
 * MultiMissionManager assigns. The properties derive start and finish transforms from the
 * mission's bases, reading index 0 as the start base and index 1 as the finish base.
 * SpecialMission writes per-level overrides into the SpecialMission asset, then places the asset's
 * objects at children of the start base found by name. Every instance reads the same static field,
 * so each location works on whichever mission was assigned last.
 */
using UnityEngine;
using System.Collections.Generic;

public class NMultiMission : MonoBehaviour
{
    /// <summary>
    /// Shared by all locations and dereferenced without checks by the members below, so it must be
    /// assigned first.
    /// </summary>
    public static NMission currentMission;

    [HideInInspector] public MultiMission[] Missions;
    public NMission[] NMissions;

    [HideInInspector] public string textMissions;

    [System.Serializable]
    public struct Bases
    {
        public BaseScript basePoint;
        /// <summary>
        /// Index into the base's startPoint or finishPoint array; an out-of-range value falls back
        /// to index 0.
        /// </summary>
        public int idPoint;

        [EnumFlags("Текущая техника")]
        public VehicleType currentTypes;

        /// <summary>
        /// Both operators forward to the default struct Equals, which compares field values.
        /// </summary>
        public static bool operator ==(Bases c1, Bases c2)
        {
            return c1.Equals(c2);
        }
        public static bool operator !=(Bases c1, Bases c2)
        {
            return !c1.Equals(c2);
        }
    }

    [System.Serializable]
    public struct Building
    {
        public BuildingScript building;
        public int stage;
    }

    [System.Serializable]
    public class MissionSpecial
    {
        public SpecialMission mission;

        [Header("Изменение места поиска")]
        public string customListPositionName;

        /// <summary>
        /// Applied only when greater than zero.
        /// </summary>
        [Header("Изменение количества объектов(только уменьшение)")]
        public int customCountTasks;

        /// <summary>
        /// Applied only when not null.
        /// </summary>
        [Header("Переназвачаемые объекты установки")]
        public Transform customObjectPosition;
    }

    [System.Serializable]
    public class CargoSpecial
    {
        public SpecialCargo SpecialCargo;

        [SerializeField]
        [SetProperty("EnumCargo")]
        private EnumList enumCargo;
        public EnumList EnumCargo
        {
            // Each read copies the list from SpecialCargo when one is assigned; without one, it
            // returns the serialized value.
            get
            {
                Debug.Log("!");
                if (SpecialCargo != null) { enumCargo = SpecialCargo.enumCargo; }
                if (enumCargo == null) { Debug.Log("enumCargo ПУСТ!"); }
                return enumCargo;
            }
            set { enumCargo = value; }
        }
    }

    [System.Serializable]
    public struct NMission
    {
        public string description;
        public MissionManager.MissionType missionType;

        [Header("0 - откуда, 1 - куда, >1 остальные")]
        public Bases[] bases;
        [Header("Состояния построек")]
        public Building[] buildings;
        [Header("Специальная миссия")]
        public MissionSpecial specialMission;

        [Header("Специальные списки")]
        public GameObject[] objectsToActivate;
        public GameObject[] objectsToDeactivate;

        /// <summary>
        /// Total that MultiMissionManager compares with its currentProgress.
        /// </summary>
        public int progressToFinish;

        public NMission(string _description)
        {
            description = _description;
            missionType = MissionManager.MissionType.TruckTrailer;
            bases = null;
            buildings = null;
            specialMission = null;
            progressToFinish = 1;
            objectsToActivate = null;
            objectsToDeactivate = null;
        }

        /// <summary>
        /// Copies type, bases, buildings and the special mission from another mission. The arrays
        /// and the MissionSpecial object are shared by reference, and progress starts at 0.
        /// </summary>
        public NMission(string _description, NMission _base)
        {
            description = _description;
            missionType = _base.missionType;
            bases = _base.bases;
            buildings = _base.buildings;
            specialMission = _base.specialMission;
            progressToFinish = 0;
            objectsToActivate = null;
            objectsToDeactivate = null;
        }
    }

    public Transform startBase
    {
        get
        {
            if (currentMission.bases.Length > 0)
            {
                return currentMission.bases[0].basePoint.gameObject.transform;
            }
            return null;
        }
    }

    /// <summary>
    /// Needs a second base; returns null otherwise.
    /// </summary>
    public Transform finishBase
    {
        get
        {
            if (currentMission.bases.Length > 1)
            {
                return currentMission.bases[1].basePoint.gameObject.transform;
            }
            return null;
        }
    }
    
    /// <summary>
    /// Precedence: the special mission's startPosition first, then the base's own transform when it
    /// has no start points or its first is null, else startPoint[idPoint]. Example: with three
    /// start points and idPoint 5, startPoint[0] is used. Reads bases[0] unchecked, so at least one
    /// base is required.
    /// </summary>
    public Transform positionStart
    {
        get
        {
            int indexBase = 0;
            var basePoint = currentMission.bases[0];
            int pointIndex = 0;

            if (basePoint.basePoint.startPoint.Length > basePoint.idPoint)
            {
                pointIndex = basePoint.idPoint;
            }

            if (currentMission.specialMission.mission != null && currentMission.specialMission.mission.startPosition != null)
            {
                return currentMission.specialMission.mission.startPosition;
            }
            else if (basePoint.basePoint.startPoint.Length == 0 || (basePoint.basePoint.startPoint.Length > 0 && basePoint.basePoint.startPoint[0] == null))
            {
                return basePoint.basePoint.transform;
            }

            return currentMission.bases[indexBase].basePoint.startPoint[pointIndex].transform;
        }
    }

    public Transform positionFinish
    {
        get
        {
            // With fewer than two bases there is no finish, and MultiMissionManager leaves the
            // marker untouched.
            if (currentMission.bases.Length < 2)
            {
                return null;
            }

            var basePoint = currentMission.bases[1];
            int pointIndex = 0;

            if (basePoint.basePoint.finishPoint.Length > basePoint.idPoint)
            {
                pointIndex = basePoint.idPoint;
            }

            if (basePoint.basePoint.finishPoint.Length == 0 || (basePoint.basePoint.finishPoint.Length > 0 && basePoint.basePoint.finishPoint[0] == null))
            {
                return basePoint.basePoint.transform;
            }
            return currentMission.bases[1].basePoint.finishPoint[pointIndex].transform;
        }
    }

    public Transform checkpoints
    {
        get
        {
            return null;
        }
    }

    public void SetBuildings()
    {
        // Sets each building to its stage, in array order.
        for (int i = 0; i < currentMission.buildings.Length; i++)
        {
            currentMission.buildings[i].building.SetStage(currentMission.buildings[i].stage);
        }
    }

    public void SetBaseVehicles()
    {
        for (int i = 0; i < currentMission.bases.Length; i++)
        {
            currentMission.bases[i].basePoint.SetState(currentMission.bases[i].currentTypes);
        }
    }

    /// <summary>
    /// On task 0, the overrides are written into the asset and the start lists are toggled. On
    /// every call, startPosition is replaced by the child named keyPlayerPosition, and the asset's
    /// objects are paired by index with points named in listPositionName. Both lookups search under
    /// the child of startBase named keyPositions.
    /// </summary>
    public void SpecialMission(int missionIndex)
    {
        if (currentMission.specialMission.mission == null)
            return;
        if (missionIndex == 0)
        {
            SetCustomObjectPosition(currentMission.specialMission.customObjectPosition);
            SetCustomCountTask(currentMission.specialMission.customCountTasks);
            SetNewPoints(currentMission.specialMission.customListPositionName);
            SetObjectState(currentMission.specialMission.mission.objectsToActivateStart, true);
            SetObjectState(currentMission.specialMission.mission.objectsToDeactivateStart, false);
        }

        Transform[] _objects = currentMission.specialMission.mission.listObjects;
        // GetSpecialPoints reads its parent's children directly, so the keyPositions child must
        // exist under startBase.
        Transform[] _points = GetSpecialPoints(GetPointByName(startBase, currentMission.specialMission.mission.keyPositions), currentMission.specialMission.mission.keyPositions, currentMission.specialMission.mission.listPositionName);
        Transform newPoint = GetPointByName(GetPointByName(startBase, currentMission.specialMission.mission.keyPositions), currentMission.specialMission.mission.keyPlayerPosition);//Управляемый объект
        // Overwritten on each call, and null when no child matches; positionStart then falls back
        // to the base points.
        currentMission.specialMission.mission.startPosition = newPoint;

        int _count = currentMission.specialMission.mission.listObjects.Length;
        // Objects are placed only when both arrays have the same length, pairing them by index.
        if (currentMission.specialMission.mission.listObjects.Length == currentMission.specialMission.mission.listPositionName.Length)
        {
            for (int i = 0; i < _count; i++)
            {
                if (currentMission.specialMission.mission.listPositionName[i] != string.Empty && currentMission.specialMission.mission.listObjects[i] != null && _points[i] != null)
                {
                    // _points[i] is the first child named listPositionName[i].
                    _objects[i].transform.position = _points[i].position;
                    _objects[i].transform.localRotation = _points[i].localRotation;
                }
            }
        }
    }

    /// <summary>
    /// Each setter calls SetByType right after its write, so with several overrides it runs once
    /// per override.
    /// </summary>
    public void SetCustomObjectPosition(Transform _item)
    {
        if (_item != null)
        {
            currentMission.specialMission.mission.ObjectsPlaced = _item;
            currentMission.specialMission.mission.SetByType();
        }
    }

    public void SetCustomCountTask(int _count)
    {
        if (_count > 0)
        {
            currentMission.specialMission.mission.customCountTasks = _count;
            currentMission.specialMission.mission.SetByType();
        }
    }

    public void SetNewPoints(string _key)
    {
        if (_key != string.Empty)
        {
            currentMission.specialMission.mission.keyPositions = _key;
            currentMission.specialMission.mission.SetByType();
        }
    }

    public void SetObjectState(List<GameObject> _list, bool _active)
    {
        // A null list and null entries are skipped.
        if (_list != null)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                if (_list[i] != null)
                {
                    _list[i].gameObject.SetActive(_active);
                }
            }
        }
    }

    private Transform GetPointByName(Transform[] _list, string _name)
    {
        if (_list != null) {
            for (int i = 0; i < _list.Length; i++)
            {
                if (_list[i] != null && _list[i].name == _name)
                {
                    return _list[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Searches active descendants, skipping the parent itself; the first name match wins. Returns
    /// null when the parent is null or nothing matches.
    /// </summary>
    private Transform GetPointByName(Transform _parent, string _name)
    {
        if (_parent != null)
        {
            Transform[] _children = _parent.GetComponentsInChildren<Transform>();
            for (int i = 0; i < _children.Length; i++)
            {
                if (_children[i] != _parent && _children[i].name == _name)
                {
                    return _children[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns one entry per key, in key order. Example: keys A, B and C where only A and C exist
    /// give A, null, C.
    /// </summary>
    private Transform[] GetSpecialPoints(Transform _parent, string _mainKey, string[] _keys)
    {
        List<Transform> _children = new List<Transform>(_parent.GetComponentsInChildren<Transform>());
        List<Transform> tempFindPoints = new List<Transform>();
        if (_children.Contains(_parent))
        {
            _children.Remove(_parent);
        }
        for (int j = 0; j < _keys.Length; j++)
        {
            for (int i = 0; i < _children.Count; i++)
            {
                // Only the first matching child is taken, and a name with no match keeps its place
                // as null, so the point at index j belongs to _keys[j].
                if (_children[i].name == _keys[j])
                {
                    tempFindPoints.Add(_children[i]);
                    break;
                }
            }
            if (tempFindPoints.Count == j) tempFindPoints.Add(null);
        }
        return tempFindPoints.ToArray();
    }
}
