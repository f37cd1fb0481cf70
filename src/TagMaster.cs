/*
 * Retags every listed object, then every transform in this hierarchy that still carries the first
 * listed object's old tag. list[0] must exist, because its tag is read before anything changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class TagMaster : MonoBehaviour
{
    public List<GameObject> list;

    public void SetTag(string _tag)
    {
        string nameTag = list[0].tag;

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                list[i].tag = _tag;
            }
        }

        Transform[] transformTag = this.gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < transformTag.Length; i++)
        {
            if (transformTag[i].tag == nameTag)
            {
                transformTag[i].tag = _tag;
            }
        }
    }
}
