using System;

namespace UIBinding
{
    /// <summary>
    /// Names the class that publishes the marked member.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class UIBindingClassAttribute : Attribute
    {
        public string Name { get; set; }

        public Type ClassType { get; set; }
    }
}
