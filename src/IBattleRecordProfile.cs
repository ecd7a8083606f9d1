/// <summary>
/// Battle record loaded from a content string: medal maximum, donations, AC_ counters, tutorial and
/// rename flags, and training camp stage and finish time. Only the two tutorial flags have setters.
/// </summary>
public interface IBattleRecordProfile
{
    void LoadProfile(string content);

    int MaxMedal { get; }

    int DonateBps { get; }

    int AC_TotalDamage { get; }

    int AC_WinCnt { get; }

    int AC_ChestCnt { get; }

    int AC_JoinTeam { get; }

    int AC_KiLT { get; }

    int AC_KiMT { get; }

    int AC_KiHT { get; }

    int AC_KiTD { get; }

    bool IsFinishBattleTutorial { get; set; }

    bool IsFinishGarageTutorial { get; set; }

    bool TTR_Rename { get; }

    int TrainingCampStage { get; }

    double TrainingCampFinishTime { get; }
}
