/*
 * Tracks which avatars the player owns, loaded from a JSON array of ids. Any avatar whose
 * configured price is zero or less also counts as owned, so free avatars need not be in the list.
 * Buying spends the cost through the wallet and records ownership locally, while changing the
 * active avatar is sent to the server only when it differs from the current one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IAvatarProfile
{
    void LoadOwnAvatar(string content);

    void PurchaseAvatar(string id, Cost cost);

    void SetActiveAvatar(string id);

    bool IsOwn(string id);
}

public class AvatarProfile : IAvatarProfile
{
    private List<string> ownAvatarList; 

    public AvatarProfile()
    {
        ownAvatarList = new List<string>();
    }

    public void LoadOwnAvatar(string content)
    {
        ownAvatarList.Clear();

        try
        {
            var jsonArray = MiniJSON.Json.Deserialize(content) as List<object>;

            if (jsonArray != null)
            {
                foreach (var item in jsonArray)
                {
                    // Elements become strings via ToString, and duplicates are dropped.
                    var id = item.ToString();
                    if (!ownAvatarList.Contains(id))
                    {
                        ownAvatarList.Add(id);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debugger.LogError(string.Format("头像存档解析错误: {0}", ex.StackTrace));
        }
    }

    /// <summary>
    /// Already-owned or free avatars return without spending; nothing is sent to the server from
    /// here.
    /// </summary>
    public void PurchaseAvatar(string id, Cost cost)
    {
        if (IsOwn(id))
        {
            return;
        }

        ProfileMgr.PlayerWallet.ConsumeCost(cost);
        ownAvatarList.Add(id);
    }

    public void SetActiveAvatar(string id)
    {
        if (id != UserProfile.Inst.UserAvatar)
        {
            MonoSingleton<Server>.Inst.HandRequest("ChangeAvatar", new object[] {id});
        }
    }

    public bool IsOwn(string id)
    {
        var cost = CfgDataCollection.GetAvatarCfgData(true).GetPrice(id);
        // Free avatars count as owned.
        if (cost.Value <= 0)
        {
            return true;
        }

        return ownAvatarList.Contains(id);
    }
}
