/// <summary>
/// Ranks 1 to 4; a higher value is a higher rank, and the numbers go to the server.
/// </summary>
public enum TeamTitleEnum
{
    TITLE_TEAMMATE = 1,
    TITLE_OFFICER = 2,
    TITLE_DEPUTYCOMMANDER = 3,
    TITLE_COMMANDER = 4
}
