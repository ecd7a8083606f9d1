/*
 * Receives each user-table field under its own property and routes it onward: a few values are
 * stored here, Exp also works out Level and ExpProgress, and most setters only forward their
 * argument, usually raw JSON text, to a ProfileMgr profile, UserAliasRecordMgr or ProfileUtils.
 * Forward-only properties have no getter, so their data must be read from the profile they feed.
 * Each setter runs when its key is applied, and one reply can refresh any subset of them.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The local player as the server's user table holds it. Each property is named after a field of
/// a server reply: RPCModelServer.UpdateProfile sets the property a reply key names. The plain
/// fields are kept here; the write-only ones hand their JSON text on to the profile of that name
/// in ProfileMgr.
/// </summary>
public class UserProfile : Singleton<UserProfile>, IPrimeProfile
{
    /// <summary>
    /// Only written by the Exp setter, which keeps Level and ExpProgress in step with it.
    /// </summary>
    private int _exp;

    #region IPrimeProfile

    public int id { get; set; }

    public string UserAlias { get; set; }

    public string UserAvatar { get; set; }

    public string PlayerTag { get; set; }

    public int Linked { get; set; }

    /// <summary>
    /// Level and ExpProgress stay 0 until Exp is first set.
    /// </summary>
    public int Level { get; private set; }

    public float ExpProgress { get; private set; }

    /// <summary>
    /// Level and progress follow from exp. GameFuncMgr hears of the new level while Level still
    /// holds the old one.
    /// </summary>
    public int Exp
    {
        get { return _exp; }
        set
        {
            // The exp table is fetched on every set, so it must be available whenever an exp value
            // arrives.
            var expCfgData = CfgDataCollection.GetExpCfgData(true);
            int level = expCfgData.GetLevel(value);
            // Called on every set, even when the level is unchanged.
            GameFuncMgr.LevelUp(level);
            _exp = value;
            Level = level;
            // At MaxLevel the bar is pinned at 1 rather than computed; below it CalcLevelProgress
            // gives the fraction for the new exp.
            ExpProgress = level == expCfgData.MaxLevel ? 1f : expCfgData.CalcLevelProgress(value);
        }
    }

    #endregion IPrimeProfile

    #region Account

    /// <summary>
    /// Seconds added to server Unix times to give the player's local time.
    /// </summary>
    public int Zoom { get; set; }

    /// <summary>
    /// 1 while the build is under store review: the store opens whatever the level.
    /// </summary>
    public int Review { get; set; }

    public string SocialUserId { get; set; }

    /// <summary>
    /// Holds whatever DateTime the caller sets; no shift by Zoom happens here.
    /// </summary>
    public DateTime CreateDate { get; set; }

    public string MailConvId { get; set; }

    public string AVAppId { get; set; }

    public string AVAppKey { get; set; }

    public int TeamId { get; set; }

    /// <summary>
    /// Any TeamId of 0 or below counts as no team.
    /// </summary>
    public bool InTeam
    {
        get { return TeamId > 0; }
    }

    /// <summary>
    /// Write-only: the text goes to UserAliasRecordMgr and nothing is kept here.
    /// </summary>
    public string AliasRecord
    {
        set { Singleton<UserAliasRecordMgr>.Inst.LoadRecord(value); }
    }

    #endregion Account

    #region Wallet

    /// <summary>
    /// The wallet setters are write-only; the amounts live in ProfileMgr.PlayerWallet and must be
    /// read there.
    /// </summary>
    public int Gold
    {
        set { ProfileMgr.PlayerWallet.LoadGold(value); }
    }

    public int Diamond
    {
        set { ProfileMgr.PlayerWallet.LoadDiamond(value); }
    }

    public int Metal
    {
        set { ProfileMgr.PlayerWallet.LoadMetal(value); }
    }

    #endregion Wallet

    #region Team

    /// <summary>
    /// The player's team row; anything that is not a JSON object empties the team.
    /// </summary>
    public string Team
    {
        set
        {
            // The JSON is parsed only to test its shape, and TeamProcessor receives the original
            // text; e.g. "[]" or "null" takes the else branch.
            if (MiniJSON.Json.Deserialize(value) is Dictionary<string, object>)
            {
                TeamProcessor.UpdateTeam(value, -1);
            }
            else
            {
                // An empty dictionary is loaded in place of a team, with the same -1 the other
                // branch passes.
                ProfileMgr.TeamProfile.LoadProfile(new Dictionary<string, object>(), -1);
            }
        }
    }

    public string TeamEtc
    {
        set
        {
            // The same text feeds two profiles, the team profile first.
            ProfileMgr.TeamProfile.LoadTeamEtc(value);
            ProfileMgr.TeamPvpBonusProfile.LoadTeamEtcFieldInUserprofileTable(value);
        }
    }

    public string TeamPvpBonus
    {
        // Goes to TeamPvpBonusProfile, which TeamEtc also feeds, through its other load method.
        set { ProfileMgr.TeamPvpBonusProfile.LoadPvpBonusFieldInTeamTable(value); }
    }

    public string InviteList
    {
        set { ProfileMgr.TeamProfile.LoadInviter(value); }
    }

    public string Donation
    {
        set { ProfileMgr.DonationProfile.LoadProfile(value); }
    }

    public string DonationRequest
    {
        set { ProfileMgr.DonationRequestProfile.LoadProfile(value); }
    }

    #endregion Team

    #region Tanks

    /// <summary>
    /// TankProfile.LoadOwnedTank clears its list first, so each set replaces the owned tanks.
    /// </summary>
    public string OwnedTank
    {
        set { ProfileMgr.TankProfile.LoadOwnedTank(value); }
    }

    public string TankLevel
    {
        set { ProfileMgr.TankLevelProfile.LoadProfile(value); }
    }

    public string Blueprint
    {
        set { ProfileMgr.BlueprintProfile.LoadProfile(value); }
    }

    public string TankSubassembly
    {
        set { ProfileMgr.TankSubassemblyProfile.LoadProfile(value); }
    }

    public string TankTechnology
    {
        set { ProfileMgr.TankTechnologyProfile.LoadProfile(value); }
    }

    public string TankStamina
    {
        // TankProfile.CanBeChoose asks the profile loaded here, so its answer depends on both
        // OwnedTank and TankStamina.
        set { ProfileMgr.TankStaminaProfile.LoadProfile(value); }
    }

    public string Turret
    {
        set { ProfileMgr.TurretProfile.LoadProfile(value); }
    }

    public string Weapon
    {
        set { ProfileMgr.WeaponProfile.LoadProfile(value); }
    }

    public string Prop
    {
        set { ProfileMgr.PropProfile.LoadProfile(value); }
    }

    public string Coat
    {
        set { ProfileMgr.CoatProfile.LoadProfile(value); }
    }

    #endregion Tanks

    #region Battle

    public int Medal
    {
        set
        {
            // One medal count feeds the medal profile and the league level in PushLeagueIAP; the
            // PushLeagueIAP property below loads the rest of that profile.
            ProfileMgr.TankMedalProfile.LoadProfile(value);
            ProfileMgr.PushLeagueIAP.LoadLeagueLevel(value);
        }
    }

    public string SeasonMedal
    {
        // SeasonProfile gets its medals here and its season times from Season below, through two
        // load methods.
        set { ProfileMgr.SeasonProfile.LoadMedalProfile(value); }
    }

    /// <summary>
    /// The current season's "SeasonStartAt" and "SeasonEndAt".
    /// </summary>
    public Dictionary<string, object> Season
    {
        // Unlike its string neighbours, this one takes an already parsed dictionary.
        set { ProfileMgr.SeasonProfile.LoadSeasonTime(value); }
    }

    public string BattleRecord
    {
        set { ProfileMgr.BattleRecordProfile.LoadProfile(value); }
    }

    public string Reputation
    {
        set { ProfileMgr.ReputationProfile.LoadProfile(value); }
    }

    public string BattleChest
    {
        set { ProfileMgr.BattleChestProfile.LoadProfile(value); }
    }

    public string ScoreChest
    {
        set { ProfileMgr.ScoreChestProfile.LoadProfile(value); }
    }

    public string ActMode
    {
        set { ProfileMgr.ActModeProfile.LoadProfile(value); }
    }

    public string Achievement
    {
        set { ProfileMgr.AchievementProfile.LoadProfile(value); }
    }

    public string CommonTask
    {
        set { ProfileMgr.CommonTaskProfile.LoadProfile(value); }
    }

    #endregion Battle

    #region Store

    /// <summary>
    /// A double, not JSON text; it goes to VipProfile as is.
    /// </summary>
    public double Vip
    {
        set { ProfileMgr.VipProfile.LoadProfile(value); }
    }

    public string MonthlyCard
    {
        set { ProfileMgr.MonthlyCardProfile.LoadProfile(value); }
    }

    public string WeeklyCard
    {
        set { ProfileMgr.WeeklyCardProfile.LoadProfile(value); }
    }

    public string IAPRecord
    {
        set { ProfileMgr.IAPRecordProfile.LoadProfile(value); }
    }

    public string IAPChest
    {
        set { ProfileMgr.IAPChestProfile.LoadProfile(value); }
    }

    public string DailySelection
    {
        set { ProfileMgr.DailySelectionProfile.LoadProfile(value); }
    }

    public string PushTank
    {
        set { ProfileMgr.PushTankProfile.LoadProfile(value); }
    }

    public string PushLeagueIAP
    {
        set { ProfileMgr.PushLeagueIAP.LoadProfile(value); }
    }

    public string FestivalGiftRecord
    {
        set { ProfileMgr.FestivalGiftRecordProfile.LoadProfile(value); }
    }

    /// <summary>
    /// Goes to AvatarProfile.LoadOwnAvatar, the only store setter not calling a LoadProfile.
    /// </summary>
    public string OwnAvatar
    {
        set { ProfileMgr.AvatarProfile.LoadOwnAvatar(value); }
    }

    public string MiscRes
    {
        set { ProfileMgr.MiscResProfile.LoadProfile(value); }
    }

    #endregion Store

    #region Activities

    /// <summary>
    /// Each activity setter hands its text to the LoadProfile of the matching ProfileMgr profile.
    /// </summary>
    public string DailyGift
    {
        set { ProfileMgr.DailyGiftProfile.LoadProfile(value); }
    }

    public string RegisterReward
    {
        set { ProfileMgr.RegisterRewardProfile.LoadProfile(value); }
    }

    public string DailyLoginRwd
    {
        set { ProfileMgr.DailyLoginRwdProfile.LoadProfile(value); }
    }

    public string FestivalLoginRwd
    {
        set { ProfileMgr.FestivalLoginRwdProfile.LoadProfile(value); }
    }

    public string DailyPeriodRwd
    {
        set { ProfileMgr.DailyPeriodRwdProfile.LoadProfile(value); }
    }

    public string DailyRechargeRwd
    {
        set { ProfileMgr.DailyRechargeRwdProfile.LoadProfile(value); }
    }

    public string SumRechargeRwd
    {
        set { ProfileMgr.SumRechargeRwdProfile.LoadProfile(value); }
    }

    public string DailyConsumeRwd
    {
        set { ProfileMgr.DailyConsumeRwdProfile.LoadProfile(value); }
    }

    public string SumConsumeRwd
    {
        set { ProfileMgr.SumConsumeRwdProfile.LoadProfile(value); }
    }

    public string DailyFestivalFightRwd
    {
        set { ProfileMgr.DailyFestivalFightRwdProfile.LoadProfile(value); }
    }

    public string SumFestivalFightRwd
    {
        set { ProfileMgr.SumFestivalFightRwdProfile.LoadProfile(value); }
    }

    public string BigFightRwd
    {
        set { ProfileMgr.BigFightRwdProfile.LoadProfile(value); }
    }

    public string DailyShareRwd
    {
        set { ProfileMgr.DailyShareRwdProfile.LoadProfile(value); }
    }

    public string FestivalShareRwd
    {
        set { ProfileMgr.FestivalShareRwdProfile.LoadProfile(value); }
    }

    public string FestivalExchange
    {
        set { ProfileMgr.FestivalExchangeProfile.LoadProfile(value); }
    }

    public string GiftCodeExchange
    {
        set { ProfileMgr.GiftCodeExchangeProfile.LoadProfile(value); }
    }

    public string Bulletin
    {
        set { ProfileMgr.BulletinProfile.LoadProfile(value); }
    }

    #endregion Activities

    #region Rewards

    /// <summary>
    /// What an opened chest held, for the chest pages.
    /// </summary>
    public string ChestContent
    {
        // Rewards go through static ProfileUtils loaders rather than a ProfileMgr profile.
        set { ProfileUtils.LoadTempChestContent(value); }
    }

    public string RewardResponse
    {
        // Same route as ChestContent: the text is handed to ProfileUtils and nothing is kept here.
        set { ProfileUtils.LoadRewardResponse(value); }
    }

    public string OperationActivity
    {
        set { ProfileUtils.LoadOperationActivity(value); }
    }

    #endregion Rewards
}
