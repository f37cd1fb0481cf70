/*
 * Two Inspector property attributes: one holds a list of popup choices, the other names a property
 * and carries a dirty flag.
 */
using UnityEngine;

public class PopUpAttribute : PropertyAttribute
{
    public string[] items;
    public PopUpAttribute(params string[] args)
    {
        items = args;
    }
}

public class SetPropertyAttribute : PropertyAttribute
{
    public string Name { get; private set; }
    public SetPropertyAttribute(string name) { Name = name; }
    public bool IsDirty { get; set; }
}
