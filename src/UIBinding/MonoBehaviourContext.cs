using System;
using System.Collections.Generic;
using UnityEngine;

namespace UIBinding
{
    /// <summary>
    /// A model that lives on a GameObject (pages, chat and mail items); members are found as for
    /// Context.
    /// </summary>
    public class MonoBehaviourContext : MonoBehaviour, IContext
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
