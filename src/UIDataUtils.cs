/*
 * Maps game values such as rarities, currency codes, chest and prop ids, ranks and reward id
 * strings to sprite names, colors and UI positions for the interface. Each public method first
 * reads its own XLua DelegateBridge field; when one is set, the call is forwarded to it and the C#
 * body is skipped. Otherwise the method either picks a result in a switch, looks it up in one of
 * the static tables at the bottom of the class, or builds a name from a prefix and a number. Some
 * methods chain into others: daily login rewards route to the currency, blueprint, weapon and
 * battle chest lookups, and the in-game icon helpers add a prefix to the plain icon names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UGUIExtension;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class UIDataUtils {
    /// <summary>
    /// XLua hotfix slots, one per method, and one per overload where the same method name is
    /// overloaded (suffixes 0 and 1). A method reads only its own slot. While a slot is null the C#
    /// body below runs unchanged.
    /// </summary>
    private static XLua.DelegateBridge __Hotfix0_FormatFloat;
    private static XLua.DelegateBridge __Hotfix0_FormatFloat2;
    private static XLua.DelegateBridge __Hotfix0_GetTankRarityColor32;
    private static XLua.DelegateBridge __Hotfix0_GetTankTypeIcon;
    private static XLua.DelegateBridge __Hotfix0_GetFriendlyColor;
    private static XLua.DelegateBridge __Hotfix0_GetEnemyColor;
    private static XLua.DelegateBridge __Hotfix0_GetAvatarIcon;
    private static XLua.DelegateBridge __Hotfix0_GetAvatarBottomIcon;
    private static XLua.DelegateBridge __Hotfix0_GetMiniMapName;
    private static XLua.DelegateBridge __Hotfix0_GetBattleChestSpriteName;
    private static XLua.DelegateBridge __Hotfix0_GetBigChest;
    private static XLua.DelegateBridge __Hotfix0_GetStoreChestSpriteName;
    private static XLua.DelegateBridge __Hotfix0_GetTankBlueprintSpritePath;
    private static XLua.DelegateBridge __Hotfix0_GetTankBlueprintBottomSpritePath;
    private static XLua.DelegateBridge __Hotfix0_GetGarageBottomSpritePath;
    private static XLua.DelegateBridge __Hotfix0_GetCurrencySprite;
    private static XLua.DelegateBridge __Hotfix1_GetCurrencySprite;
    private static XLua.DelegateBridge __Hotfix0_GetRectBlueprintIcon;
    private static XLua.DelegateBridge __Hotfix1_GetRectBlueprintIcon;
    private static XLua.DelegateBridge __Hotfix0_GetLeagueIcon;
    private static XLua.DelegateBridge __Hotfix0_GetLeagueLevelIcon;
    private static XLua.DelegateBridge __Hotfix0_GetActivityRewardIcon;
    private static XLua.DelegateBridge __Hotfix0_GetDailyLoginRwdIcon;
    private static XLua.DelegateBridge __Hotfix0_GetWifiAnimtionSprite;
    private static XLua.DelegateBridge __Hotfix0_GetInGameTankIcon;
    private static XLua.DelegateBridge __Hotfix0_GetTankPrefabName;
    private static XLua.DelegateBridge __Hotfix0_GetBubblePosition;
    private static XLua.DelegateBridge __Hotfix0_GetSignInData;
    private static XLua.DelegateBridge __Hotfix0_SetSignInColorAndSubTitle;
    private static XLua.DelegateBridge __Hotfix0_GetResTextColor;
    private static XLua.DelegateBridge __Hotfix0_GetTeamAvatar;
    private static XLua.DelegateBridge __Hotfix0_GetGarageAttrIcon;
    private static XLua.DelegateBridge __Hotfix0_GetLoadingLogo;
    private static XLua.DelegateBridge __Hotfix0_GetTankSliderFillIcon;
    private static XLua.DelegateBridge __Hotfix0_GetBpSliderFillIcon;
    private static XLua.DelegateBridge __Hotfix0_GetBpSliderHandleIcon;
    private static XLua.DelegateBridge __Hotfix0_GetTankBottomColor;
    private static XLua.DelegateBridge __Hotfix0_GetBtnIconName;
    private static XLua.DelegateBridge __Hotfix0_GetModuleIcon;
    private static XLua.DelegateBridge __Hotfix0_GetTankSubassemblyIcon;
    private static XLua.DelegateBridge __Hotfix0_GetRankIconName;
    private static XLua.DelegateBridge __Hotfix0_GetRankItemBottomIcon;
    private static XLua.DelegateBridge __Hotfix0_GetTeamRankItemBottomIcon;
    private static XLua.DelegateBridge __Hotfix0_GetDailyGiftIconName;
    private static XLua.DelegateBridge __Hotfix0_GetPropIconName;
    private static XLua.DelegateBridge __Hotfix0_GetInGamePropIconName;
    private static XLua.DelegateBridge __Hotfix0_GetWeaponIconName;
    private static XLua.DelegateBridge __Hotfix0_GetInGameWeaponIconName;
    private static XLua.DelegateBridge __Hotfix0_GetEquipIconName;
    private static XLua.DelegateBridge __Hotfix0_GetEquipBottomColor;
    private static XLua.DelegateBridge __Hotfix0_GetPropAnimIcons;
    private static XLua.DelegateBridge __Hotfix0_GetEquipBottomSprite;
    private static XLua.DelegateBridge __Hotfix0_GetPaintingIconName;
    private static XLua.DelegateBridge __Hotfix0_GetTankUnlockOrNewBKG;
    private static XLua.DelegateBridge __Hotfix0_GetTankLevelColor;
    private static XLua.DelegateBridge __Hotfix0_GetChestBase;
    public static string FormatFloat(float _val) {
        // The bridge is copied to a local, so one read decides between the hotfix path and the
        // built-in path for the whole call. This pattern opens every public method in the class.
        XLua.DelegateBridge a = __Hotfix0_FormatFloat;
        if (a != null) {
            return a.__Gen_Delegate_Imp32(_val);
        }
        // The pattern keeps at most one decimal digit and drops a trailing zero: 3.14159f gives
        // "3.1" and 2.0f gives "2". The decimal separator follows the current culture, because
        // string.Format is called without a format provider.
        return string.Format("{0:0.#}", _val);
    }
    public static string FormatFloat2(float _val) {
        XLua.DelegateBridge a = __Hotfix0_FormatFloat2;
        if (a != null) {
            return a.__Gen_Delegate_Imp32(_val);
        }
        // Same as FormatFloat, but keeps up to two decimals: 3.14159f gives "3.14", 2.5f gives
        // "2.5" and 2f gives "2".
        return string.Format("{0:0.##}", _val);
    }
    public static Color32 GetTankRarityColor32(TankRarity tankRarity) {
        XLua.DelegateBridge a = __Hotfix0_GetTankRarityColor32;
        if (a != null) {
            return a.__Gen_Delegate_Imp33(tankRarity);
        }
        // The indexer throws KeyNotFoundException for a rarity missing from tankRarityColor32. All
        // four ranked rarities and None are present in that table.
        return UIDataUtils.tankRarityColor32[tankRarity];
    }
    public static string GetTankTypeIcon(TankType tankType) {
        XLua.DelegateBridge a = __Hotfix0_GetTankTypeIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp34(tankType);
        }
        // Only the four listed tank types have an icon. Any other value returns null rather than
        // an empty string, so callers have to handle null.
        switch (tankType) {
        case TankType.HT:
            return "Icon_Heavy_Tank";
        case TankType.LT:
            return "Icon_Light_Tank";
        case TankType.MT:
            return "Icon_Medium_Tank";
        case TankType.TD:
            return "Icon_Tank_Destroyer";
        default:
            return (string)null;
        }
    }
    public static Color GetFriendlyColor(int index) {
        XLua.DelegateBridge a = __Hotfix0_GetFriendlyColor;
        if (a != null) {
            return a.__Gen_Delegate_Imp35(index);
        }
        // The index is not clamped. FriendlyColor has three entries, so only 0 to 2 work and any
        // other index throws IndexOutOfRangeException. The implicit Color32-to-Color conversion
        // scales each byte by 1/255.
        return (Color)UIDataUtils.FriendlyColor[index];
    }
    public static Color GetEnemyColor(int index) {
        XLua.DelegateBridge a = __Hotfix0_GetEnemyColor;
        if (a != null) {
            return a.__Gen_Delegate_Imp35(index);
        }
        // Same rule as GetFriendlyColor: valid indexes are 0 to 2 of EnemyColor, and out-of-range
        // values throw.
        return (Color)UIDataUtils.EnemyColor[index];
    }
    public static string GetAvatarIcon(string avatarId) {
        XLua.DelegateBridge a = __Hotfix0_GetAvatarIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp36(avatarId);
        }
        // Plain concatenation: an id of "12" gives "Avatar_12". A null id gives just "Avatar_".
        return "Avatar_" + avatarId;
    }
    public static string GetAvatarBottomIcon(AvatarType avatarType) {
        XLua.DelegateBridge a = __Hotfix0_GetAvatarBottomIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp37(avatarType);
        }
        // Three avatar types share the paid bottom and Vip has its own. Every other type,
        // including ones added to the enum later, falls back to the normal bottom.
        switch (avatarType) {
        case AvatarType.Charge:
        case AvatarType.Flag:
        case AvatarType.Timed:
            return "Bottom_Avatar_Paid";
        case AvatarType.Vip:
            return "Bottom_Avatar_Vip";
        default:
            return "Bottom_Avatar_Normal";
        }
    }
    public static string GetMiniMapName(TerrainName terrainName) {
        XLua.DelegateBridge a = __Hotfix0_GetMiniMapName;
        if (a != null) {
            return a.__Gen_Delegate_Imp38(terrainName);
        }
        // Concatenation calls the enum's ToString, so the result carries the member name. A value
        // with no named member produces its number instead.
        return "Map_" + (object)terrainName;
    }
    public static string GetBattleChestSpriteName(int chestId) {
        XLua.DelegateBridge a = __Hotfix0_GetBattleChestSpriteName;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(chestId);
        }
        string str;
        // TryGetValue makes unknown ids safe: a chest id such as 7, which is not in the table,
        // yields the first task chest sprite instead of throwing.
        if (!UIDataUtils.battleChestSpriteNameDic.TryGetValue(chestId, out str))
            str = "GameOver_Chest_Task_01";
        return str;
    }
    public static string GetBigChest(int chestId) {
        XLua.DelegateBridge a = __Hotfix0_GetBigChest;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(chestId);
        }
        string str;
        // Uses the same fallback rule as GetBattleChestSpriteName, but reads bigChestDic. That
        // table has the same keys, minus the "GameOver_" prefix on the task entries.
        if (!UIDataUtils.bigChestDic.TryGetValue(chestId, out str))
            str = "Chest_Task_01";
        return str;
    }
    public static string GetStoreChestSpriteName(int chestId) {
        XLua.DelegateBridge a = __Hotfix0_GetStoreChestSpriteName;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(chestId);
        }
        string str;
        // Only store ids 1 to 3 are in the table. Any other id, including 51 to 53, falls back to
        // "Chest_Store_01".
        if (!UIDataUtils.storeChestSpriteNameDic.TryGetValue(chestId, out str))
            str = "Chest_Store_01";
        return str;
    }
    public static string GetTankBlueprintSpritePath(int tankId) {
        XLua.DelegateBridge a = __Hotfix0_GetTankBlueprintSpritePath;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(tankId);
        }
        // Returns exactly what GetTankPrefabName returns: both read the prefab name from the same
        // tank config data.
        return CfgDataCollection.GetTankMiscCfgData(true).GetTankPrefabName(tankId);
    }
    public static string GetTankBlueprintBottomSpritePath(TankRarity tr) {
        XLua.DelegateBridge a = __Hotfix0_GetTankBlueprintBottomSpritePath;
        if (a != null) {
            return a.__Gen_Delegate_Imp40(tr);
        }
        string str;
        // Orid and any unlisted rarity, such as None, share the common bottom. Legend returns
        // "Tank_Legendary", whose name does not follow the "Tank_Bottom_" pattern.
        switch (tr) {
        case TankRarity.Orid:
            str = "Tank_Bottom_Common";
            break;
        case TankRarity.Rare:
            str = "Tank_Bottom_Rare";
            break;
        case TankRarity.Epic:
            str = "Tank_Bottom_Epic";
            break;
        case TankRarity.Legend:
            str = "Tank_Legendary";
            break;
        default:
            str = "Tank_Bottom_Common";
            break;
        }
        return str;
    }
    public static string GetGarageBottomSpritePath(TankRarity tr) {
        XLua.DelegateBridge a = __Hotfix0_GetGarageBottomSpritePath;
        if (a != null) {
            return a.__Gen_Delegate_Imp40(tr);
        }
        string str;
        // Same rarity-to-sprite scheme as GetTankBlueprintBottomSpritePath, using the "TRF_"
        // sprite family. Unlisted rarities fall back to "TRF_Common".
        switch (tr) {
        case TankRarity.Orid:
            str = "TRF_Common";
            break;
        case TankRarity.Rare:
            str = "TRF_Rare";
            break;
        case TankRarity.Epic:
            str = "TRF_Epic";
            break;
        case TankRarity.Legend:
            str = "TRF_Legendary";
            break;
        default:
            str = "TRF_Common";
            break;
        }
        return str;
    }
    public static string GetCurrencySprite(CostType costType) {
        XLua.DelegateBridge a = __Hotfix0_GetCurrencySprite;
        if (a != null) {
            return a.__Gen_Delegate_Imp41(costType);
        }
        // Only the three cost types have an icon. Others return an empty string, not null.
        switch (costType) {
        case CostType.JB:
            return "Icon_Gold";
        case CostType.ZS:
            return "Icon_Diamond";
        case CostType.LJ:
            return "Icon_Part";
        default:
            return string.Empty;
        }
    }
    public static string GetCurrencySprite(string costType, int type = 0) {
        XLua.DelegateBridge a = __Hotfix1_GetCurrencySprite;
        if (a != null) {
            return a.__Gen_Delegate_Imp42(costType, type);
        }
        // The type argument selects the sprite family: 0 gives the small icons that match the enum
        // overload, and 1 gives the "IAP_" set. For example, ("ZS", 1) gives "IAP_1". Any other
        // type, or an unknown code, falls through to the empty string.
        if (type == 0) {
            switch (costType) {
            case "JB":
                return "Icon_Gold";
            case "ZS":
                return "Icon_Diamond";
            case "LJ":
                return "Icon_Part";
            }
        } else if (type == 1) {
            switch (costType) {
            case "JB":
                return "IAP_Gold_1";
            case "ZS":
                return "IAP_1";
            case "LJ":
                return "IAP_Part";
            }
        }
        return string.Empty;
    }
    public static string GetRectBlueprintIcon(TankRarity tankRarity) {
        XLua.DelegateBridge a = __Hotfix0_GetRectBlueprintIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp40(tankRarity);
        }
        string str;
        // Orid maps to the common blueprint icon, and so does any rarity not listed, such as None.
        switch (tankRarity) {
        case TankRarity.Orid:
            str = "Icon_Blueprint_Common";
            break;
        case TankRarity.Rare:
            str = "Icon_Blueprint_Rare";
            break;
        case TankRarity.Epic:
            str = "Icon_Blueprint_Epic";
            break;
        case TankRarity.Legend:
            str = "Icon_Blueprint_Legendary";
            break;
        default:
            str = "Icon_Blueprint_Common";
            break;
        }
        return str;
    }
    public static string GetRectBlueprintIcon(string Id) {
        XLua.DelegateBridge a = __Hotfix1_GetRectBlueprintIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp36(Id);
        }
        string str;
        // String form of the enum overload. The codes PT, XY, SS and CQ give the same four icons
        // as Orid, Rare, Epic and Legend. Unknown codes, including null, give the common icon.
        switch (Id) {
        case "PT":
            str = "Icon_Blueprint_Common";
            break;
        case "XY":
            str = "Icon_Blueprint_Rare";
            break;
        case "SS":
            str = "Icon_Blueprint_Epic";
            break;
        case "CQ":
            str = "Icon_Blueprint_Legendary";
            break;
        default:
            str = "Icon_Blueprint_Common";
            break;
        }
        return str;
    }
    public static string GetLeagueIcon(int level) {
        XLua.DelegateBridge a = __Hotfix0_GetLeagueIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(level);
        }
        // Levels below 1 are raised to 1, so 0 or -3 give "League_1". There is no upper bound, so
        // level 12 gives "League_12" whether or not that sprite exists.
        level = Mathf.Max(1, level);
        return "League_" + (object)level;
    }
    public static string GetLeagueLevelIcon(int level) {
        XLua.DelegateBridge a = __Hotfix0_GetLeagueLevelIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(level);
        }
        // Same lower clamp as GetLeagueIcon, applied to the "Icon_League_level_" family.
        level = Mathf.Max(1, level);
        return "Icon_League_level_" + (object)level;
    }
    public static string GetActivityRewardIcon(string id) {
        XLua.DelegateBridge a = __Hotfix0_GetActivityRewardIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp36(id);
        }
        // ContainsKey is checked before the indexer, so an unknown id returns an empty string
        // instead of throwing. A null id still throws from the dictionary itself.
        if (UIDataUtils._activityRewardIconDic.ContainsKey(id))
            return UIDataUtils._activityRewardIconDic[id];
        return string.Empty;
    }
    public static string GetDailyLoginRwdIcon(string id) {
        XLua.DelegateBridge a = __Hotfix0_GetDailyLoginRwdIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp36(id);
        }
        // The id is split on '-' and the first segment selects the reward kind. For example,
        // "R-ZS" calls GetCurrencySprite("ZS", 1) and gets "IAP_1", and "BX-22" gives
        // "GameOver_Chest_Task_02".
        string[] strArray = id.Split('-');
        if (strArray.Length == 0)
            return string.Empty;
        switch (strArray[0]) {
        case "R":
            return UIDataUtils.GetCurrencySprite(strArray[1], 1);
        case "LT":
            // Blueprint ids use the third segment as the rarity code: "LT-x-SS" gives
            // "Icon_Blueprint_Epic". An id with fewer than three segments throws
            // IndexOutOfRangeException.
            return UIDataUtils.GetRectBlueprintIcon(strArray[2]);
        case "W1":
            // The second segment is the weapon type and the third is its number: "W1-A-3" gives
            // "A_4", because GetWeaponIconName adds 1. A non-numeric third segment makes int.Parse
            // throw FormatException.
            return UIDataUtils.GetWeaponIconName(strArray[1], int.Parse(strArray[2]));
        case "BX":
            return UIDataUtils.GetBattleChestSpriteName(int.Parse(strArray[1]));
        default:
            return string.Empty;
        }
    }
    public static string GetWifiAnimtionSprite(int index) {
        XLua.DelegateBridge a = __Hotfix0_GetWifiAnimtionSprite;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(index);
        }
        // Clamps the frame index to the four frames 0 to 3: 5 gives "wifi_3" and -1 gives
        // "wifi_0".
        index = Mathf.Clamp(index, 0, 3);
        return "wifi_" + (object)index;
    }
    public static string GetInGameTankIcon(int tankId) {
        XLua.DelegateBridge a = __Hotfix0_GetInGameTankIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(tankId);
        }
        // In-game tank icons share their name with the tank prefab, so changing either the sprite
        // or the prefab name affects both.
        return UIDataUtils.GetTankPrefabName(tankId);
    }
    public static string GetTankPrefabName(int tankId) {
        XLua.DelegateBridge a = __Hotfix0_GetTankPrefabName;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(tankId);
        }
        return CfgDataCollection.GetTankMiscCfgData(true).GetTankPrefabName(tankId);
    }
    public static Vector3 GetBubblePosition(BubbleCorner corner) {
        XLua.DelegateBridge a = __Hotfix0_GetBubblePosition;
        if (a != null) {
            return a.__Gen_Delegate_Imp43(corner);
        }
        // Positions are taken from whichever UI object the EventSystem currently has selected.
        // With nothing selected, the method returns the world origin.
        GameObject gameObject = EventSystem.current.currentSelectedGameObject;
        if (gameObject == null)
            return Vector3.zero;
        // If the selected object carries an EmptyGraphic, the Image is looked up with
        // GetComponentInParent, which checks the object itself and then its ancestors. Otherwise
        // the Image must sit on the object itself. If no Image is found, graphic is null and the
        // rectTransform access below throws.
        Graphic graphic = gameObject.GetComponent<EmptyGraphic>();
        if (graphic != null)
            graphic = gameObject.GetComponentInParent<Image>();
        else
            graphic = gameObject.GetComponent<Image>();
        Vector3[] v = new Vector3[4];
        // GetWorldCorners fills the array in the order bottom-left, top-left, top-right,
        // bottom-right.
        graphic.rectTransform.GetWorldCorners(v);
        if (corner == BubbleCorner.Center)
            return graphic.rectTransform.position;
        if (corner == BubbleCorner.Top)
            return Vector3.Lerp(v[1], v[2], 0.5f);
        // Bottom, and any other enum value, gives the midpoint of the bottom edge: (10,0) in the
        // same example.
        return Vector3.Lerp(v[0], v[3], 0.5f);
    }
    public static SignInData GetSignInData(int scheme, int day, string Id) {
        XLua.DelegateBridge a = __Hotfix0_GetSignInData;
        if (a != null) {
            return a.__Gen_Delegate_Imp44(scheme, day, Id);
        }
        // The Id has the form "<resType>:...:<count>": the last ':' segment is the count and the
        // first is the resource key. For "R-JB:100", int32 is 100 and resType is "R-JB".
        string[] strArray1 = Id.Split(':');
        // Convert.ToInt32 throws FormatException if the last segment is not numeric. An Id without
        // ':' uses the whole string as both the key and the count.
        int int32 = Convert.ToInt32(((IEnumerable<string>)strArray1).Last<string>());
        string resType = ((IEnumerable<string>)strArray1).First<string>();
        string[] strArray2 = resType.Split('-');
        // The key is split again on '-', and its first part selects which SignInData subclass is
        // built.
        switch (strArray2[0]) {
        case "R":
            // The last '-' part of the key must be a CostType member name: "R-JB" gives
            // CostType.JB. Enum.Parse throws ArgumentException for a name it does not know.
            CostType result = (CostType)Enum.Parse(typeof(CostType), ((IEnumerable<string>)strArray2).Last<string>());
            return (SignInData)new CostSignInData(scheme, resType, int32, day, result);
        case "LT":
            // Blueprint entries keep only the key and count; the rarity or tank encoded in the key
            // is not parsed here.
            return new BlueprintSignInData(scheme, resType, int32, day);
        case "BX":
            // For chests the last '-' part is the chest id: "BX-22:1" builds a BoxSignInData for
            // chest 22 with a count of 1. The chest and weapon constructors take that id first,
            // ahead of the shared arguments.
            int chestId = Convert.ToInt32(((IEnumerable<string>)strArray2).Last<string>());
            return new BoxSignInData(chestId, scheme, resType, int32, day);
        case "W1":
            int weaponId = Convert.ToInt32(((IEnumerable<string>)strArray2).Last<string>());
            return new WeaponSignInData(weaponId, scheme, resType, int32, day);
        default:
            // Any prefix other than R, LT, BX or W1 throws, so a new reward kind needs a branch
            // here before its sign-in data can be loaded.
            throw new NotImplementedException();
        }
    }
    public static void SetSignInColorAndSubTitle(SignInData signInData, out string title, out Color color) {
        XLua.DelegateBridge a = __Hotfix0_SetSignInColorAndSubTitle;
        if (a != null) {
            a.__Gen_Delegate_Imp45(signInData, out title, out color);
            return;
        }
        // Defaults are set before the type checks, so a SignInData of any other subclass comes
        // back with an empty title and white color.
        color = Color.white;
        title = string.Empty;
        if (signInData is CostSignInData) {
            // The part before ':' is the resource key, such as "R-JB". The same key feeds both the
            // localized name and GetResTextColor.
            string[] strArray = signInData.Id.Split(':');
            title = LocalizeUtils.GetResName(strArray[0]);
            color = UIDataUtils.GetResTextColor(strArray[0]);
        } else if (signInData is WeaponSignInData) {
            // Weapon and chest rewards get only a title; their color stays at the white default.
            title = LocalizeUtils.GetWeaponName((signInData as WeaponSignInData).WeaponId);
        } else if (signInData is BoxSignInData) {
            // The title comes from the language table under the key "ChestName_" plus the chest
            // id, for example "ChestName_22".
            title = LanguageManager.GetValue("ChestName_" + (object)(signInData as BoxSignInData).ChestId);
        } else if (signInData is BlueprintSignInData) {
            string[] strArray = signInData.Id.Split(':');
            title = LocalizeUtils.GetResName(strArray[0]);
            // Blueprint keys start with "LT", so GetResTextColor matches none of its cases and
            // returns white; only the title differs from the default.
            color = UIDataUtils.GetResTextColor(strArray[0]);
        }
    }
    public static Color GetResTextColor(string resKey) {
        XLua.DelegateBridge a = __Hotfix0_GetResTextColor;
        if (a != null) {
            return a.__Gen_Delegate_Imp46(resKey);
        }
        // Keys are the full resource keys used in sign-in ids. "R-JB" and "R-ZS" get tinted
        // colors: 245/255 is about 0.96 per channel after conversion. "R-LJ" and every unknown key
        // get white.
        switch (resKey) {
        case "R-JB":
            return (Color)new Color32((byte)245, (byte)229, (byte)101, (byte)byte.MaxValue);
        case "R-ZS":
            return (Color)new Color32((byte)98, (byte)216, (byte)238, (byte)byte.MaxValue);
        case "R-LJ":
            return Color.white;
        default:
            return Color.white;
        }
    }
    public static string GetTeamAvatar(string teamAvatar) {
        XLua.DelegateBridge a = __Hotfix0_GetTeamAvatar;
        if (a != null) {
            return a.__Gen_Delegate_Imp36(teamAvatar);
        }
        // Only three-character ids are padded: "123" becomes "0123". Shorter or longer ids, as
        // well as null or empty ones, are returned unchanged.
        if (!string.IsNullOrEmpty(teamAvatar) && teamAvatar.Length == 3)
            teamAvatar = teamAvatar.PadLeft(4, '0');
        return teamAvatar;
    }
    public static string GetGarageAttrIcon(TankAttrType attrType) {
        XLua.DelegateBridge a = __Hotfix0_GetGarageAttrIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp47(attrType);
        }
        // Five tank attributes have an icon; any other attribute returns an empty string.
        switch (attrType) {
        case TankAttrType.Damage:
            return "Icon_Damage";
        case TankAttrType.HP:
            return "Icon_Hp";
        case TankAttrType.RateOfFire:
            return "Icon_LoadingSpeed";
        case TankAttrType.MaxSpeed:
            return "Icon_DrivingSpeed";
        case TankAttrType.MaxAngularVelocity:
            return "Icon_TurningSpeed";
        default:
            return string.Empty;
        }
    }
    public static string GetLoadingLogo() {
        XLua.DelegateBridge a = __Hotfix0_GetLoadingLogo;
        if (a != null) {
            return a.__Gen_Delegate_Imp48();
        }
        // Both Chinese and ChineseSimplified select the simplified logo. They are checked before
        // ChineseTraditional, and every other language falls through to the English logo.
        if (MonoSingleton<LanguageManager>.Inst.CurrentLanguage == SystemLanguage.Chinese || MonoSingleton<LanguageManager>.Inst.CurrentLanguage == SystemLanguage.ChineseSimplified)
            return "Logo_SCH";
        if (MonoSingleton<LanguageManager>.Inst.CurrentLanguage == SystemLanguage.ChineseTraditional)
            return "Logo_TCH";
        return "Logo_EN";
    }
    public static string GetTankSliderFillIcon(int tankId) {
        XLua.DelegateBridge a = __Hotfix0_GetTankSliderFillIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(tankId);
        }
        // Gathers the tank's current level, whether that level is maxed, the blueprints owned and
        // the blueprints needed for the next level, to choose a fill color for the progress bar.
        int tankLevel = MonoSingleton<TankInfoManager>.Inst.GetTankLevel(tankId);
        bool flag1 = ProfileMgr.TankLevelProfile.IsLevelFull(tankId);
        int ownBlueprint = ProfileMgr.BlueprintProfile.GetOwnBlueprint(tankId);
        int needBp = MonoSingleton<TankInfoManager>.Inst.GetNeedBp(tankId, tankLevel);
        bool flag2 = MonoSingleton<TankInfoManager>.Inst.IsOwned(tankId);
        bool flag3 = false;
        // Having enough blueprints means owned blueprints are at least the number needed. For
        // example, 30 owned against 20 needed qualifies, and exactly 20 also does.
        if (ownBlueprint >= needBp)
            flag3 = true;
        // A maxed level wins first: yellow is returned even if the other checks would also pass.
        if (flag1)
            return "Pb_Big_Yellow";
        // Green needs enough blueprints and ownership of the tank: 30 of 20 blueprints on a tank
        // not yet owned still gives blue.
        if (flag3 && flag2)
            return "Pb_Big_Green";
        return "Pb_Big_Blue";
    }
    public static string GetBpSliderFillIcon(int stateId) {
        XLua.DelegateBridge a = __Hotfix0_GetBpSliderFillIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(stateId);
        }
        // State 2 and above are yellow, 1 is green, and 0 or negative is blue. These fill names
        // are the same three that GetTankSliderFillIcon uses.
        if (stateId >= 2)
            return "Pb_Big_Yellow";
        if (stateId == 1)
            return "Pb_Big_Green";
        return "Pb_Big_Blue";
    }
    public static string GetBpSliderHandleIcon(int stateId) {
        XLua.DelegateBridge a = __Hotfix0_GetBpSliderHandleIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(stateId);
        }
        // Only state 1 gets the green arrow. Every other state, including the 2 that turns the
        // fill yellow, gets the blue arrow.
        if (stateId == 1)
            return "Arrow_Green";
        return "Arrow_Blue";
    }
    public static Color GetTankBottomColor(TankRarity tr) {
        XLua.DelegateBridge a = __Hotfix0_GetTankBottomColor;
        if (a != null) {
            return a.__Gen_Delegate_Imp49(tr);
        }
        // Orid, None and any unlisted rarity share the light grey default, 204 on each color
        // channel.
        switch (tr) {
        case TankRarity.Rare:
            return (Color)new Color32((byte)140, (byte)200, (byte)80, (byte)byte.MaxValue);
        case TankRarity.Epic:
            return (Color)new Color32((byte)90, (byte)185, (byte)byte.MaxValue, (byte)byte.MaxValue);
        case TankRarity.Legend:
            return (Color)new Color32((byte)byte.MaxValue, (byte)160, (byte)40, (byte)byte.MaxValue);
        default:
            return (Color)new Color32((byte)204, (byte)204, (byte)204, (byte)byte.MaxValue);
        }
    }
    public static string GetBtnIconName(bool active) {
        XLua.DelegateBridge a = __Hotfix0_GetBtnIconName;
        if (a != null) {
            return a.__Gen_Delegate_Imp50(active);
        }
        // True gives the green button sprite and false the grey one.
        return active ? "H_BTN_Green" : "H_BTN_Gray";
    }
    public static string GetModuleIcon(TankType tankType, TankSubassemblyType subAssemblyType, int techPos) {
        XLua.DelegateBridge a = __Hotfix0_GetModuleIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp51(tankType, subAssemblyType, techPos);
        }
        // The module type depends on the tank type, the subassembly and the tech position, and is
        // resolved by TankInfoManager. techIconNames then maps it to a sprite. Several module
        // types share a sprite; B4 and C4, for example, both use "Submodule_09".
        TankModuleType tankModuleType = MonoSingleton<TankInfoManager>.Inst.GetTankModuleType(tankType, subAssemblyType, techPos);
        if (UIDataUtils.techIconNames.ContainsKey(tankModuleType))
            return UIDataUtils.techIconNames[tankModuleType];
        return string.Empty;
    }
    public static string GetTankSubassemblyIcon(TankSubassemblyType t) {
        XLua.DelegateBridge a = __Hotfix0_GetTankSubassemblyIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp52(t);
        }
        // Only the five subassemblies in the table have icons; others return an empty string.
        if (UIDataUtils.subassemblyIconNames.ContainsKey(t))
            return UIDataUtils.subassemblyIconNames[t];
        return string.Empty;
    }
    public static string GetRankIconName(int rank) {
        XLua.DelegateBridge a = __Hotfix0_GetRankIconName;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(rank);
        }
        // Only ranks 1 to 3 have a badge: rank 2 gives "NO.2", and 0, negative ranks or 4 and
        // above give an empty string.
        if (rank > 3 || rank <= 0)
            return string.Empty;
        return "NO." + (object)rank;
    }
    public static string GetRankItemBottomIcon(int rank, int id) {
        XLua.DelegateBridge a = __Hotfix0_GetRankItemBottomIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp53(rank, id);
        }
        // The current user's row is highlighted before the parity check, so it never uses the
        // alternating row sprites.
        if (id == UserProfile.Inst.id)
            return "ClickableItem_3";
        // Other rows alternate by parity: even ranks use sprite 2 and odd ranks sprite 1. A
        // negative odd rank has a remainder of -1 and so also gets sprite 1.
        if (rank % 2 == 0)
            return "ClickableItem_2";
        return "ClickableItem_1";
    }
    public static string GetTeamRankItemBottomIcon(int rank, int teamId) {
        XLua.DelegateBridge a = __Hotfix0_GetTeamRankItemBottomIcon;
        if (a != null) {
            return a.__Gen_Delegate_Imp53(rank, teamId);
        }
        // The teamId > 0 guard keeps rows with team id 0 from being highlighted when the user's
        // own TeamId is also 0.
        if (teamId > 0 && teamId == UserProfile.Inst.TeamId)
            return "ClickableItem_3";
        if (rank % 2 == 0)
            return "ClickableItem_2";
        return "ClickableItem_1";
    }
    public static string GetDailyGiftIconName(string rewardType, DailyGiftType giftType) {
        XLua.DelegateBridge a = __Hotfix0_GetDailyGiftIconName;
        if (a != null) {
            return a.__Gen_Delegate_Imp54(rewardType, giftType);
        }
        switch (giftType) {
        case DailyGiftType.Blueprint:
            int result = -1;
            // The second '-' segment of rewardType is parsed as a tank id. When the parse fails,
            // TryParse sets result to 0, overwriting the -1 it started with. A rewardType without
            // '-' throws IndexOutOfRangeException.
            int.TryParse(rewardType.Split('-')[1], out result);
            // The tank id is turned into a rarity from the tank config, and the rarity into the
            // matching rectangular blueprint icon.
            TankRarity tankRarity = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankRarity(result);
            return UIDataUtils.GetRectBlueprintIcon(tankRarity);
        case DailyGiftType.Chest:
            return "Chest_Task_01";
        case DailyGiftType.GenResource:
            // Uses the string overload with type 0, so rewardType must be a bare code such as
            // "JB". A key like "R-JB" matches no case and returns an empty string.
            return UIDataUtils.GetCurrencySprite(rewardType);
        default:
            // Gift types without a branch return null, not an empty string.
            return (string)null;
        }
    }
    public static string GetPropIconName(int propId) {
        XLua.DelegateBridge a = __Hotfix0_GetPropIconName;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(propId);
        }
        // Unknown prop ids fall back to prop 1's icon ("Item_Tank_01"). That fallback depends on
        // key 1 staying in propIconDic; without it the indexer would throw.
        if (UIDataUtils.propIconDic.ContainsKey(propId))
            return UIDataUtils.propIconDic[propId];
        return UIDataUtils.propIconDic[1];
    }
    public static string GetInGamePropIconName(int propId) {
        XLua.DelegateBridge a = __Hotfix0_GetInGamePropIconName;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(propId);
        }
        // Adds the in-game prefix to the plain prop icon, including the fallback: prop 99 gives
        // "InGame_Item_Tank_01".
        return "InGame_" + UIDataUtils.GetPropIconName(propId);
    }
    public static string GetWeaponIconName(string type, int weaponId) {
        XLua.DelegateBridge a = __Hotfix0_GetWeaponIconName;
        if (a != null) {
            return a.__Gen_Delegate_Imp42(type, weaponId);
        }
        // The weapon id is zero-based but the sprite suffix is one-based: ("A", 0) gives "A_1".
        return type + "_" + (object)(weaponId + 1);
    }
    public static string GetInGameWeaponIconName(string type, int weaponId) {
        XLua.DelegateBridge a = __Hotfix0_GetInGameWeaponIconName;
        if (a != null) {
            return a.__Gen_Delegate_Imp42(type, weaponId);
        }
        // Adds the in-game prefix to GetWeaponIconName's result, so the same +1 offset applies:
        // ("A", 2) gives "InGame_A_3".
        return "InGame_" + UIDataUtils.GetWeaponIconName(type, weaponId);
    }
    public static string GetEquipIconName(TurretTreeNode treeNode, int turretNum = -1) {
        XLua.DelegateBridge a = __Hotfix0_GetEquipIconName;
        if (a != null) {
            return a.__Gen_Delegate_Imp42(treeNode, turretNum);
        }
        int num = treeNode.Id;
        // For barrels the node id is ignored and the turret count picks the variant: 2 or more
        // gives 2, and anything less, including the default -1, gives 1.
        if (treeNode.NodeType == TurretTreeNodeType.Barrel) {
            if (turretNum >= 2)
                num = 2;
            else
                num = 1;
        }
        // Every node type is capped at variant 2 from above but not from below: id 5 gives "_02"
        // and id 0 gives "_00".
        if (num > 2)
            num = 2;
        // The "_0" literal gives two digits only because the number is at most 2. A barrel with
        // turretNum -1 gives "Equipment_Barrel_01".
        return "Equipment_" + (object)treeNode.NodeType + "_0" + (object)num;
    }
    public static Color GetEquipBottomColor(int rarity) {
        XLua.DelegateBridge a = __Hotfix0_GetEquipBottomColor;
        if (a != null) {
            return a.__Gen_Delegate_Imp35(rarity);
        }
        // Rarity is clamped to 1..4 and then moved to a zero-based index into the four
        // barrelBottomColors: 0 gives index 0 and 9 gives index 3.
        rarity = Mathf.Clamp(rarity, 1, 4);
        return UIDataUtils.barrelBottomColors[rarity - 1];
    }
    public static List<string> GetPropAnimIcons(int propId) {
        XLua.DelegateBridge a = __Hotfix0_GetPropAnimIcons;
        if (a != null) {
            return a.__Gen_Delegate_Imp55(propId);
        }
        // A new list is built on each call, so callers may change it freely. Prop ids other than
        // 1, 2 and 3 get an empty list.
        List<string> list = new List<string>();
        if (propId == 1 || propId == 2) {
            // Props 1 and 2 use a four-frame sequence, 1, 2, 1, 3, that shows frame 1 twice.
            list.Add("Prop_" + (object)propId + "_1");
            list.Add("Prop_" + (object)propId + "_2");
            list.Add("Prop_" + (object)propId + "_1");
            list.Add("Prop_" + (object)propId + "_3");
        } else if (propId == 3) {
            // Prop 3 plays its three frames once each, in order.
            list.Add("Prop_" + (object)propId + "_1");
            list.Add("Prop_" + (object)propId + "_2");
            list.Add("Prop_" + (object)propId + "_3");
        }
        return list;
    }
    public static string GetEquipBottomSprite(TurretTreeNodeType turretTreeNodeType, int rarity = 0) {
        XLua.DelegateBridge a = __Hotfix0_GetEquipBottomSprite;
        if (a != null) {
            return a.__Gen_Delegate_Imp56(turretTreeNodeType, rarity);
        }
        // Rarity is clamped to 1..3 and then decremented to an index of 0 to 2 for
        // barrelBottomSprite. The default of 0 therefore selects the first turret background.
        rarity = Mathf.Clamp(rarity, 1, 3);
        --rarity;
        // Only Turret nodes use rarity. Armor has a fixed background, and Barrel and any other
        // node type share the barrel background.
        switch (turretTreeNodeType) {
        case TurretTreeNodeType.Armor:
            return "Equipment_Armor_BKG";
        case TurretTreeNodeType.Barrel:
            return "Equipment_Barrel_BKG";
        case TurretTreeNodeType.Turret:
            return UIDataUtils.barrelBottomSprite[rarity];
        default:
            return "Equipment_Barrel_BKG";
        }
    }
    public static string GetPaintingIconName(int coatId) {
        XLua.DelegateBridge a = __Hotfix0_GetPaintingIconName;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(coatId);
        }
        // Ids are zero-padded to at least two characters: 7 gives "Painting_07" and 123 gives
        // "Painting_123". A negative id becomes "-1", which is already two characters, so it gives
        // "Painting_-1".
        return "Painting_" + (object)coatId.ToString().PadLeft(2, '0');
    }
    public static string GetTankUnlockOrNewBKG(int markId) {
        XLua.DelegateBridge a = __Hotfix0_GetTankUnlockOrNewBKG;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(markId);
        }
        // Mark 0 gets the first background, marks 1 and 2 share the second, and any other mark
        // returns an empty string.
        switch (markId) {
        case 0:
            return "Mark_New_" + (object)0;
        case 1:
            return "Mark_New_" + (object)1;
        case 2:
            return "Mark_New_" + (object)1;
        default:
            return string.Empty;
        }
    }
    public static Color GetTankLevelColor(TankRarity rarity) {
        XLua.DelegateBridge a = __Hotfix0_GetTankLevelColor;
        if (a != null) {
            return a.__Gen_Delegate_Imp49(rarity);
        }
        // A level-text color per rarity, using different values from GetTankBottomColor. Rarities
        // not listed here, such as None, get white.
        switch (rarity) {
        case TankRarity.Orid:
            return (Color)new Color32((byte)181, (byte)194, (byte)197, (byte)byte.MaxValue);
        case TankRarity.Rare:
            return (Color)new Color32((byte)171, (byte)208, (byte)113, (byte)byte.MaxValue);
        case TankRarity.Epic:
            return (Color)new Color32((byte)118, (byte)195, (byte)240, (byte)byte.MaxValue);
        case TankRarity.Legend:
            return (Color)new Color32((byte)236, (byte)201, (byte)116, (byte)byte.MaxValue);
        default:
            return Color.white;
        }
    }
    public static string GetChestBase(int chestID) {
        XLua.DelegateBridge a = __Hotfix0_GetChestBase;
        if (a != null) {
            return a.__Gen_Delegate_Imp39(chestID);
        }
        // Only chest ids 51 to 53 have a base sprite; any other chest returns an empty string.
        switch (chestID) {
        case 51:
            return "Chest_Base_1";
        case 52:
            return "Chest_Base_2";
        case 53:
            return "Chest_Base_3";
        default:
            return string.Empty;
        }
    }
    /// <summary>
    /// Task chests 21 to 28 map to task sprites 01 to 08, while ids 1 to 6 map two steps higher, to
    /// 03 to 08. Store ids 51 to 53 reuse the store chest sprites.
    /// </summary>
    private static Dictionary<int, string> battleChestSpriteNameDic = new Dictionary<int, string>() {
        { 21, "GameOver_Chest_Task_01" },
        { 22, "GameOver_Chest_Task_02" },
        { 23, "GameOver_Chest_Task_03" },
        { 24, "GameOver_Chest_Task_04" },
        { 25, "GameOver_Chest_Task_05" },
        { 26, "GameOver_Chest_Task_06" },
        { 27, "GameOver_Chest_Task_07" },
        { 28, "GameOver_Chest_Task_08" },
        { 1, "GameOver_Chest_Task_03" },
        { 2, "GameOver_Chest_Task_04" },
        { 3, "GameOver_Chest_Task_05" },
        { 4, "GameOver_Chest_Task_06" },
        { 5, "GameOver_Chest_Task_07" },
        { 6, "GameOver_Chest_Task_08" },
        { 9, "GameOver_Chest_Task_01" },
        { 2002, "GameOver_Chest_Task_01" },
        { 2003, "GameOver_Chest_Task_01" },
        { 2004, "GameOver_Chest_Task_01" },
        { 2005, "GameOver_Chest_Task_02" },
        { 51, "Chest_Store_01" },
        { 52, "Chest_Store_02" },
        { 53, "Chest_Store_03" },
        { 101, "Store_Events" },
        { 102, "Store_Events" },
        { 103, "Store_Events" },
        { 104, "Store_Events" },
        { 201, "Chest_Team" },
        { 301, "Chest_League" }
    };
    /// <summary>
    /// Keeps the same keys as battleChestSpriteNameDic, without the "GameOver_" prefix on the task
    /// sprites. An id added to one table and not the other gives inconsistent sprites between the
    /// two lookups.
    /// </summary>
    private static Dictionary<int, string> bigChestDic = new Dictionary<int, string>() {
        { 21, "Chest_Task_01" },
        { 22, "Chest_Task_02" },
        { 23, "Chest_Task_03" },
        { 24, "Chest_Task_04" },
        { 25, "Chest_Task_05" },
        { 26, "Chest_Task_06" },
        { 27, "Chest_Task_07" },
        { 28, "Chest_Task_08" },
        { 1, "Chest_Task_03" },
        { 2, "Chest_Task_04" },
        { 3, "Chest_Task_05" },
        { 4, "Chest_Task_06" },
        { 5, "Chest_Task_07" },
        { 6, "Chest_Task_08" },
        { 9, "Chest_Task_01" },
        { 2002, "Chest_Task_01" },
        { 2003, "Chest_Task_01" },
        { 2004, "Chest_Task_01" },
        { 2005, "Chest_Task_02" },
        { 51, "Chest_Store_01" },
        { 52, "Chest_Store_02" },
        { 53, "Chest_Store_03" },
        { 101, "Store_Events" },
        { 102, "Store_Events" },
        { 103, "Store_Events" },
        { 104, "Store_Events" },
        { 201, "Chest_Team" },
        { 301, "Chest_League" }
    };
    /// <summary>
    /// Keyed by store slot 1 to 3, not by the 51 to 53 ids used in the chest tables above.
    /// </summary>
    private static Dictionary<int, string> storeChestSpriteNameDic = new Dictionary<int, string>() {
        { 1, "Chest_Store_01" },
        { 2, "Chest_Store_02" },
        { 3, "Chest_Store_03" }
    };
    /// <summary>
    /// Has an entry for every rarity GetTankRarityColor32 is expected to receive, including None,
    /// because that method uses the throwing indexer.
    /// </summary>
    private static Dictionary<TankRarity, Color32> tankRarityColor32 = new Dictionary<TankRarity, Color32>() {
        { TankRarity.Orid, new Color32((byte)155, (byte)162, (byte)163, (byte)byte.MaxValue) },
        { TankRarity.Rare, new Color32((byte)140, (byte)165, (byte)110, (byte)byte.MaxValue) },
        { TankRarity.Epic, new Color32((byte)95, (byte)150, (byte)180, (byte)byte.MaxValue) },
        { TankRarity.Legend, new Color32((byte)180, (byte)155, (byte)90, (byte)byte.MaxValue) },
        { TankRarity.None, new Color32((byte)168, (byte)168, (byte)142, (byte)byte.MaxValue) }
    };
    /// <summary>
    /// Three shades read by GetFriendlyColor, at indexes 0 to 2. The order sets which index gives
    /// which shade.
    /// </summary>
    private static readonly Color32[] FriendlyColor = new Color32[] {
        new Color32((byte)90, (byte)245, (byte)byte.MaxValue, (byte)byte.MaxValue),
        new Color32((byte)85, (byte)205, (byte)245, (byte)byte.MaxValue),
        new Color32((byte)50, (byte)120, (byte)150, (byte)byte.MaxValue)
    };
    /// <summary>
    /// Three shades read by GetEnemyColor at indexes 0 to 2. The first two are identical, so index
    /// 0 and index 1 look the same.
    /// </summary>
    private static readonly Color32[] EnemyColor = new Color32[] {
        new Color32((byte)240, (byte)70, (byte)45, (byte)byte.MaxValue),
        new Color32((byte)240, (byte)70, (byte)45, (byte)byte.MaxValue),
        new Color32((byte)165, (byte)40, (byte)30, (byte)byte.MaxValue)
    };
    /// <summary>
    /// The "R-" keys give the same sprites as GetCurrencySprite with type 0. The
    /// underscore-prefixed keys map directly to named item sprites.
    /// </summary>
    private static Dictionary<string, string> _activityRewardIconDic = new Dictionary<string, string>() {
        { "R-JB", "Icon_Gold" },
        { "R-ZS", "Icon_Diamond" },
        { "R-LJ", "Icon_Part" },
        { "_R11", "R11_Firecrackers" },
        { "_R15", "R15_SpringTree" },
        { "_R16", "R16_Rose" },
        { "_R17", "R17_Snow" },
        { "_R18", "R18_ChristmasTree" },
        { "_R19", "R19_PaintedEgg" },
        { "_R20", "R20_Pumpkin" },
        { "_R21", "R21_Turkey" },
        { "_R22", "R22_Rabbit" },
        { "_R23", "R23_RicePudding" },
        { "_R24", "R24_81Badge" },
        { "_R25", "R25_MoonCake" }
    };
    /// <summary>
    /// Read only through GetModuleIcon. Module types without a key here give an empty icon name.
    /// </summary>
    private static Dictionary<TankModuleType, string> techIconNames = new Dictionary<TankModuleType, string>() {
        { TankModuleType.A1, "Submodule_01" },
        { TankModuleType.A2, "Submodule_02" },
        { TankModuleType.A3, "Submodule_21" },
        { TankModuleType.A4, "Submodule_04" },
        { TankModuleType.A5, "Submodule_05" },
        { TankModuleType.B1, "Submodule_19" },
        { TankModuleType.B2, "Submodule_07" },
        { TankModuleType.B3, "Submodule_08" },
        { TankModuleType.B4, "Submodule_09" },
        { TankModuleType.C1, "Submodule_10" },
        { TankModuleType.C2, "Submodule_11" },
        { TankModuleType.C3, "Submodule_12" },
        { TankModuleType.C4, "Submodule_09" },
        { TankModuleType.C5, "Submodule_11" },
        { TankModuleType.C6, "Submodule_13" },
        { TankModuleType.C7, "Submodule_20" },
        { TankModuleType.D1, "Submodule_14" },
        { TankModuleType.D2, "Submodule_15" },
        { TankModuleType.D3, "Submodule_08" },
        { TankModuleType.D4, "Submodule_16" },
        { TankModuleType.D5, "Submodule_15" },
        { TankModuleType.E1, "Submodule_17" },
        { TankModuleType.E2, "Submodule_16" },
        { TankModuleType.E3, "Submodule_10" },
        { TankModuleType.E4, "Submodule_06" },
        { TankModuleType.E5, "Submodule_18" }
    };
    private static Dictionary<TankSubassemblyType, string> subassemblyIconNames = new Dictionary<TankSubassemblyType, string>() {
        { TankSubassemblyType.Weapon, "Modules_Barrel" },
        { TankSubassemblyType.Turret, "Modules_Turret" },
        { TankSubassemblyType.CarBody, "Modules_Body" },
        { TankSubassemblyType.Engine, "Modules_Engine" },
        { TankSubassemblyType.Track, "Modules_Track" }
    };
    /// <summary>
    /// Key 1 is also the fallback that GetPropIconName uses for unknown props, so it must stay in
    /// this table.
    /// </summary>
    private static Dictionary<int, string> propIconDic = new Dictionary<int, string>() {
        { 1, "Item_Tank_01" },
        { 2, "Item_Tank_02" },
        { 3, "Item_Tank_03" },
        { 51, "Item_Members_01" },
        { 52, "Item_Members_02" },
        { 53, "Item_Members_03" }
    };
    /// <summary>
    /// Four colors indexed by clamped rarity minus one in GetEquipBottomColor. The list length has
    /// to match that clamp's upper bound of 4.
    /// </summary>
    private static List<Color> barrelBottomColors = new List<Color>() {
        (Color)new Color32((byte)115, (byte)125, (byte)140, (byte)byte.MaxValue),
        (Color)new Color32((byte)135, (byte)160, (byte)110, (byte)byte.MaxValue),
        (Color)new Color32((byte)100, (byte)145, (byte)205, (byte)byte.MaxValue),
        (Color)new Color32((byte)245, (byte)145, (byte)70, (byte)byte.MaxValue)
    };
    /// <summary>
    /// Three backgrounds indexed by clamped rarity minus one in GetEquipBottomSprite. The length
    /// has to match that clamp's upper bound of 3.
    /// </summary>
    private static List<string> barrelBottomSprite = new List<string>() {
        "Equipment_Turret_01_BKG",
        "Equipment_Turret_02_BKG",
        "Equipment_Turret_03_BKG"
    };
    /// <summary>
    /// Selects a point on the selected control for GetBubblePosition. Bottom has no branch of its
    /// own, so it is handled by the final return like any other value besides Center and Top.
    /// </summary>
    public enum BubbleCorner : int {
        Center = 0,
        Top = 1,
        Bottom = 2,
    }
}
