using System;

namespace UIBinding
{
    /// <summary>
    /// Shows a value as text, changed by Modifier; Custom passes it through I18NModifier, which
    /// the game sets to its localisation lookup.
    /// </summary>
    public abstract class TextBinding : SingleBinding
    {
        public static Func<string, string> I18NModifier;

        public Modifier Modifier;

        protected override void ApplyValue(object value)
        {
            var text = value == null ? string.Empty : value.ToString();
            switch (Modifier)
            {
                case Modifier.ToUppercase:
                    text = text.ToUpper();
                    break;
                case Modifier.ToLowercase:
                    text = text.ToLower();
                    break;
                case Modifier.Custom:
                    if (I18NModifier != null)
                    {
                        text = I18NModifier(text);
                    }
                    break;
            }
            ApplyNewValue(text);
        }

        protected abstract void ApplyNewValue(string newValue);
    }
}
