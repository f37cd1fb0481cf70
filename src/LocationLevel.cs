/*
 * Pairs a menu location button with the level MenuManager requires before unlocking it.
 */
using UnityEngine;

[System.Serializable]
public class LocationLevel
{
    public GameObject locationButton;
    public int enableOnLevel;
}
