using System;

/// <summary>
/// Marks an enum field with the label the inspector shows for it.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class EnumLabelAttribute : Attribute
{
    public readonly string Label;

    public EnumLabelAttribute(string label)
    {
        Label = label;
    }
}
