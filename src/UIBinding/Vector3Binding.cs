using UnityEngine;

namespace UIBinding
{
    /// <summary>
    /// Shows a Vector3 value; anything else shows as Vector3.zero.
    /// </summary>
    public abstract class Vector3Binding : SingleBinding
    {
        protected override void ApplyValue(object value)
        {
            ApplyNewValue(value is Vector3 ? (Vector3)value : Vector3.zero);
        }

        protected abstract void ApplyNewValue(Vector3 newValue);
    }
}
