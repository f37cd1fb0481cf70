/*
 * Declares empty Start and Update methods, so it adds no behaviour at runtime.
 */
using UnityEngine;
using SceneManagement = UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
