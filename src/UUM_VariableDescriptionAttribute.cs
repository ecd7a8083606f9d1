using System;

/// <summary>
/// Marks a member with a description of what it holds.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class UUM_VariableDescriptionAttribute : Attribute
{
    public readonly string Description;

    public UUM_VariableDescriptionAttribute(string description)
    {
        Description = description;
    }
}
