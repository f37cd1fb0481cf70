/*
 * Broadcasts LEVEL_BUTTON_CLICKED, with no arguments, whenever Click is called.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
    public void Click()
    {
        Messenger.Broadcast("LEVEL_BUTTON_CLICKED");
    }
}
