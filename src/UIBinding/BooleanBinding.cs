namespace UIBinding
{
    /// <summary>
    /// Shows a value as true or false: a bool as it is, text when not empty, a number when not
    /// zero, any other object when present.
    /// </summary>
    public abstract class BooleanBinding : SingleBinding
    {
        protected override void ApplyValue(object value)
        {
            ApplyNewValue(ToBool(value));
        }

        protected abstract void ApplyNewValue(bool newValue);

        private static bool ToBool(object value)
        {
            if (value is bool)
            {
                return (bool)value;
            }
            if (value is string)
            {
                return !string.IsNullOrEmpty((string)value);
            }
            if (value is System.IConvertible)
            {
                return ToDouble(value) != 0;
            }
            return value != null;
        }
    }
}
