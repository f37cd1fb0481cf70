/*
 * OpenLink passes the inspector-set link string to Application.OpenURL unchanged.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour {

    public string link;

    public void OpenLink()
    {
        Application.OpenURL(link);
    }
}
