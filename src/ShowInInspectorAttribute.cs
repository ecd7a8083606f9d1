using System;

/// <summary>
/// Marks a member that is not serialized to be shown in the inspector.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
public class ShowInInspectorAttribute : Attribute
{
    public readonly string Label;
    public readonly bool Editable;

    public ShowInInspectorAttribute(string label = "", bool editable = false)
    {
        Label = label;
        Editable = editable;
    }
}
