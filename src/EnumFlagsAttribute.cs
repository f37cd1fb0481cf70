/*
 * Holds data for a property drawer: an optional label in enumName and a layout option in typeEnum.
 * Each constructor sets only what it receives, leaving the rest null or none.
 */
using UnityEngine;

public class EnumFlagsAttribute : PropertyAttribute
{
    public string enumName;
    public EnumFlagType typeEnum;

    public enum EnumFlagType
    {
        none,
        horizontal,
        vertical,
        flags
    }

    public EnumFlagsAttribute() { }

    public EnumFlagsAttribute(string name)
    {
        enumName = name;
    }

    public EnumFlagsAttribute(EnumFlagType _type)
    {
        typeEnum = _type;
    }

    public EnumFlagsAttribute(string name, EnumFlagType _type)
    {
        enumName = name;
        typeEnum = _type;
    }
}
