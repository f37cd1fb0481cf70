/*
 * Builds a mission's task list from scene hierarchies. SetByType picks a parser from currentType:
 * loading and unloading share ParseMission_unloading, copper uses ParseMission_copper, and the
 * other types leave tasks as they are. Each parser collects transforms whose names contain the
 * configured strings, then fills tasks with SMission records and pairs the j-th entry of every
 * list as one item. Each record carries formatted text, a key, and the objects to switch on or off
 * at its start and finish. The holder of each cargo item also goes into objectsToActivateStart.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialMission : MonoBehaviour {
    public enum TypeMission {
        loading,
        unloading,
        filling,
        digging,
        copper,
        build
    }

    public string description;
    public TypeMission currentType;
    public Transform startPosition;

    /// <summary>
    /// When it is not 0, Set_copper uses it instead of the cargo count to decide how many items get
    /// tasks.
    /// </summary>
    public int customCountTasks;

    [Header("Объект с точками")]
    public string keyPositions;
    [Header("Точка игрока")]
    public string keyPlayerPosition = "PlayerPoint";
    [Header("Ключи точек")]
    public string[] listPositionName;
    [Header("Объекты для перемещения")]
    public Transform[] listObjects;
    [Header("Активация объектов на старте")]
    public List<GameObject> objectsToActivateStart = new List<GameObject>();
    [Header("Деактивация объектов на старте")]
    public List<GameObject> objectsToDeactivateStart = new List<GameObject>();

    //---------Unloading------------//
    [Header("Объекты для перемещения")]
    public Transform ObjectsToMove;
    public string nameToMove;

    [Header("Объекты которые будут перемещаться")]
    public Transform ObjectsMoved;
    public string nameMoved;

	[Header("Объекты установленные")]
    public Transform ObjectsPlaced;
    public string namePlacedPoint;
    public string namePlacedObject;

    //---------Copper------------//

    [Header("Объекты доставки")]
    public Transform ObjectsDelivery;
    public string nameDelivery;

    [Header("Коллайдер на трубе коппера")]
    public GameObject CopperTubeCollider;

    //------------------------//
    [Header("Описание")]
    public string[] descriptions;

    [Header("Ключи")]
    public string[] keys;

    public SMission[] tasks; //финальные таски

    /// <summary>
    /// Filled by the parsers through GetByName. The Set methods treat entries at the same index as
    /// one item, so the order of children must match across the source hierarchies.
    /// </summary>
    Transform[] listToMove;//Пулы выделенных объектов
    Transform[] listToMoveCargo;//Пулы выделенных объектов
    Transform[] listMoved;//Пулы выделенных объектов
    Transform[] listPlacedPoint;//Пулы выделенных объектов
    Transform[] listPlacedObject;//Пулы выделенных объектов
    Transform[] listObjectsDelivery;//Пулы выделенных объектов

    public void ParseMission_unloading (){

        // ObjectsToMove, ObjectsMoved and ObjectsPlaced must be assigned, because GetByName reads
        // the children of its parent.
        Debug.Log ("ObjectsPlaced = "+ObjectsPlaced);
        if(ObjectsPlaced){
            Debug.Log (string.Format ("! {0}", ObjectsPlaced.parent));
        }
			

        // The same search runs twice: once for the holders and once for the matching cargo
        // transforms, so listToMove[j] is the parent of listToMoveCargo[j].
        listToMove          = GetByName (ObjectsToMove, nameToMove, true); //берём родителей
        listToMoveCargo     = GetByName (ObjectsToMove, nameToMove);
        listMoved           = GetByName (ObjectsMoved, nameMoved);
        listPlacedPoint     = GetByName (ObjectsPlaced, namePlacedPoint);
        // This log needs at least one placed-point match, or the index throws.
        Debug.Log (string.Format ("! {0}", listPlacedPoint [0].parent.name));
        listPlacedObject    = GetByName (ObjectsPlaced, namePlacedObject);
        Debug.Log(string.Format("listToMove={0} | listToMoveCargo={1} | listMoved={2} | listPlacedPoint={3} | listPlacedObject={4}", listToMove.Length, listToMoveCargo.Length, listMoved.Length, listPlacedPoint.Length, listPlacedObject.Length));
        Set_unloading ();
    }

    public void ParseMission_copper (){
        listToMove = GetByName (ObjectsToMove, nameToMove, true); //берём родителей
        listToMoveCargo = GetByName(ObjectsToMove, nameToMove);
        listMoved = GetByName(ObjectsMoved, nameMoved);
        listPlacedPoint = GetByName(ObjectsPlaced, namePlacedPoint);
        listPlacedObject = GetByName(ObjectsPlaced, namePlacedObject);
        // Copper also gathers delivery points, one per item, which Set_copper switches together
        // with each cargo.
        listObjectsDelivery = GetByName (ObjectsDelivery, nameDelivery);
        Debug.Log(string.Format("listToMove={0} | listToMoveCargo={1} | listMoved={2} | listPlacedPoint={3} | listPlacedObject={4} | listObjectsDelivery={5}", listToMove.Length, listToMoveCargo.Length, listMoved.Length, listPlacedPoint.Length, listPlacedObject.Length, listObjectsDelivery.Length));
        Set_copper ();
    }

    public void SetByType(){
        // Does nothing for filling, digging and build, so tasks stays as set in the inspector.
        switch (currentType) {

        case TypeMission.loading: ParseMission_unloading (); break;
        case TypeMission.unloading: ParseMission_unloading (); break;
        case TypeMission.filling: break;
        case TypeMission.digging: break;
        case TypeMission.copper: ParseMission_copper (); break;

        default: break;
        }
    }

    void Set_unloading(){

        // Task count is items times keys, and the task at j*keys.Length+i belongs to item j and
        // step i; e.g. 3 cargo items and 2 keys give 6 tasks, with the second item's step 1 at
        // index 3.
        int countTasks = listToMoveCargo.Length * keys.Length;

        tasks = new SMission[countTasks];
        // заранее создаём экземпляры SMission
        int ind = 0;
        for (int i = 0; i < countTasks; i++)
            tasks [i] = new SMission ();

        // ind wraps after keys.Length steps and so always equals i; descriptions needs at least
        // keys.Length entries.
        int currentIndex = 0;
        for (int j = 0; j < listToMoveCargo.Length; j++) {
            // Appends rather than replaces, so entries from earlier calls stay in the list.
            objectsToActivateStart.Add (listToMove [j].gameObject);
            for (int i = 0; i < keys.Length; i++) {
                
                //общее
                tasks [currentIndex].description = string.Format (descriptions [ind], j + 1);
                // The placeholder {0} in each description and key becomes the 1-based item number.
                tasks [currentIndex].key = string.Format (keys [ind], j + 1);

                ind++;
                if (ind >= keys.Length)
                    ind = 0;
                
                if (i == 0) {//рух трубы для погрузки

                    // Step 0 shows the cargo at start. At its finish it shows placed point j and
                    // hides both the cargo and its holder.
                    tasks [currentIndex].objectsToActivate.Add (listToMoveCargo [j].gameObject);
                    tasks [currentIndex].objectsToActivateFinish.Add (listPlacedPoint [j].gameObject);
                    tasks [currentIndex].objectsToDeactivate.Add (listToMoveCargo [j].gameObject);
                    tasks [currentIndex].objectsToDeactivate.Add (listToMove [j].gameObject);
                }
                else if (i == 1) {//рух груза 

                    // Step 1 at its finish reveals the next cargo, if there is one, so items are
                    // worked one at a time. It also shows placed object j and hides placed point
                    // j. Steps from 2 on carry only text.
                    if(j+1<listToMoveCargo.Length){
                        tasks [currentIndex].objectsToActivateFinish.Add (listToMoveCargo [j+1].gameObject);
                    }
                    tasks [currentIndex].objectsToActivateFinish.Add (listPlacedObject [j].gameObject);

                    tasks [currentIndex].objectsToDeactivate.Add (listPlacedPoint [j].gameObject);
                }
                currentIndex++;
            }
        }
    }

    void Set_copper(){

        // A customCountTasks of 0 means one cycle per cargo item; otherwise it sets the number of
        // cycles, e.g. 2 cycles with 4 keys give 8 tasks. Every item list, deliveries included,
        // needs at least that many entries.
        int countTasks = (customCountTasks == 0)? listToMoveCargo.Length * keys.Length : customCountTasks * keys.Length;
        int countIteration = (customCountTasks == 0)? listToMoveCargo.Length : customCountTasks;

        Debug.Log(string.Format("countTasks={0} | countIteration={1}", countTasks, countIteration));
        tasks = new SMission[countTasks];
        // заранее создаём экземпляры SMission
        int ind = 0;
        for (int i = 0; i < countTasks; i++)
            tasks [i] = new SMission ();

        int currentIndex = 0;
        for (int j = 0; j < countIteration; j++) {
            objectsToActivateStart.Add (listToMove [j].gameObject);
            // currentIndex advances in the loop header here, so every key gets its own task slot.
            for (int i = 0; i < keys.Length; i++, currentIndex++) {
                
                //общее
                tasks [currentIndex].description = string.Format (descriptions [ind], j + 1);
                tasks [currentIndex].key = string.Format (keys [ind], j + 1);

                ind++;
                if (ind >= keys.Length)
                    ind = 0;

                if (i == 0) {//рух трубы для погрузки

                    tasks [currentIndex].objectsToActivate.Add (listToMoveCargo [j].gameObject);
                    tasks [currentIndex].objectsToActivateFinish.Add (listPlacedPoint [j].gameObject);
                    tasks [currentIndex].objectsToDeactivate.Add (listToMoveCargo [j].gameObject);
                    tasks [currentIndex].objectsToDeactivate.Add (listToMove [j].gameObject);
                    // Unlike unloading, step 0 also shows delivery point j at start.
                    tasks [currentIndex].objectsToActivate.Add(listObjectsDelivery[j].gameObject);
                }
                else if (i == 1) {//рух груза отзим

                    // Step 1 shows the tube collider at start. At its finish it shows placed
                    // object j and hides placed point j.
                    tasks[currentIndex].objectsToActivateFinish.Add (listPlacedObject [j].gameObject);

                    tasks [currentIndex].objectsToDeactivate.Add (listPlacedPoint [j].gameObject);
                    tasks[currentIndex].objectsToActivate.Add(CopperTubeCollider);
                }else if(i == 2){
                    //ждём передачи груза

                }else if(i == 3){
                    // Step 3 reveals the next cargo, if there is one, and hides the tube collider
                    // and delivery point j, which ends the item's cycle. With fewer than 4 keys
                    // this step never occurs.
                    if(j+1<listToMoveCargo.Length){
                        tasks[currentIndex].objectsToActivateFinish.Add(listToMoveCargo[j+1].gameObject);
                    }
                    tasks[currentIndex].objectsToDeactivate.Add(CopperTubeCollider);
                    tasks[currentIndex].objectsToDeactivate.Add(listObjectsDelivery[j].gameObject);
                }


            }
        }
    }


    /// <summary>
    /// Builds tasks in one flat loop. The item number in the text is i / keys.Length + 1 by integer
    /// division, and object lists are indexed by the task index i itself rather than by item.
    /// </summary>
    public void Set1(){
        int countIteration = keys.Length;
        int countTasks = listToMoveCargo.Length * countIteration;

        tasks = new SMission[countTasks];
        // заранее создаём экземпляры SMission
        int ind = 0;
        for (int i = 0; i < countTasks; i++)
        {
            tasks[i] = new SMission();

            //общее
            tasks[i].description = string.Format(descriptions[ind], i / countIteration + 1);
            tasks[i].key = string.Format(keys[ind], i / countIteration + 1);
            ind++;
            if (ind >= keys.Length)
                ind = 0;

            // Mathf.RoundToInt rounds halves to even, so with 2 keys, i = 0, 1, 2, 3 give index 0,
            // 0, 1, 2. Task 0 takes the first branch and tasks 1 to 3 take the second.
            int index = Mathf.RoundToInt((float)i / countIteration);
            if (index >= keys.Length)
                index -= keys.Length;
            Debug.Log(string.Format("{0} {1}",i, index));
            if (i == index)
            {//рух трубы для погрузки

                tasks[i].objectsToActivate.Add(listToMoveCargo[i].gameObject);
                tasks[i].objectsToActivateFinish.Add(listPlacedPoint[i].gameObject);

                tasks[i].objectsToDeactivate.Add(listToMoveCargo[i].gameObject);
                tasks[i].objectsToDeactivate.Add(listToMove[i].gameObject);


            }
            else if (i == index + 1)
            {//задействуем слой установленного

                // Each entry is added only when i + 1 is inside the list being checked, so the
                // last position of each of these lists is skipped here.
                if (i + 1 < listToMoveCargo.Length)
                {
                    tasks[i].objectsToActivateFinish.Add(listToMoveCargo[i + 1].gameObject);
                }

                if (i + 1 < listPlacedObject.Length)
                {
                    tasks[i].objectsToActivateFinish.Add(listPlacedObject[i].gameObject);
                }

                if (i + 1 < listPlacedPoint.Length)
                {
                    tasks[i].objectsToDeactivate.Add(listPlacedPoint[i].gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Collects descendants whose names contain _name, including inactive ones, in
    /// GetComponentsInChildren order and without _parent itself. The match is case-sensitive. With
    /// getParent set, each match's parent is returned instead, so two matches under one parent
    /// yield that parent twice.
    /// </summary>
    Transform[] GetByName(Transform _parent, string _name, bool getParent = false)
    {
        Transform[] childList = _parent.GetComponentsInChildren<Transform>(true);
        List<Transform> prepareList = new List<Transform>();
        for (int i = 0; i < childList.Length; i++)
        {
            if (childList[i] != _parent && childList[i].name.Contains(_name))
            {
                prepareList.Add(getParent ? childList[i].parent : childList[i]);
            }
        }
        return prepareList.ToArray();
    }

}

/// <summary>
/// Serializable record for one task. Its lists start empty rather than null, so the Set methods can
/// call Add without checks; progressToFinish defaults to 1.
/// </summary>
[System.Serializable]
public class SMission
{
    public string description;
    public string key;

    public int progressToFinish = 1;

    [Header("AT START")]
    public List<GameObject> objectsToActivate = new List<GameObject>();
    public List<GameObject> objectsToDeactivateStart = new List<GameObject>();

    [Header("AT FINISH")]
    public List<GameObject> objectsToActivateFinish = new List<GameObject>();
    public List<GameObject> objectsToDeactivate = new List<GameObject>();
}
