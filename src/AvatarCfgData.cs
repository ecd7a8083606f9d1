/*
 * Serves avatar definitions from a loaded AvatarData asset keyed by string id, with listing by
 * category and price, VIP and time-window checks. Lookups through GetAvatarInfo never fail on an
 * unknown id. CheckAndAddAvatar first inserts a placeholder whose category is derived from the
 * numeric id, so the loaded dictionary grows as new ids are queried. GetPrice instead logs and
 * answers Cost.Free without inserting. LoadConfig must run before any other call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AvatarCfgData : IAvatarCfgData
{
    #region Field

    private AvatarData _avatarData = null;
    #endregion

    #region Constructor

    public AvatarCfgData()
    {
    }
    #endregion

    #region Method

    public void LoadConfig()
    {
        _avatarData = Loader.ScriptableConfigLoader<AvatarData>("AvatarData");
    }

    /// <summary>
    /// Copies every value into a new list sized to the entry count; the list is new but the
    /// AvatarInfo objects in it are the ones held by the config.
    /// </summary>
    public List<AvatarInfo> GetAllAvatarInfo()
    {
        List<AvatarInfo> avatarInfoList = new List<AvatarInfo>(_avatarData.Data.Count);
        foreach (var kvp in _avatarData.Data)
        {
            avatarInfoList.Add(kvp.Value);
        }

        return avatarInfoList;
    }

    /// <summary>
    /// Timed is matched on the timed flag plus a start check (now &gt;= startAt), not on the type
    /// field, so a timed avatar can appear both here and in its own type's list. Other categories
    /// match type exactly. The capacity of 10 is only an initial size.
    /// </summary>
    public List<AvatarInfo> GetAllAvatarInfo(AvatarType avatarType)
    {
        List<AvatarInfo> avatarInfoList = new List<AvatarInfo>(10);
        AvatarInfo avatar = null;
        foreach (var kvp in _avatarData.Data)
        {
            avatar = kvp.Value;
            if (avatarType == AvatarType.Timed)
            {

                if (avatar.timed && MonoSingleton<TimeManager>.Inst.ClientTrustyNowTimeUnix >= avatar.startAt)
                {
                    avatarInfoList.Add(avatar);
                }

            }
            else if (avatar.type == avatarType)
            {
                avatarInfoList.Add(avatar);
            }
        }

        return avatarInfoList;
    }

    /// <summary>
    /// Because of the insert, the indexer below always finds the key.
    /// </summary>
    public AvatarInfo GetAvatarInfo(string id)
    {
        CheckAndAddAvatar(id);

        return _avatarData.Data[id];
    }

    /// <summary>
    /// Unlike GetAvatarInfo, this leaves an unknown id out of the dictionary.
    /// </summary>
    public Cost GetPrice(string id)
    {
        if (_avatarData.Data.ContainsKey(id))
        {
            return _avatarData.Data[id].price;
        }

        Debugger.Log("头像id有误! --> " + id);
        return Cost.Free;
    }

    public bool IsRequireVip(string id)
    {
        var avatar = GetAvatarInfo(id);
        return avatar.requireVip;
    }

    /// <summary>
    /// Only timed avatars can be closed, and only once past their end: with endAt 1000, now 1000 is
    /// still open and 1001 is closed. startAt is not checked here.
    /// </summary>
    public bool IsOpen(string id)
    {
        var avatar = GetAvatarInfo(id);
        if (avatar.timed)
        {
            if (MonoSingleton<TimeManager>.Inst.ClientTrustyNowTimeUnix > avatar.endAt)
            {
                return false;
            }
        }

        return true;
    }
    #endregion

    #region Function

    /// <summary>
    /// The placeholder has a zero price, needs no VIP and is not timed.
    /// </summary>
    private void CheckAndAddAvatar(string id)
    {
        if (!_avatarData.Data.ContainsKey(id))
        {
            Debug.Log("配置文件中没有的头像,id: " + id);
            var avatar = new AvatarInfo
            {
                id = id,
                type = GetAvatarType(id),
                price = new Cost(CostType.ZS, 0),
                requireVip = false,
                timed = false
            };
            _avatarData.Data.Add(id, avatar);
        }
    }

    /// <summary>
    /// int.Parse throws FormatException for a non-numeric id. Below 200 (negatives included) gives
    /// Free, 200–299 Charge, 300–399 Vip, 400–499 Flag, and 500 and up Timed; for example "250"
    /// gives Charge.
    /// </summary>
    private static AvatarType GetAvatarType(string avatarId)
    {
        int id = int.Parse(avatarId);
        if (id < 200)
        {
            return AvatarType.Free;
        }
        if (id < 300)
        {
            return AvatarType.Charge;
        }
        if (id < 400)
        {
            return AvatarType.Vip;
        }
        if (id < 500)
        {
            return AvatarType.Flag;
        }
        return AvatarType.Timed;
    }

    #endregion
}
