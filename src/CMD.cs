/// <summary>
/// Commands sent by name in a team conversation's command message.
/// </summary>
public enum CMD
{
    DELETE_BATTLEMSG
}
