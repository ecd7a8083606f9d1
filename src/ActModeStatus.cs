/// <summary>
/// Activity mode states declared from None to Hide; None is the zero default.
/// </summary>
public enum ActModeStatus
{
    None,
    AdvanceNotice,
    WaitParticipate,
    Participating,
    DeferCalc,
    GotDeferReward,
    GotCompleteReward,
    Hide
}
