/// <summary>
/// Three levels ordered Low, Middle, High, with values 0, 1 and 2.
/// </summary>
public enum Grade
{
    Low,
    Middle,
    High
}
