/// <summary>
/// Tank availability limits where unlock is 1, push follows at 2, and ai is set apart at 100.
/// </summary>
public enum TankAvailableLimit
{
    unlock = 1, push, ai = 100
}
