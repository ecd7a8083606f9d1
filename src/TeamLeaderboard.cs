/// <summary>
/// One team's leaderboard row: id, name, avatar, counts, medal total and rank.
/// </summary>
public class TeamLeaderboard
{
    public int id;
    public string teamName;
    public string teamAvatar;
    public int teamCount;
    public int teamMemberCount;
    public int teamMedal;
    public int rank;
}
