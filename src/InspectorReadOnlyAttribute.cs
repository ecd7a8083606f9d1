using System;

/// <summary>
/// Marks a field to be shown read-only in the inspector.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class InspectorReadOnlyAttribute : Attribute
{
    public readonly InspectorDiplayMode Mode;

    public InspectorReadOnlyAttribute(InspectorDiplayMode mode = InspectorDiplayMode.Normal)
    {
        Mode = mode;
    }
}
