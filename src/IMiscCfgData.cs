/// <summary>
/// Read-only game-wide tuning numbers loaded from config. They cover stamina, renaming and alias
/// length, level-up and share rewards, revive and invincibility, feature unlock limits, league
/// medal resets at three points, daily reward caps, team creation, upgrade costs, member count and
/// text limits, chat and online check intervals, team battle timing, and donation durations and
/// new-team limits.
/// </summary>
public interface IMiscCfgData : ICfgData
{
    int MaxStaminaPoint { get; }

    float StaminaA1 { get; }

    int RenameCost { get; }

    int MaxAliasLength { get; }

    int LevelUpReward { get; }

    int ShareRewardDiamond { get; }

    bool FreeDiamondVisible { get; }

    int AccountReplaceLevel { get; }

    float Invincibility { get; }

    int ReviveInterval { get; }

    float BCAdvDiamondArg { get; }

    float VipChestSpdUp { get; }

    float RecoveryReputationValue { get; }

    int JRLBDiamond { get; }

    int JRLBGold { get; }

    int UnlockStoreLimit { get; }

    int UnlockEventsLimit { get; }

    int UnlockSocialLimit { get; }

    int LeagueResetMedel_13 { get; }

    int LeagueResetMedel_16 { get; }

    int LeagueResetMedel_19 { get; }

    int MaxRwdTimesEveryDay { get; }

    int CreateTeamCost { get; }

    int UpgradeTeamScale20Cost { get; }

    int UpgradeTeamScale30Cost { get; }

    int MaxTeamMemberCount { get; }

    int MaxTeamNameLength { get; }

    int MaxTeamDescLength { get; }

    int MaxChatMsgLength { get; }

    float SendMsgInterval { get; }

    float CheckOnlineInterval { get; }

    float TeamBattleChangeInterval { get; }

    int TeamBattleExpireTime { get; }

    int DonationDuration { get; }

    int DonationRequestDuration { get; }

    int NewTeamDonationLimit { get; }

    int NewTeamRequestLimit { get; }
}
