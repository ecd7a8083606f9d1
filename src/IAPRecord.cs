/*
 * Parses a JSON purchase record into one map per DataType, each mapping an integer index to a
 * count, and answers count lookups and whether any purchase exists. LoadProfile rebuilds the whole
 * map, and sets isFirst only from whether the text parsed to a JSON object. Each member first
 * checks its static XLua DelegateBridge field; when that field is set, the call goes to it and the
 * C# body below is skipped.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using XLua;


public class IAPRecord : IIAPRecord
{
    /// <summary>
    /// Outer keys are DataType values parsed from JSON key names; inner maps go from index to
    /// count.
    /// </summary>
    private Dictionary<DataType, Dictionary<int, int>> iapRecord;
    /// <summary>
    /// Stays false until LoadProfile sees text that does not deserialize to a JSON object.
    /// </summary>
    private bool isFirst;

    public IAPRecord()
    {
        iapRecord = new Dictionary<DataType, Dictionary<int, int>>();
        if (null != _c__Hotfix0_ctor)
        {
            _c__Hotfix0_ctor.__Gen_Delegate_Imp21(this);
            return;
        }

    }

    public bool IsFirst
	{
		get
		{
            if (null != __Hotfix0_get_IsFirst)
            {
                return __Hotfix0_get_IsFirst.__Gen_Delegate_Imp22(this);
            }

            return isFirst;
        }
		private set
		{
            if (null != __Hotfix0_set_IsFirst)
            {
                __Hotfix0_set_IsFirst.__Gen_Delegate_Imp73(this, value);
                return;
            }

            isFirst = value;
        }
	}

    public void LoadProfile(string txt)
    {
        if (null != __Hotfix0_LoadProfile)
        {
            __Hotfix0_LoadProfile.__Gen_Delegate_Imp17(this, txt);
            return;
        }

        // Clearing first makes a load replace the old record rather than merge into it, and leaves
        // the record empty for unparsable text.
        iapRecord.Clear();
        Dictionary<string, object> dict = Json.Deserialize(txt) as Dictionary<string, object>;
        if (dict != null)
        {
            foreach (var d in dict)
            {
                // Enum.Parse throws on a key that names no DataType; nothing here catches it, so
                // the entries added before that key remain.
                DataType dataType = (DataType)Enum.Parse(typeof(DataType), d.Key);
                var dataDic = d.Value as Dictionary<string, object>;
                var dic = new Dictionary<int, int>();
                foreach (var data in dataDic)
                {
                    // The value goes through ToString before int.Parse, so a JSON number 3 becomes
                    // "3" and then 3; a fractional value such as 2.5 makes int.Parse throw.
                    dic.Add(int.Parse(data.Key), int.Parse(data.Value.ToString()));
                }
                iapRecord.Add(dataType, dic);
            }
            // An empty object "{}" also counts as loaded, so isFirst is false even though no
            // entries were added.
            isFirst = false;
        }
        else
        {
            isFirst = true;
        }
    }


    public int GetTimes(DataType dataType, int index)
    {
        if (null != __Hotfix0_GetTimes)
        {
            return __Hotfix0_GetTimes.__Gen_Delegate_Imp669(this, dataType, index);
        }

        // Both levels are checked, so an unknown type or index gives 0 instead of throwing.
        if (iapRecord.ContainsKey(dataType) && iapRecord[dataType].ContainsKey(index))
        {
            return iapRecord[dataType][index];
        }

        return 0;
    }

    public bool HasIAPPurchase
    {
        get
        {
            if (null != __Hotfix0_get_HasIAPPurchase)
            {
                return __Hotfix0_get_HasIAPPurchase.__Gen_Delegate_Imp22(this);
            }

            // Returns on the first positive count; zero and negative counts are skipped, and an
            // empty record gives false.
            foreach (var dict in iapRecord.Values)
            {
                foreach (var amount in dict.Values)
                {
                    if (amount > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    private static DelegateBridge _c__Hotfix0_ctor;
    private static DelegateBridge __Hotfix0_get_IsFirst;
    private static DelegateBridge __Hotfix0_set_IsFirst;
    private static DelegateBridge __Hotfix0_LoadProfile;
    private static DelegateBridge __Hotfix0_GetTimes;
    private static DelegateBridge __Hotfix0_get_HasIAPPurchase;
}
