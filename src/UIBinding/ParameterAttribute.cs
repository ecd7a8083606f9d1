using System;

namespace UIBinding
{
    /// <summary>
    /// Describes one entry of the object[] an action method takes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ParameterAttribute : Attribute
    {
        public string Name { get; set; }

        public Type Type { get; set; }
    }
}
