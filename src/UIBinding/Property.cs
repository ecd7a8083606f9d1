using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace UIBinding
{
    /// <summary>
    /// Untyped side of a bindable value: bindings subscribe to OnChange and read or write the value
    /// as an object.
    /// </summary>
    public abstract class Property
    {
        /// <summary>
        /// Raised after the value has changed; setting an equal value raises nothing.
        /// </summary>
        public event NotifyPropertyChanged OnChange;

        public abstract object GetObject();

        /// <summary>
        /// Converts the value to the property's type where it differs, e.g. a double for an int
        /// property.
        /// </summary>
        public abstract void SetObject(object value);

        protected void NotifyChange()
        {
            if (OnChange != null)
            {
                OnChange();
            }
        }
    }

    /// <summary>
    /// A value of type T published by a context; its bindings are told of every change.
    /// </summary>
    [Serializable]
    public class Property<T> : Property
    {
        [SerializeField]
        private T _value;

        public Property()
        {
        }

        public Property(T value)
        {
            _value = value;
        }

        public T GetValue()
        {
            return _value;
        }

        public void SetValue(T value)
        {
            if (EqualityComparer<T>.Default.Equals(_value, value))
            {
                return;
            }
            _value = value;
            NotifyChange();
        }

        public override object GetObject()
        {
            return _value;
        }

        public override void SetObject(object value)
        {
            if (value == null)
            {
                SetValue(default(T));
            }
            else if (value is T)
            {
                SetValue((T)value);
            }
            else
            {
                SetValue((T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture));
            }
        }
    }
}
