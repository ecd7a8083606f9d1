/*
 * Holds the game-rule numbers for stamina, renaming, teams, chat, donations and unlock levels, and
 * fills them in one pass from a JSON config. LoadConfig reads the text of the "miscData" file
 * through ConfigDataHelper, parses it with MiniJSON and copies each key onto the property of the
 * same name, using DataUtil for the numbers. Every setter is private, so LoadConfig is the only
 * writer, and the values stay at 0 or false until it has run. Calling it again rereads the file
 * and overwrites every property.
 */
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Single values of the game rules (stamina, team, donation, chat, unlock levels ...), read from
/// the "miscData" object, one key per property name; a missing key gives 0.
/// </summary>
public class MiscCfgData : IMiscCfgData, ICfgData
{
    public int MaxStaminaPoint { get; private set; }

    /// <summary>
    /// Float properties such as this one are read with TryGetFloat and int ones with TryGetInt;
    /// changing a property's type means changing its reader in LoadConfig to match.
    /// </summary>
    public float StaminaA1 { get; private set; }

    public int RenameCost { get; private set; }

    public int MaxAliasLength { get; private set; }

    public int LevelUpReward { get; private set; }

    public int ShareRewardDiamond { get; private set; }

    /// <summary>
    /// The only bool here; LoadConfig reads it straight from the dictionary instead of through
    /// DataUtil.
    /// </summary>
    public bool FreeDiamondVisible { get; private set; }

    public int AccountReplaceLevel { get; private set; }

    public float Invincibility { get; private set; }

    public int ReviveInterval { get; private set; }

    public float BCAdvDiamondArg { get; private set; }

    public float VipChestSpdUp { get; private set; }

    public float RecoveryReputationValue { get; private set; }

    public int JRLBDiamond { get; private set; }

    public int JRLBGold { get; private set; }

    public int UnlockStoreLimit { get; private set; }

    public int UnlockEventsLimit { get; private set; }

    public int UnlockSocialLimit { get; private set; }

    public int LeagueResetMedel_13 { get; private set; }

    public int LeagueResetMedel_16 { get; private set; }

    public int LeagueResetMedel_19 { get; private set; }

    public int MaxRwdTimesEveryDay { get; private set; }

    public int CreateTeamCost { get; private set; }

    public int UpgradeTeamScale20Cost { get; private set; }

    public int UpgradeTeamScale30Cost { get; private set; }

    public int MaxTeamMemberCount { get; private set; }

    public int MaxTeamNameLength { get; private set; }

    public int MaxTeamDescLength { get; private set; }

    public int MaxChatMsgLength { get; private set; }

    public float SendMsgInterval { get; private set; }

    public float CheckOnlineInterval { get; private set; }

    public float TeamBattleChangeInterval { get; private set; }

    public int TeamBattleExpireTime { get; private set; }

    public int DonationDuration { get; private set; }

    public int DonationRequestDuration { get; private set; }

    public int NewTeamDonationLimit { get; private set; }

    public int NewTeamRequestLimit { get; private set; }

    /// <summary>
    /// Parses the whole file on each call and sets every property in turn; keys in the file with no
    /// property here are ignored.
    /// </summary>
    public void LoadConfig()
    {
        // MiniJSON gives a Dictionary<string, object> for a JSON object, so the file must hold an
        // object at its top level for the reads below.
        var data = Json.Deserialize(ConfigDataHelper.ReadFileContent("miscData")) as Dictionary<string, object>;
        // The third argument of each TryGet call is the value used when the key is absent, and
        // every call here passes 0.
        MaxStaminaPoint = DataUtil.TryGetInt(data, "MaxStaminaPoint", 0);
        StaminaA1 = DataUtil.TryGetFloat(data, "StaminaA1", 0);
        RenameCost = DataUtil.TryGetInt(data, "RenameCost", 0);
        MaxAliasLength = DataUtil.TryGetInt(data, "MaxAliasLength", 0);
        LevelUpReward = DataUtil.TryGetInt(data, "LevelUpReward", 0);
        ShareRewardDiamond = DataUtil.TryGetInt(data, "ShareRewardDiamond", 0);
        // A present key must hold a JSON true or false, since its value is unboxed straight to
        // bool; an absent key gives false through the short-circuit of &&.
        FreeDiamondVisible = data.ContainsKey("FreeDiamondVisible") && (bool)data["FreeDiamondVisible"];
        AccountReplaceLevel = DataUtil.TryGetInt(data, "AccountReplaceLevel", 0);
        Invincibility = DataUtil.TryGetFloat(data, "Invincibility", 0);
        ReviveInterval = DataUtil.TryGetInt(data, "ReviveInterval", 0);
        BCAdvDiamondArg = DataUtil.TryGetFloat(data, "BCAdvDiamondArg", 0);
        VipChestSpdUp = DataUtil.TryGetFloat(data, "VipChestSpdUp", 0);
        RecoveryReputationValue = DataUtil.TryGetFloat(data, "RecoveryReputationValue", 0);
        JRLBDiamond = DataUtil.TryGetInt(data, "JRLBDiamond", 0);
        JRLBGold = DataUtil.TryGetInt(data, "JRLBGold", 0);
        UnlockStoreLimit = DataUtil.TryGetInt(data, "UnlockStoreLimit", 0);
        UnlockEventsLimit = DataUtil.TryGetInt(data, "UnlockEventsLimit", 0);
        UnlockSocialLimit = DataUtil.TryGetInt(data, "UnlockSocialLimit", 0);
        LeagueResetMedel_13 = DataUtil.TryGetInt(data, "LeagueResetMedel_13", 0);
        LeagueResetMedel_16 = DataUtil.TryGetInt(data, "LeagueResetMedel_16", 0);
        LeagueResetMedel_19 = DataUtil.TryGetInt(data, "LeagueResetMedel_19", 0);
        MaxRwdTimesEveryDay = DataUtil.TryGetInt(data, "MaxRwdTimesEveryDay", 0);
        CreateTeamCost = DataUtil.TryGetInt(data, "CreateTeamCost", 0);
        UpgradeTeamScale20Cost = DataUtil.TryGetInt(data, "UpgradeTeamScale20Cost", 0);
        UpgradeTeamScale30Cost = DataUtil.TryGetInt(data, "UpgradeTeamScale30Cost", 0);
        MaxTeamMemberCount = DataUtil.TryGetInt(data, "MaxTeamMemberCount", 0);
        MaxTeamNameLength = DataUtil.TryGetInt(data, "MaxTeamNameLength", 0);
        MaxTeamDescLength = DataUtil.TryGetInt(data, "MaxTeamDescLength", 0);
        MaxChatMsgLength = DataUtil.TryGetInt(data, "MaxChatMsgLength", 0);
        // SendMsgInterval, CheckOnlineInterval and TeamBattleChangeInterval are read as floats, so
        // fractional values in the file are kept; the durations below are read as ints.
        SendMsgInterval = DataUtil.TryGetFloat(data, "SendMsgInterval", 0);
        CheckOnlineInterval = DataUtil.TryGetFloat(data, "CheckOnlineInterval", 0);
        TeamBattleChangeInterval = DataUtil.TryGetFloat(data, "TeamBattleChangeInterval", 0);
        TeamBattleExpireTime = DataUtil.TryGetInt(data, "TeamBattleExpireTime", 0);
        DonationDuration = DataUtil.TryGetInt(data, "DonationDuration", 0);
        DonationRequestDuration = DataUtil.TryGetInt(data, "DonationRequestDuration", 0);
        NewTeamDonationLimit = DataUtil.TryGetInt(data, "NewTeamDonationLimit", 0);
        NewTeamRequestLimit = DataUtil.TryGetInt(data, "NewTeamRequestLimit", 0);
    }
}
