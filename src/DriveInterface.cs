/*
 * Serializable array of game objects that Unity can save inside components.
 */
using System;
using UnityEngine;

[Serializable]
public class DriveInterface {

	public GameObject[] driveParts;	
}
