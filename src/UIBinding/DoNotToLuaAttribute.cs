using System;

namespace UIBinding
{
    /// <summary>
    /// Keeps the marked member out of the code generated for Lua.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class DoNotToLuaAttribute : Attribute
    {
    }
}
