/*
 * Turns on platform objects one at a time, in array order, each time an ACTION_DONE message
 * arrives with this component's key. The int value in the message is ignored.
 */
using UnityEngine;

public class ActivatePlatformObjects : MonoBehaviour
{
    [SerializeField] private GameObject[] objects;
    [SerializeField] private string keyObjects;

    private int currentObject;

    private void Start()
    {
        currentObject = 0;
        Messenger<string, int>.AddListener("ACTION_DONE", Enable);
    }

    private void OnDestroy()
    {
        Messenger<string, int>.RemoveListener("ACTION_DONE", Enable);
    }

    public void Enable(string key, int value)
    {
        // Once every object is on, the index equals the length, so later messages only log and
        // return. An empty array ends up here on the first message.
        if (currentObject == objects.Length)
        {
            Debug.Log("No objects in platform");
            return;
        }

        if (keyObjects == key)
        {
            objects[currentObject].SetActive(true);
            currentObject++;
        }
    }
}
