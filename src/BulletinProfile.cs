/*
 * Tracks which bulletins the player has checked and decides which active bulletins still show.
 * LoadProfile fills the checked-id list from a JSON array. CheckBulletin records an id once,
 * stores a hide time in local prefs under "Bulletin_" plus the id, and sends "CheckBulletin" to
 * the server. GetAllNeedDisplayBulletin reads that stored time and drops checked bulletins whose
 * hide time has passed.
 */
using MiniJSON;
using System;
using System.Collections.Generic;

public class BulletinProfile : IBulletinProfile
{
    private List<int> allCheckedBulletin = new List<int>();

    public void LoadProfile(string content)
    {
        this.allCheckedBulletin.Clear();
        try
        {
            object obj = Json.Deserialize(content);
            List<object> list = obj as List<object>;
            if (list != null)
            {
                using (List<object>.Enumerator enumerator = list.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        object current = enumerator.Current;
                        this.allCheckedBulletin.Add(Convert.ToInt32(current));
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }

    public bool IsBulletinChecked(int id)
    {
        return this.allCheckedBulletin.Contains(id);
    }

    public List<BulletinCfgItem> GetAllNeedDisplayBulletin()
    {
        DateTime clientTrustyNowTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        List<BulletinCfgItem> allActiveBulletin = CfgDataCollection.GetBulletinCfgData(true).GetAllActiveBulletin(clientTrustyNowTime);
        List<BulletinCfgItem> list = new List<BulletinCfgItem>();
        foreach (BulletinCfgItem current in allActiveBulletin)
        {
            bool flag = false;
            // Only checked bulletins with a positive hideAfterCheck can be hidden; all others are
            // always listed.
            if (this.IsBulletinChecked(current.id) && current.hideAfterCheck > 0)
            {
                string key = "Bulletin_" + current.id;
                if (ProfileMgr.LocalUserProfile.Prefs.HasKey(key))
                {
                    double num = (double)ProfileMgr.LocalUserProfile.Prefs.GetFloat(key, 0f);
                    DateTime t = TimeManager.UNIX_START;
                    DateTime value = t.AddSeconds(num);
                    if (clientTrustyNowTime > value)
                    {
                        flag = true;
                    }
                }
                else
                {
                    // A checked bulletin with no stored hide time is hidden at once.
                    flag = true;
                }
            }
            if (!flag)
            {
                list.Add(current);
            }
        }
        return list;
    }

    public void CheckBulletin(int id)
    {
        // A repeat check returns here, so the stored hide time is not pushed back and no second
        // request is sent.
        if (this.allCheckedBulletin.Contains(id))
        {
            return;
        }
        BulletinCfgItem bulletinCfgItem = CfgDataCollection.GetBulletinCfgData(true).GetBulletinCfgItem(id);
        if (bulletinCfgItem == null)
        {
            return;
        }
        DateTime clientTrustyNowTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        // The hide time is seconds since UNIX_START plus hideAfterCheck. For example, with
        // hideAfterCheck 3600 the bulletin stays listed for an hour after checking and disappears
        // after that.
        double num = (clientTrustyNowTime - TimeManager.UNIX_START).TotalSeconds + (double)bulletinCfgItem.hideAfterCheck;
        string key = "Bulletin_" + bulletinCfgItem.id;
        ProfileMgr.LocalUserProfile.Prefs.SetFloat(key, (float)num);
        this.allCheckedBulletin.Add(id);
        MonoSingleton<Server>.Inst.HandRequest("CheckBulletin", new object[]
        {
            id
        });
    }
}
