/*
 * Defines the platform and server-region enums and a static class of named constants that other
 * code refers to by name instead of repeating literals. Most constants are strings: level keys,
 * key names, message names with the MSG_ prefix and flag names with the Mark_ prefix. A few are
 * numeric: a float interval and an int display cap. The string values are compared by exact text,
 * so changing a value changes what it matches even when the member name stays the same.
 */
using UnityEngine;

#region check

public enum Platform
{
    /// <summary>
    /// Only Official is pinned to 0. AppStore through Amazon take 1 to 4 in declaration order, so
    /// inserting or reordering members changes their numbers. AppleStore, IOS and iOS are other
    /// names for AppStore, and Android for GooglePlay.
    /// </summary>
    Official = 0,
    AppStore,
    GooglePlay,
    China,
    Amazon,
    AppleStore = AppStore,
    IOS = AppStore,
    iOS = AppStore,
    Android = GooglePlay
}

/// <summary>
/// Global takes 0 and China takes 1 by declaration order. ServerRegion.China and Platform.China are
/// separate members with different numbers, 1 and 3, so the two enums must not be cast into each
/// other.
/// </summary>
public enum ServerRegion
{
    Global,
    China
}

#endregion

#region check

/// <summary>
/// Every member is const, so each value is copied into the code that reads it at compile time.
/// Callers in other assemblies keep the old value until they are rebuilt.
/// </summary>
public static class Constant
{
    //资源keys  
    public const string LEVEL0 = "Level0";
    public const string LEVEL1 = "Level1";
    public const string LEVEL2 = "Level2";
    public const string LEVEL3 = "Level3";
    public const string LEVEL4 = "Level4";
    public const string LEVEL5 = "Level5";
    public const string CompressedPattern = "Compressed*";
    public const char DirectorySeparatorCharReplace = '_';

    public const string AssetsUpdateCheckPostDataKey = "AssetsUpdateCheckPostData";
    public const string LastRoomKey = "LastPhotonRoom";
    public const string StreamingAssetsSyncedKey = "StreamingAssetsSynced";
    public const string StreamingAssetsUncompressedKey = "StreamingAssetsUncompressed";
    public const string VersionCodeKey = "VersionCode";
    public const string AboutKey = "About";

    public const string MSG_SwitchMusic = "SwitchMusic";
    public const string MSG_SwitchSound = "SwitchSound";

    public const string MSG_UserProfileUpdate = "UserProfileUpdate";
    public const string MSG_TeamProfileUpdate = "TeamProfileUpdate";
    
    public const string MSG_ManualPauseGame = "ManualPauseGame";
    public const string MSG_UpdateTeamMsg = "UpdateTeamMsg";
    public const string MSG_UpdateMailMsg = "UpdateMailMsg";
    public const string MSG_UpdateOnlineState = "UpdateOnlineState";
    public const string MSG_UpdateCheckTeamNameState = "UpdateCheckTeamNameState";
    public const string MSG_OccurError = "OccurError";
    
    public const string MSG_CommunicateCallback = "CommunicateCallback";
    public const string MSG_ObjectEntityInited = "ObjectEntityInited";
    public const string MSG_ObjectEntityDestroy = "ObjectEntityDestroy";
    public const string MSG_DecreaseHp = "DecreaseHp";
    public const string MSG_HpModified = "HpModified";
    public const string MSG_TankRevive = "TankRevive";
    public const string MSG_OnScoreChange = "OnScoreChange";
    public const string MSG_SwitchTankInGarage = "SwitchTankInGarage";
    public const string MSG_SwitchBattleTank = "SwitchBattleTank";
    public const string MSG_SwitchSubassemblyInGarage = "SwitchSubassemblyInGarage";
    public const string MSG_GameOver = "GameOver";
    public const string MSG_FriendFire = "FriendFire";
    public const string MSG_PlayerUseProp = "PlayerUseProp ";
    public const string MSG_RefreshMission = "RefreshMission";
    public const string MSG_AutoSwitchWeapon = "AutoSwitchWeapon";
    public const string MSG_SwitchEquip = "SwitchEquip";
    public const string MSG_ActiveCoat = "ActiveCoat";
    public const string MSG_SwitchSniperMode = "SwitchSniperMode";
    /// <summary>
    /// The string sent for this member is "Fire", not "PlayerFire", so any match must use "Fire".
    /// </summary>
    public const string MSG_PlayerFire = "Fire";
    /// <summary>
    /// This is a float with the value 1, unlike the message strings around it.
    /// </summary>
    public const float TimeUpdateInterval = 1;
    public const string MSG_LevelUp = "LevelUp";
    public const string MSG_PageBringInEvt = "PageBringInEvt";
    public const string MSG_PageFinishBringInEvt = "PageFinishBringInEvt";
    public const string MSG_PageDismissEvt = "PageDismissEvt";
    public const string MSG_PageFinishDismissEvt = "PageFinishDismissEvt";
    public const string MSG_TapGuideFingerArea = "TapGuideFingerArea";
    public const string Mark_CompleteTrainingCamp = "CompleteTrainingCamp";
    public const string Mark_IncreaseTrainingCampStep = "IncreaseTrainingCampStep";
    public const string Mark_BlockSniperAudio = "BlockSniperAudio";
    /// <summary>
    /// The stored text is "lastPlayActMode2", with a lower-case start and a trailing 2. Code that
    /// looks it up matches that text, not the member name.
    /// </summary>
    public const string Mark_LastPlayActMode = "lastPlayActMode2";
    public const string Mark_LeagueLvOnLoadApp = "leagueLvOnLoadApp2";
    public const string Mark_JoinBattleHalfway = "joinBattleHalfway";
    /// <summary>
    /// Unlike the other Mark_ constants, this value keeps the "Mark_" prefix inside the string
    /// itself.
    /// </summary>
    public const string Mark_RefreshDailySelectionUI = "Mark_RefreshDailySelectionUI";

    public const string Mark_WaitMsg_UPDATE_PROFILE = "WaitMsg_UPDATE_PROFILE";
    /// <summary>
    /// Eight nines, 99,999,999, fits well inside int's limit of about 2.1 billion, so comparing
    /// counts against it cannot overflow.
    /// </summary>
    public const int MaxDisplayWeaponOrPropCount = 99999999;
}

#endregion
