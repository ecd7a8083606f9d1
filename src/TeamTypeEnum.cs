/// <summary>
/// Values run from 0 without gaps: the team editor steps through them by index.
/// </summary>
public enum TeamTypeEnum
{
    Free = 0
}
