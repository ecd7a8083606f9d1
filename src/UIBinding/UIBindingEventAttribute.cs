using System;

namespace UIBinding
{
    /// <summary>
    /// Marks a method that bindings may call as an action.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class UIBindingEventAttribute : Attribute
    {
    }
}
