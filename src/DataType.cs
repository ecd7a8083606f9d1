/// <summary>
/// Kinds of in-app products, parsed from config and purchase records by name.
/// </summary>
public enum DataType
{
    ZS,
    YK,
    ZDBJLB,
    TKLB,
    JRTKLB,
    XSLB,
    JJCLB,
    JRLB
}
