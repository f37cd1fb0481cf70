/*
 * Serializable data pairing a camera-change flag with an array of GameObjects.
 */
using UnityEngine;

[System.Serializable]
public class NonDriveInterface
{
    public bool changeCamera;
    public GameObject[] nonDriveParts;
}
