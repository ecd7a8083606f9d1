/*
 * Stores per-user values in player prefs under keys prefixed with UserProfile.Inst.id. These
 * values are a token, the active tank id, two day markers and several string records.
 * ImportLocalUserData must run to load and validate the active tank and the day fields; until then
 * Day and EventDay return null, and ActiveTank falls back to a prefs read. Prop, Tank, Bulletin
 * and Coat cache the stored string on their first non-empty read. Token and VungleShowRecord read
 * prefs on every call. Setters write through Prefs, and Save flushes it. Each member defers to its
 * static XLua DelegateBridge field when that field is set.
 */
using System.Runtime;
using UnityEngine;
using MiniJSON;
using UnityEngine.UI;
using DG.Tweening;
using XLua;

public class LocalUserProfile : ILocalUserProfile
{
    // 玩家默认为1号坦克
    private const int DefaultTankId = 1;

    /// <summary>
    /// Zero until ImportLocalUserData or the setter assigns it; the ActiveTank getter treats zero
    /// or less as not loaded.
    /// </summary>
    private int _activeTank;

    /// <summary>
    /// Created once in the constructor with MakeKey, and every read and write in this class goes
    /// through it.
    /// </summary>
    private PlayerPrefsWithKeyWrapper _prefs;


    /// <summary>
    /// Filled only by ImportLocalUserData or the setters.
    /// </summary>
    private string _day;
    private string _eventDay;

    /// <summary>
    /// These four fields are lazy caches; null or empty means not loaded, so a stored empty string
    /// is read again from prefs on every get.
    /// </summary>
    private string _prop;
    private string _tank;
    private string _bulletin;
    private string _coat;

    public LocalUserProfile()
    {
        // This assignment goes through the Prefs setter and its own bridge check. It runs before
        // the constructor bridge is checked.
        Prefs = new PlayerPrefsWithKeyWrapper(MakeKey);
        if (null != _c__Hotfix0_ctor)
        {
            _c__Hotfix0_ctor.__Gen_Delegate_Imp21(this);
            return;
        }

    }

    public PlayerPrefsWithKeyWrapper Prefs
	{
		get
		{
            if (null != __Hotfix0_get_Prefs)
            {
                return __Hotfix0_get_Prefs.__Gen_Delegate_Imp632(this);
            }

            return _prefs;
        }
		private set
		{
            if (null != __Hotfix0_set_Prefs)
            {
                __Hotfix0_set_Prefs.__Gen_Delegate_Imp17(this, value);
                return;
            }

            _prefs = value;
        }
	}

    public void Save()
    {
        if (null != __Hotfix0_Save)
        {
            __Hotfix0_Save.__Gen_Delegate_Imp21(this);
            return;
        }

        // The setters below only write through Prefs, and this is the one place here that calls
        // its Save.
        Prefs.Save();
    }

    public void ImportLocalUserData()
    {
        if (null != __Hotfix0_ImportLocalUserData)
        {
            __Hotfix0_ImportLocalUserData.__Gen_Delegate_Imp21(this);
            return;
        }

        // Stored ids are validated below before use, so an id saved earlier that is no longer
        // valid is not kept.
        _activeTank = Prefs.GetInt("ActiveTankId", DefaultTankId);

        bool isActiveTankValid = true;

        // The config check comes first, so an id unknown to the config fails whether or not it is
        // owned.
        if (!CfgDataCollection.GetTankEtcInfoCfgData(true).IsValidTankId(_activeTank))
        {
            isActiveTankValid = false;
        }

            // 以后可能活跃tank会与玩家拥有的Tank脱钩，在此逻辑后需重新处理
        if (_activeTank != DefaultTankId && isActiveTankValid && !ProfileMgr.TankProfile.IsOwned(_activeTank))
        {
            // This test is reached only for a non-default id that the config accepts, so tank 1 is
            // never rejected for not being owned.
            isActiveTankValid = false;
        }

            // 读取出来的活跃tank不合法，需重设默认值
        if (!isActiveTankValid)
        {
            // Example: a stored id 7 that the config accepts but the player does not own is reset
            // to 1 and written back, so the next import reads 1. An invalid default id also lands
            // here and is set to 1 again.
            _activeTank = DefaultTankId;
            Prefs.SetInt("ActiveTankId", _activeTank);
        }

        // Read without a default, so the result for a missing key depends on the wrapper's
        // GetString.
        _day = Prefs.GetString("Day");
        _eventDay = Prefs.GetString("EventDay");
    }


    public string Token
    {
        get
        {
            if (null != __Hotfix0_get_Token)
            {
                return __Hotfix0_get_Token.__Gen_Delegate_Imp36(this);
            }

            // Not cached; every read goes to prefs, and a missing token reads as an empty string.
            return Prefs.GetString("Token", string.Empty);
        }
        set
        {
            if (null != __Hotfix0_set_Token)
            {
                __Hotfix0_set_Token.__Gen_Delegate_Imp17(this, value);
                return;
            }

            Prefs.SetString("Token", value);
        }
    }

    public int ActiveTank
    {
        get
        {
            if (null != __Hotfix0_get_ActiveTank)
            {
                return __Hotfix0_get_ActiveTank.__Gen_Delegate_Imp69(this);
            }

            // Before import _activeTank is 0, so this reads the stored id and falls back to 1;
            // after import the validated field is used.
            return _activeTank > 0 ? _activeTank : Prefs.GetInt("ActiveTankId", DefaultTankId);
        }
        set
        {
            if (null != __Hotfix0_set_ActiveTank)
            {
                __Hotfix0_set_ActiveTank.__Gen_Delegate_Imp74(this, value);
                return;
            }

            _activeTank = value;
            // The setter does not validate; the next ImportLocalUserData checks the id again.
            Prefs.SetInt("ActiveTankId", _activeTank);
        }
    }

    public string Day
    {
        get
        {
            if (null != __Hotfix0_get_Day)
            {
                return __Hotfix0_get_Day.__Gen_Delegate_Imp36(this);
            }

            return _day;
        }
        set
        {
            if (null != __Hotfix0_set_Day)
            {
                __Hotfix0_set_Day.__Gen_Delegate_Imp17(this, value);
                return;
            }

            _day = value;
            Prefs.SetString("Day", _day);
        }
    }

    public string EventDay
    {
        get
        {
            if (null != __Hotfix0_get_EventDay)
            {
                return __Hotfix0_get_EventDay.__Gen_Delegate_Imp36(this);
            }

            return _eventDay;
        }
        set
        {
            if (null != __Hotfix0_set_EventDay)
            {
                __Hotfix0_set_EventDay.__Gen_Delegate_Imp17(this, value);
                return;
            }

            _eventDay = value;
            Prefs.SetString("EventDay", _eventDay);
        }
    }

    private static string MakeKey(string key)
    {
        if (null != __Hotfix0_MakeKey)
        {
            // This bridge is static and gets only the key, with no instance.
            return __Hotfix0_MakeKey.__Gen_Delegate_Imp36(key);
        }

        // An id of 0 counts as unset. The bare key is then logged and returned, so values written
        // at that point go to an unprefixed key, not the one used once the id is set.
        if (UserProfile.Inst.id != 0)
        {
            return UserProfile.Inst.id + "_" + key;
        }

        Debug.LogError("Id is not set " + key);
        return key;
    }


    public string Prop
	{
		get
		{
            if (null != __Hotfix0_get_Prop)
            {
                return __Hotfix0_get_Prop.__Gen_Delegate_Imp36(this);
            }


            if (string.IsNullOrEmpty(_prop))
            {
                string str;
                // Example: with _prop empty and "abc" stored, this caches "abc" and returns it,
                // and later gets skip prefs until the setter changes it.
                _prop = str = Prefs.GetString("Prop", string.Empty);
                return str; 
            }

            return _prop;
        }
		set
		{
            if (null != __Hotfix0_set_Prop)
            {
                __Hotfix0_set_Prop.__Gen_Delegate_Imp17(this, value);
                return;
            }

            _prop = value;
            Prefs.SetString("Prop", _prop);
        }
	}
    public string Tank
    {
        get
        {
            if (null != __Hotfix0_get_Tank)
            {
                return __Hotfix0_get_Tank.__Gen_Delegate_Imp36(this);
            }


            if (string.IsNullOrEmpty(_tank))
            {
                string str;
                // Same lazy caching as Prop, under the "Tank" key.
                _tank = str = Prefs.GetString("Tank", string.Empty);
                return str; 
            }

            return _tank;
        }
        set
        {
            if (null != __Hotfix0_set_Tank)
            {
                __Hotfix0_set_Tank.__Gen_Delegate_Imp17(this, value);
                return;
            }

            _tank = value;
            Prefs.SetString("Tank", _tank);
        }
    }
    public string Bulletin
    {
        get
        {
            if (null != __Hotfix0_get_Bulletin)
            {
                return __Hotfix0_get_Bulletin.__Gen_Delegate_Imp36(this);
            }


            if (string.IsNullOrEmpty(_bulletin))
            {
                string str;
                // Same lazy caching as Prop, under the "Bulletin" key.
                _bulletin = str = Prefs.GetString("Bulletin", string.Empty);
                return str; 
            }

            return _bulletin;
        }
        set
        {
            if (null != __Hotfix0_set_Bulletin)
            {
                __Hotfix0_set_Bulletin.__Gen_Delegate_Imp17(this, value);
                return;
            }

            _bulletin = value;
            Prefs.SetString("Bulletin", _bulletin);
        }
    }
    public string Coat
    {
		get
        {
            if (null != __Hotfix0_get_Coat)
            {
                return __Hotfix0_get_Coat.__Gen_Delegate_Imp36(this);
            }


            if (string.IsNullOrEmpty(_coat))
            {
                string str;
                // Same lazy caching as Prop, under the "Coat" key.
                _coat = str = Prefs.GetString("Coat", string.Empty);
                return str; 
            }

            return _coat;
		}
        set
        {
            if (null != __Hotfix0_set_Coat)
            {
                __Hotfix0_set_Coat.__Gen_Delegate_Imp17(this, value);
                return;
            }

            _coat = value;
            Prefs.SetString("Coat", _coat);
        }
    }

    public string VungleShowRecord
    {
        get
        {
            if (null != __Hotfix0_get_VungleShowRecord)
            {
                return __Hotfix0_get_VungleShowRecord.__Gen_Delegate_Imp36(this);
            }

            // Read from prefs on every call, like Token, with an empty string when nothing is
            // stored.
            return Prefs.GetString("VungleShowRecord", string.Empty);
        }
        set
        {
            if (null != __Hotfix0_set_VungleShowRecord)
            {
                __Hotfix0_set_VungleShowRecord.__Gen_Delegate_Imp17(this, value);
                return;
            }

            Prefs.SetString("VungleShowRecord", value);
        }
    }

    private static DelegateBridge _c__Hotfix0_ctor;
    private static DelegateBridge __Hotfix0_get_Prefs;
    private static DelegateBridge __Hotfix0_set_Prefs;
    private static DelegateBridge __Hotfix0_Save;
    private static DelegateBridge __Hotfix0_ImportLocalUserData;
    private static DelegateBridge __Hotfix0_get_Token;
    private static DelegateBridge __Hotfix0_set_Token;
    private static DelegateBridge __Hotfix0_get_ActiveTank;
    private static DelegateBridge __Hotfix0_set_ActiveTank;
    private static DelegateBridge __Hotfix0_get_Day;
    private static DelegateBridge __Hotfix0_set_Day;
    private static DelegateBridge __Hotfix0_get_EventDay;
    private static DelegateBridge __Hotfix0_set_EventDay;
    private static DelegateBridge __Hotfix0_MakeKey;
    private static DelegateBridge __Hotfix0_get_Prop;
    private static DelegateBridge __Hotfix0_set_Prop;
    private static DelegateBridge __Hotfix0_get_Tank;
    private static DelegateBridge __Hotfix0_set_Tank;
    private static DelegateBridge __Hotfix0_get_Bulletin;
    private static DelegateBridge __Hotfix0_set_Bulletin;
    private static DelegateBridge __Hotfix0_get_Coat;
    private static DelegateBridge __Hotfix0_set_Coat;
    private static DelegateBridge __Hotfix0_get_VungleShowRecord;
    private static DelegateBridge __Hotfix0_set_VungleShowRecord;
}
