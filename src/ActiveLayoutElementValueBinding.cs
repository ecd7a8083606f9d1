/*
 * Copies one of two sets of sizing values onto a LayoutElement on the same object, chosen by a
 * bound boolean. All six fields are written on every change.
 */
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

public class ActiveLayoutElementValueBinding : BooleanBinding
{

    [System.Serializable]
    public class LayoutElementValue
    {
        /// <summary>
        /// Negative values are how LayoutElement marks a setting as unused, so fields left at -1 do
        /// not constrain layout.
        /// </summary>
        public float MinWidth = -1;
        public float MinHeight = -1;
        public float PreferredWidth = -1;
        public float PreferredHeight = -1;
        public float FlexibleWidth = -1;
        public float FlexibleHeight = -1;
    }

    public LayoutElementValue ActiveValue;
    public LayoutElementValue DeactiveValue;
    [InspectorReadOnly]
    public LayoutElement LayoutElement;

    /// <summary>
    /// Runs when the component is added or reset in the editor, filling the reference without
    /// waiting for an inspector edit.
    /// </summary>
    void Reset()
    {
        OnValidate();
    }

    void OnValidate()
    {
        // Only looked up when empty, so a reference assigned by hand is kept.
        if(LayoutElement == null)
        {
            LayoutElement = GetComponent<LayoutElement>();
        }
    }

    protected override void ApplyNewValue(bool newValue)
    {
        // Without a LayoutElement the value change is ignored.
        if(LayoutElement != null)
        {
            LayoutElement.minHeight = newValue ? ActiveValue.MinHeight : DeactiveValue.MinHeight;
            LayoutElement.minWidth = newValue ? ActiveValue.MinWidth : DeactiveValue.MinWidth;
            LayoutElement.preferredWidth = newValue ? ActiveValue.PreferredWidth : DeactiveValue.PreferredWidth;
            LayoutElement.preferredHeight = newValue ? ActiveValue.PreferredHeight : DeactiveValue.PreferredHeight;
            LayoutElement.flexibleWidth = newValue ? ActiveValue.FlexibleWidth : DeactiveValue.FlexibleWidth;
            LayoutElement.flexibleHeight = newValue ? ActiveValue.FlexibleHeight : DeactiveValue.FlexibleHeight;
        }
    }
}
