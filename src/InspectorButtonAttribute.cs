using System;

/// <summary>
/// Marks a method to be shown as a button in the inspector.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class InspectorButtonAttribute : Attribute
{
    public readonly InspectorDiplayMode Mode;
    public readonly string Label;

    public InspectorButtonAttribute(InspectorDiplayMode mode = InspectorDiplayMode.Normal, string label = "")
    {
        Mode = mode;
        Label = label;
    }

    public InspectorButtonAttribute(string label)
        : this(InspectorDiplayMode.Normal, label)
    {
    }
}
