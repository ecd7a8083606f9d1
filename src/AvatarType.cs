/// <summary>
/// Avatar categories; Free is the zero default.
/// </summary>
public enum AvatarType
{
    Free,
    Charge,
    Vip,
    Flag,
    Timed,
    Common
}
