/// <summary>
/// Team status values; TEAM_AVAILABLE is the only member, with value 0.
/// </summary>
public enum TeamStatusEnum
{
    TEAM_AVAILABLE
}
