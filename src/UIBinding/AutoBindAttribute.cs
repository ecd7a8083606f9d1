using System;

namespace UIBinding
{
    /// <summary>
    /// Ties the marked member to the node at Path below the item's view: a Custom binding of the
    /// kind named by Parameter, or a Collection whose Parameter is its capacity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class AutoBindAttribute : Attribute
    {
        public enum PropertyTypes
        {
            Custom,
            Collection
        }

        public AutoBindAttribute(string path, PropertyTypes propertyType, object parameter)
        {
            Path = path;
            PropertyType = propertyType;
            Parameter = parameter;
        }

        public string Path { get; private set; }

        public PropertyTypes PropertyType { get; private set; }

        public object Parameter { get; private set; }
    }
}
