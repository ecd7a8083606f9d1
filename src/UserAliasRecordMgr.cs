/*
 * Counts how many times the user alias has changed, loaded from the "changed" JSON field or set
 * directly, and allows a change only while that count is below 1.
 */
using MiniJSON;
using System.Collections.Generic;

public class UserAliasRecordMgr : Singleton<UserAliasRecordMgr>
{
    private int changeTime;

    public bool CanUserAliasChange
    {
        get
        {
            return (this.changeTime < 1);
        }
    }

    public int ChangeTime
    {
        get
        {
            return this.changeTime;
        }
        set
        {
            this.changeTime = value;
        }
    }

    public void LoadRecord(string jsonRecord)
    {
        Dictionary<string, object> dictionary = Json.Deserialize(jsonRecord) as Dictionary<string, object>;
        // A value that is not an object, or one without "changed", leaves the current count
        // unchanged.
        if ((dictionary != null) && dictionary.ContainsKey("changed"))
        {
            this.changeTime = int.Parse(dictionary["changed"].ToString());
        }
    }

    public void SetUserAliasChanged()
    {
        // The first call raises the count from 0 to 1, which makes CanUserAliasChange false.
        this.changeTime++;
    }
}
