/*
 * Keeps a Vector3 view value and its model in step both ways. Bind starts polling only when a
 * property was found, ApplyNewValue stores each model value as the last seen one, and Update
 * compares the view with it every frame and writes only differences back. Storing applied values
 * stops a model change from being echoed back as a view change.
 */
using UnityEngine;

namespace UIBinding
{
    /// <summary>
    /// A Vector3 binding that also reads its view every frame and, unless Direction is
    /// ModelToViewOnly, writes a changed view value back to the model.
    /// </summary>
    public abstract class PollingVector3Binding : Vector3Binding
    {
        private bool _polling;
        private Vector3 _lastValue;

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

        protected sealed override void ApplyNewValue(Vector3 newValue)
        {
            _lastValue = newValue;
            ApplyNewPollingValue(newValue);
        }

        protected override bool TryGetViewValue(out object value)
        {
            // Recording the value read here stops the initial TakeFromView write from being seen
            // as a change on the next Update.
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
            // Unity's Vector3 inequality compares approximately, so tiny drift in the view is not
            // written to the model.
            if (val != _lastValue)
            {
                _lastValue = val;
                SetModelValue(val);
            }
        }

        protected abstract Vector3 GetValue();

        protected abstract void ApplyNewPollingValue(Vector3 newValue);
    }
}
