/// <summary>
/// Kinds of daily gift; GenResource is the zero default.
/// </summary>
public enum DailyGiftType
{
    GenResource,
    Blueprint,
    Chest,
    Gift
}
