namespace UIBinding
{
    /// <summary>
    /// Shows a value as a number (see SingleBinding.GetTextValue).
    /// </summary>
    public abstract class NumericBinding : SingleBinding
    {
        protected override void ApplyValue(object value)
        {
            ApplyNewValue(ToDouble(value));
        }

        protected abstract void ApplyNewValue(double val);
    }
}
