/// <summary>
/// Extension methods that map a GameMode to team sizes. GetSingleCampNumber gives players per side:
/// Melee gives 0, Rob_3v3 matches TeamBattle_3V3 at 3, and an unlisted mode gives -1.
/// GetPlayerNumber gives the total player count, where Melee, TeamBattle_5V5 and any unlisted mode
/// all give 10, so a caller can't tell an unlisted mode from a ten-player one by this value.
/// </summary>
internal static class GameModeExtend
{
    public static int GetSingleCampNumber(this GameMode gameMode)
    {
        switch (gameMode)
        {
            case GameMode.Melee:
                return 0;
            case GameMode.TeamBattle_1V1:
                return 1;
            case GameMode.TeamBattle_2V2:
                return 2;
            case GameMode.TeamBattle_3V3:
                return 3;
            case GameMode.TeamBattle_5V5:
                return 5;
            case GameMode.Rob_3v3:
                return 3;
            default:
                return -1;
        }
    }

    public static int GetPlayerNumber(this GameMode gameMode)
    {
        switch (gameMode)
        {
            case GameMode.Melee:
                return 10;
            case GameMode.TeamBattle_1V1:
                return 2;
            case GameMode.TeamBattle_2V2:
                return 4;
            case GameMode.TeamBattle_3V3:
                return 6;
            case GameMode.TeamBattle_5V5:
                return 10;
            case GameMode.Rob_3v3:
                return 6;
            default:
                return 10;
        }
    }
}
