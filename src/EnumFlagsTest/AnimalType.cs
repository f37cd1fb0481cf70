/*
 * Each animal takes its own bit, so values combine with bitwise OR.
 */
using UnityEngine;

namespace EnumFlagsTest
{
    [System.FlagsAttribute]
    public enum AnimalType
    {
        None = 0,
        Cat = 1 << 0,
        Cow = 1 << 1,
        Dog = 1 << 2,
        Fish = 1 << 3,
        Racoon = 1 << 4,
    }
}
