using System;

namespace UIBinding
{
    /// <summary>
    /// Keeps the marked member out of generated binding code.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class DoNotGenAttribute : Attribute
    {
    }
}
