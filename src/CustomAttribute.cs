/// <summary>
/// Serializable structs, each wrapping one float coordinate (y or x) tagged Limit(0f).
/// </summary>
[System.Serializable]
public struct HorizontalLine
{
    [Limit(0f)]
    public float y;
}

[System.Serializable]
public struct VerticalLine
{
    [Limit(0f)]
    public float x;
}
