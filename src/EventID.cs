/// <summary>
/// Messenger event names.
/// </summary>
public static class EventID
{
    public const string UserProfileUpdate = "UserProfileUpdate";
}
