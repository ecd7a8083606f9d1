/*
 * Parses a JSON object of resource names to counts, and answers amount and sufficiency checks
 * against ActivityRes requirements. LoadProfile clears the map, then refills it. A parse or
 * conversion error is logged, and any entries added before the error remain. IsResEnough checks
 * stored amounts only for ids with the "_R" prefix. Each member defers to its static XLua
 * DelegateBridge field when that field is set.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using XLua;


public class MiscResProfile : IMiscResProfile
{
    private Dictionary<string, int> dataDic;

    public MiscResProfile()
    {
        dataDic = new Dictionary<string, int>();
        if (null != _c__Hotfix0_ctor)
        {
            _c__Hotfix0_ctor.__Gen_Delegate_Imp21(this);
            return;
        }

    }

    public void LoadProfile(string content)
    {
        if (null != __Hotfix0_LoadProfile)
        {
            __Hotfix0_LoadProfile.__Gen_Delegate_Imp17(this, content);
            return;
        }

        // The clear comes before the try, so a failed load leaves an empty or partial map, never
        // the old data.
        dataDic.Clear();
        try
        {
            Dictionary<string, object> dict = Json.Deserialize(content) as Dictionary<string, object>;
            if (dict != null)
            {
                foreach (var kv in dict)
                {
                    // Convert.ToInt32 rounds fractional values to even, so 2.5 becomes 2 and 3.5
                    // becomes 4; a non-numeric value throws and is caught below.
                    dataDic[kv.Key] = Convert.ToInt32(kv.Value);
                }
            }
        }
        catch (Exception e)
        {
            // Only the stack trace is logged, not the exception message.
            Debugger.LogErrorFormat("混合物件 存档解析错误: {0}", e.StackTrace);
        }
    }

    public int GetResAmount(string resName)
    {
        if (null != __Hotfix0_GetResAmount)
        {
            return __Hotfix0_GetResAmount.__Gen_Delegate_Imp187(this, resName);
        }

        int amount = 0;
        // On a miss TryGetValue sets amount to 0, so an unknown name reads as zero.
        dataDic.TryGetValue(resName, out amount);
        return amount;
    }

    public bool IsResEnough(ActivityRes res)
    {
        if (null != __Hotfix0_IsResEnough)
        {
            return __Hotfix0_IsResEnough.__Gen_Delegate_Imp127(this, res);
        }

        if (res == null)
        {
            // No requirement counts as satisfied.
            return true;
        }

        if (string.IsNullOrEmpty(res.ID))
        {
            return false;
        }

        int amount = 0;
        bool isEnough = false;
        // Example: an id with the "_R" prefix, a stored count of 5 and a required Amount of 5
        // passes because the test is >=. Any id without the prefix gives false.
        if (res.ID.StartsWith("_R"))
        {
            amount = GetResAmount(res.ID);
            isEnough = amount >= res.Amount;
        }
        else
        {
            isEnough = false;
        }
        return isEnough;
    }

    private static DelegateBridge _c__Hotfix0_ctor;
    private static DelegateBridge __Hotfix0_LoadProfile;
    private static DelegateBridge __Hotfix0_GetResAmount;
    private static DelegateBridge __Hotfix0_IsResEnough;
}
