using System;
using System.Globalization;

namespace UIBinding
{
    /// <summary>
    /// Binds one Property, found by Path. Model changes reach OnChange unless Direction is
    /// ViewToModelOnly; bindings that can read their view write it back through SetModelValue.
    /// </summary>
    public abstract class SingleBinding : BaseBinding
    {
        public string Path;
        public BindingDirection Direction;
        public BindingInitialValue InitialValue;

        protected Property _property;

        /// <summary>
        /// True while this binding writes its own view value into the model, so the change it
        /// causes is not applied back to the view.
        /// </summary>
        protected bool IgnoreChanges;

        protected override void Bind()
        {
            _property = ModelView != null ? ModelView.FindProperty(Path) as Property : null;
            if (_property != null)
            {
                _property.OnChange += OnChange;
            }
        }

        protected override void Unbind()
        {
            if (_property != null)
            {
                _property.OnChange -= OnChange;
                _property = null;
            }
        }

        protected override void ApplyInitialValue()
        {
            if (_property == null)
            {
                return;
            }
            object viewValue;
            if (InitialValue == BindingInitialValue.TakeFromView && Direction != BindingDirection.ModelToViewOnly && TryGetViewValue(out viewValue))
            {
                SetModelValue(viewValue);
            }
            else
            {
                OnChange();
            }
        }

        public virtual void OnChange()
        {
            if (IgnoreChanges || _property == null || Direction == BindingDirection.ViewToModelOnly)
            {
                return;
            }
            ApplyValue(_property.GetObject());
        }

        protected virtual void ApplyValue(object value)
        {
        }

        /// <summary>
        /// Bindings that can read their view give its value here.
        /// </summary>
        protected virtual bool TryGetViewValue(out object value)
        {
            value = null;
            return false;
        }

        protected void SetModelValue(object value)
        {
            if (_property == null || Direction == BindingDirection.ModelToViewOnly)
            {
                return;
            }
            IgnoreChanges = true;
            try
            {
                _property.SetObject(value);
            }
            finally
            {
                IgnoreChanges = false;
            }
        }

        /// <summary>
        /// The property's value as a number: 0 for no property or no value, text is parsed.
        /// </summary>
        protected double GetTextValue(Property property)
        {
            return property == null ? 0 : ToDouble(property.GetObject());
        }

        protected static double ToDouble(object value)
        {
            var text = value as string;
            if (text != null)
            {
                double parsed;
                return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : 0;
            }
            var convertible = value as IConvertible;
            return convertible == null ? 0 : convertible.ToDouble(CultureInfo.InvariantCulture);
        }
    }
}
