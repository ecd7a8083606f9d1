namespace UIBinding
{
    /// <summary>
    /// A numeric binding that also reads its view every frame and, unless Direction is
    /// ModelToViewOnly, writes a changed view value back to the model.
    /// </summary>
    public abstract class PollingNumericBinding : NumericBinding
    {
        private bool _polling;
        private double _lastValue;

        protected override void Bind()
        {
            base.Bind();
            _polling = _property != null;
        }

        protected override void Unbind()
        {
            _polling = false;
            base.Unbind();
        }

        protected sealed override void ApplyNewValue(double val)
        {
            _lastValue = val;
            ApplyNewPollingValue(val);
        }

        protected override bool TryGetViewValue(out object value)
        {
            _lastValue = GetValue();
            value = _lastValue;
            return true;
        }

        private void Update()
        {
            if (!_polling || Direction == BindingDirection.ModelToViewOnly)
            {
                return;
            }
            var val = GetValue();
            if (val != _lastValue)
            {
                _lastValue = val;
                SetModelValue(val);
            }
        }

        protected abstract double GetValue();

        protected abstract void ApplyNewPollingValue(double val);
    }
}
