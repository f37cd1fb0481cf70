/*
 * Holds an Inspector-set array of cargo type names, with no logic.
 */
using UnityEngine;

public class TrailerMaster : MonoBehaviour
{
    public string[] cargoTypes;
}
