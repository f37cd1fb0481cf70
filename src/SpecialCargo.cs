/*
 * Turns the cargos array into a list of names for an Inspector popup and shows only the cargo at
 * the chosen index. OnEnable rebuilds the list, putting a placeholder name in empty slots, and
 * SetCargo activates the cargo at enumCargo.index and deactivates the rest.
 */
using UnityEngine;

[System.Serializable]
public class EnumList
{
    public int index;
    public string[] values;

    public EnumList(string[] _values)
    {
        index = 0;
        values = _values;
    }
}

[System.Serializable]
[ExecuteInEditMode]
public class SpecialCargo : MonoBehaviour
{
    public GameObject[] cargos;

    [PopUp()]
    [SerializeField]
    public EnumList enumCargo = new EnumList(new string[] { "=EMPTY=" });

    /// <summary>
    /// Runs in edit mode too. A non-empty array replaces the EnumList, which resets the chosen
    /// index to 0.
    /// </summary>
    void OnEnable()
    {
        if (cargos.Length > 0)
        {
            string[] _temp = new string[cargos.Length];
            for (int i = 0; i < cargos.Length; i++)
            {
                if (cargos[i] != null)
                {
                    _temp[i] = cargos[i].name;
                }
                else
                {
                    _temp[i] = "=EMPTY=";
                }
            }
            enumCargo = new EnumList(_temp);
        }
    }

    public void SetCargo()
    {
        for (int i = 0; i < cargos.Length; i++)
        {
            if (cargos[i])
            {
                // An index outside the array deactivates every non-null cargo.
                cargos[i].SetActive(i == enumCargo.index);
            }
        }
    }
}
