/*
 * Declares an empty MonoBehaviour marked to run in edit mode; it has no members, so attaching it
 * adds no behavior.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PreviewCulling : MonoBehaviour
{
}
