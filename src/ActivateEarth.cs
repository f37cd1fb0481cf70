/*
 * Holds an activation key and an array of objects, both assigned in the Inspector.
 */
using UnityEngine;

public class ActivateEarth : MonoBehaviour
{
    [SerializeField] private string keyOfActivation;
    [SerializeField] private GameObject[] objectsToactivate;
}
