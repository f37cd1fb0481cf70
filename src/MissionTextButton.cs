/*
 * Empty component: enabling it runs an OnEnable with no statements.
 */
using UnityEngine;

public class MissionTextButton : MonoBehaviour
{
    void OnEnable()
    {

    }
}
