using System;

namespace UIBinding
{
    /// <summary>
    /// Publishes the marked member to bindings under Name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class BindAttribute : Attribute
    {
        public BindAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
