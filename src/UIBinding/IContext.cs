using System;

namespace UIBinding
{
    /// <summary>
    /// This is the interface for the Model.
    /// Each model should implement this interface 
    /// to be able to be bound.
    /// </summary>
    public interface IContext
    {
        /// <summary>
        /// Set value to named property
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        /// <param name="value">Property value</param>
        void SetPropertyValue(string propertyName, object value);

        /// <summary>
        /// Get value of a named property
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        /// <returns>Property value</returns>
        object FindProperty(string propertyName);
        /// <summary>
        /// Add property to context after it initialized
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="type"></param>
        void AddPropetyRuntime(string propertyName, Type type);
    }
}
