/*
 * Tests whether every bit of flag is also set in self, comparing both as ulong; differing enum
 * types throw ArgumentException.
 */
using System;

public static class EnumExtensions
{
    public static bool HasFlag(this Enum self, Enum flag)
    {
        if (self.GetType() != flag.GetType()) { throw new ArgumentException("HasFlag : Flag is not of the type of Enum"); }
        var self_val = Convert.ToUInt64(self);
        var flag_val = Convert.ToUInt64(flag);
        return (self_val & flag_val) == flag_val;
    }
}
