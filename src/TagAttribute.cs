using System;

/// <summary>
/// Marks a string field that holds a tag name, shown as a tag picker in the inspector.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class TagAttribute : Attribute
{
}
