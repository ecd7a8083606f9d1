/// <summary>
/// Localized names and texts of game things. Each is looked up under "&lt;Kind&gt;_&lt;id&gt;", e.g.
/// "TankName_3" or "CostName_ZS"; an enum id counts by its name. Modes and act modes use their
/// own name as the key.
/// </summary>
public static class LocalizeUtils
{
    /// <summary>
    /// Builds the key as kind, underscore, id: kind "TankName" with id 3 gives "TankName_3". An
    /// enum id turns into its name through concatenation, and a null id leaves just "TankName_".
    /// </summary>
    private static string Get(string kind, object id)
    {
        return LanguageManager.GetValue(kind + "_" + id);
    }

    /// <summary>
    /// Same key rule as Get, with args passed along to LanguageManager.GetValue.
    /// </summary>
    private static string Format(string kind, object id, params object[] args)
    {
        return LanguageManager.GetValue(kind + "_" + id, args);
    }

    /// <summary>
    /// Ids are object, so an int gives digits and an enum value gives its name in the key.
    /// </summary>
    public static string GetTankName(object tankId)
    {
        return Get("TankName", tankId);
    }

    public static string GetTankDescription(object tankId)
    {
        return Get("TankDes", tankId);
    }

    public static string GetTankType(object tankType)
    {
        return Get("TankType", tankType);
    }

    public static string GetTankRarity(object tankRarity)
    {
        return Get("TankRarity", tankRarity);
    }

    public static string GetTankAttrName(object attrType)
    {
        return Get("TankAttr", attrType);
    }

    /// <summary>
    /// Garage attribute texts use their own kind, apart from TankAttr, even for the same attribute
    /// value.
    /// </summary>
    public static string GetGarageAttrName(object attrType)
    {
        return Get("GarageAttr", attrType);
    }

    public static string GetTankModuleName(object moduleType)
    {
        return Get("TankModule", moduleType);
    }

    /// <summary>
    /// Subassembly and SubassemblyAttr are separate kinds, one for the part and one for an
    /// attribute key.
    /// </summary>
    public static string GetTankSubassemblyName(object subassemblyType)
    {
        return Get("Subassembly", subassemblyType);
    }

    public static string GetTankSubassemblyAttrName(object attrKey)
    {
        return Get("SubassemblyAttr", attrKey);
    }

    public static string GetArmorName(object armorId)
    {
        return Get("ArmorName", armorId);
    }

    public static string GetTurretName(object turretId)
    {
        return Get("TurretName", turretId);
    }

    /// <summary>
    /// Two ids in one key: tank 5 and barrel 2 give "BarrelName_5_2".
    /// </summary>
    public static string GetBarrelName(object tankId, object barrelId)
    {
        return Get("BarrelName", tankId + "_" + barrelId);
    }

    public static string GetWeaponName(object weaponId)
    {
        return Get("WeaponName", weaponId);
    }

    public static string GetWeaponTypeName(object weaponType)
    {
        return Get("WeaponType", weaponType);
    }

    public static string GetPropName(object propId)
    {
        return Get("PropName", propId);
    }

    public static string GetPropEffect(object effect)
    {
        return Get("PropEffect", effect);
    }

    /// <summary>
    /// Coats are keyed under the Painting kinds, taking the coat id.
    /// </summary>
    public static string GetPaintingName(object coatId)
    {
        return Get("PaintingName", coatId);
    }

    public static string GetPaintingDetail(object coatId)
    {
        return Get("PaintingDetail", coatId);
    }

    public static string GetAvatarName(object avatarId)
    {
        return Get("AvatarName", avatarId);
    }

    public static string GetAvatarDetail(object avatarId)
    {
        return Get("AvatarDetail", avatarId);
    }

    /// <summary>
    /// Blueprint types share their keys with tank rarities: a tag such as "PT" and the rarity of
    /// that name give the same text.
    /// </summary>
    public static string GetBlueprintTypeByTag(object tag)
    {
        return Get("BpType", tag);
    }

    /// <summary>
    /// Same BpType kind as GetBlueprintTypeByTag, here taking a rarity value.
    /// </summary>
    public static string GetBpTypeName(object tankRarity)
    {
        return Get("BpType", tankRarity);
    }

    public static string GetBpTypeLowerName(object tankRarity)
    {
        // BpTypeLower is its own entry, not derived from the BpType text.
        return Get("BpTypeLower", tankRarity);
    }

    public static string GetCostName(object costType)
    {
        return Get("CostName", costType);
    }

    public static string GetResName(object resType)
    {
        return Get("ResName", resType);
    }

    /// <summary>
    /// Battle, score and store chests use distinct kinds, so one chest id maps to different texts
    /// in each.
    /// </summary>
    public static string GetBattleChestName(object chestId)
    {
        return Get("ChestName", chestId);
    }

    public static string GetScoreChestName(object chestId)
    {
        return Get("ScoreChestName", chestId);
    }

    public static string GetStoreChestName(object chestId)
    {
        return Get("StoreChestName", chestId);
    }

    /// <summary>
    /// League name and title both key on the level, under separate kinds.
    /// </summary>
    public static string GetLeagueName(object level)
    {
        return Get("LeagueName", level);
    }

    public static string GetLeagueTitle(object level)
    {
        return Get("LeagueTitle", level);
    }

    /// <summary>
    /// No kind prefix: the enum name alone is the key.
    /// </summary>
    public static string GetGameMode(GameMode gameMode)
    {
        return LanguageManager.GetValue(gameMode.ToString());
    }

    /// <summary>
    /// Casts to GameMode; an int with no named member prints as its digits, so the key is then just
    /// the number.
    /// </summary>
    public static string GetGameMode(int gameMode)
    {
        return GetGameMode((GameMode)gameMode);
    }

    /// <summary>
    /// Same rule as GetGameMode: the ActMode name alone is the key.
    /// </summary>
    public static string GetActName(ActMode actMode)
    {
        return LanguageManager.GetValue(actMode.ToString());
    }

    /// <summary>
    /// The act mode of the current battle if it has one, else its game mode.
    /// </summary>
    public static string GetDisplayGameMode()
    {
        // BattleSetting is read on every call, so the text follows the current battle settings.
        if (BattleSetting.ActMode != ActMode.None)
        {
            return GetActName(BattleSetting.ActMode);
        }
        return GetGameMode(BattleSetting.GameMode);
    }

    /// <summary>
    /// Achievement texts key on a string tag rather than an object id.
    /// </summary>
    public static string GetAchievementName(string tag)
    {
        return Get("AchievementName", tag);
    }

    public static string GetAchievementDesc(string tag)
    {
        return Get("AchievementDesc", tag);
    }

    /// <summary>
    /// Same key as the one-argument form, with maxProgress passed as an argument.
    /// </summary>
    public static string GetAchievementDesc(string tag, int maxProgress)
    {
        return Format("AchievementDesc", tag, maxProgress);
    }

    public static string GetMissionName(object name)
    {
        return Get("MissionName", name);
    }

    /// <summary>
    /// Task slots are named after their mission type; an empty key means the player has no such
    /// slot.
    /// </summary>
    public static string GetMissionSlotKeyByType(string type)
    {
        // Never returns null: a null record gives string.Empty, and any other record gives the
        // type itself back.
        return ProfileMgr.CommonTaskProfile.GetCommonTaskRecordDetail(type) != null ? type : string.Empty;
    }

    /// <summary>
    /// Activity title, theme and description share one tag under three kinds.
    /// </summary>
    public static string GetActivityTitle(string tag)
    {
        return Get("ActTitle", tag);
    }

    public static string GetActivityTheme(string tag)
    {
        return Get("ActTheme", tag);
    }

    public static string GetActivityDes(string tag)
    {
        return Get("ActDes", tag);
    }

    /// <summary>
    /// With params, a call with no extra values passes an empty args array.
    /// </summary>
    public static string GetActivityRewardInfo(string rewardType, params object[] args)
    {
        return Format("ActRewardInfo", rewardType, args);
    }

    /// <summary>
    /// Notice texts split into title, theme, head and message kinds, all keyed by one tag.
    /// </summary>
    public static string GetNoticeTitle(string tag)
    {
        return Get("NoticeTitle", tag);
    }

    public static string GetNoticeTheme(string tag)
    {
        return Get("NoticeTheme", tag);
    }

    public static string GetNoticeHead(string tag)
    {
        return Get("NoticeHead", tag);
    }

    public static string GetNoticeMessage(string tag)
    {
        return Get("NoticeMessage", tag);
    }

    /// <summary>
    /// Bubble title and info share the type as the key suffix.
    /// </summary>
    public static string GetBubbleTitle(string type)
    {
        return Get("BubbleTitle", type);
    }

    public static string GetBubbleInfo(string type)
    {
        return Get("BubbleInfo", type);
    }

    public static string GetBubbleInfo(string type, int max)
    {
        // Same key as the one-argument GetBubbleInfo, with max passed as an argument.
        return Format("BubbleInfo", type, max);
    }

    /// <summary>
    /// Team type and title take object ids like the other lookups.
    /// </summary>
    public static string GetTeamType(object teamType)
    {
        return Get("TeamType", teamType);
    }

    public static string GetTeamTitle(object teamTitle)
    {
        return Get("TeamTitle", teamTitle);
    }

    /// <summary>
    /// args is a plain array here, not params, so callers must build it; action picks the key.
    /// </summary>
    public static string GetTeamOperation(string action, object[] args)
    {
        return Format("TeamOperation", action, args);
    }

    /// <summary>
    /// Same pattern as GetTeamOperation under the TeamMail kind.
    /// </summary>
    public static string GetTeamMail(string action, object[] args)
    {
        return Format("TeamMail", action, args);
    }
}
