/*
 * A MonoBehaviour that declares no members, so it adds no behaviour.
 */
using UnityEngine;

public class MenuData : MonoBehaviour
{

}
