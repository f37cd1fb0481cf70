/*
 * Contract for managers that expose one parameterless Initialize step.
 */
using UnityEngine;

internal interface IManager
{
    void Initialize();
}
