using System;
using System.Collections.Generic;

namespace UIBinding
{
    /// <summary>
    /// A plain model: its properties, collections and nested contexts are found by their public
    /// names (see BindingCore.FindMember).
    /// </summary>
    public class Context : IContext
    {
        private Dictionary<string, Property> _runtimeProperties;

        public void SetPropertyValue(string propertyName, object value)
        {
            BindingCore.SetPropertyValue(this, propertyName, value);
        }

        public object FindProperty(string propertyName)
        {
            return BindingCore.FindMember(this, propertyName, _runtimeProperties);
        }

        public void AddPropetyRuntime(string propertyName, Type type)
        {
            BindingCore.AddProperty(ref _runtimeProperties, propertyName, type);
        }
    }
}
