using System;

namespace UIBinding
{
    /// <summary>
    /// Publishes the marked member to bindings under Name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class BindingAttribute : Attribute
    {
        public BindingAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
