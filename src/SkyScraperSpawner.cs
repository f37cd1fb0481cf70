/*
 * Builds a tower by cloning the Floors templates in rotation, stacking each clone along
 * floorOffsetVector from the last template, and then places the roof. Clones are recognised only
 * by "(Clone)" in their names: Spawn adds it, and Clear destroys every descendant whose name
 * contains it.
 */
using UnityEngine;

public class SkyScraperSpawner : MonoBehaviour
{
    private Transform parent;
    [SerializeField] public GameObject[] Floors;

    public GameObject Roof;
    public Vector3 floorOffsetVector = new Vector3(0, 0, 1f);
    public float floorOffset = 0.9f;
    public float roofOffset;

    public int countFloor;
    public int currentFloor;
    private Transform lastFloor;

    public void Spawn()
    {
        Spawn(countFloor);
    }

    /// <summary>
    /// Creates floors numbered currentFloor + 1 through _count; nothing is created when
    /// currentFloor is at least _count or there are no templates.
    /// </summary>
    public void Spawn(int _count)
    {
        if (parent == null)
        {
            parent = transform;
        }

        if (Floors.Length > 0)
        {
            Vector3 _localPos = Floors[Floors.Length - 1].transform.localPosition;
            _localPos += floorOffsetVector * floorOffset;
            GameObject _temp;
            int index = 0;

            if (Floors.Length > 1)
            {
                // The first clone is already offset by the old floorOffset; later clones use this
                // z gap. Example: templates at z 0 and 1.2 with floorOffset 0.9 put clones at 2.1,
                // 3.3 and 4.5.
                floorOffset = Floors[1].transform.localPosition.z - Floors[0].transform.localPosition.z;
            }

            for (int i = currentFloor; i < _count; i++)
            {
                _temp = Instantiate(Floors[index], Vector3.zero, Floors[index].transform.rotation);
                _temp.transform.parent = parent;
                _temp.transform.localScale = Floors[index].transform.localScale;
                _temp.transform.localPosition = _localPos;
                _temp.name = string.Format("{0} {1} (Clone)", Floors[index].name, i + 1);
                lastFloor = _temp.transform;


                // Cycles through the templates: three templates give the order 0, 1, 2, 0 and so
                // on.
                if (index < Floors.Length - 1)
                {
                    index++;
                }
                else
                {
                    index = 0;
                }

                _localPos = _temp.transform.localPosition;
                _localPos += floorOffsetVector * floorOffset;
            }
        }
    }

    public void SetRoof()
    {
        if (lastFloor == null)
        {
            // Without a spawned floor, the last template serves as the top.
            lastFloor = Floors[Floors.Length - 1].transform;
        }

        if (lastFloor != null)
        {
            // Moves the roof back along floorOffsetVector by half of floorOffset plus roofOffset.
            // Example: 1 and 0.5 move it 0.75 back.
            Roof.transform.localPosition = lastFloor.transform.localPosition - floorOffsetVector * (floorOffset + roofOffset) / 2;
        }
        else
        {
            Debug.LogError("lastFloor пуст!");
        }
    }

    public void Clear()
    {
        if (parent == null)
        {
            parent = transform;
        }

        // Collects active descendants first, then destroys matches. Outside Play mode it uses
        // DestroyImmediate, because Destroy is for Play mode only.
        Transform[] _objects = parent.GetComponentsInChildren<Transform>();
        for (int i = 0; i < _objects.Length; i++)
        {
            if (_objects[i] != null && _objects[i] != parent && _objects[i].gameObject.name.Contains("(Clone)"))
            {
                if (Application.isPlaying)
                {
                    Destroy(_objects[i].gameObject);
                }
                else
                {
                    DestroyImmediate(_objects[i].gameObject); 
                }
            }
        }
    }
}
