using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public partial class RPCModelServer
{
    /// <summary>
    /// Runs the handler a server reply names, handing it the reply's parameter. Unknown names are
    /// logged and dropped.
    /// </summary>
    public void CallMethod(string methodName, object param)
    {
        MethodInfo info = GetMethodInfo(methodName);
        if (info == null)
        {
            Debug.LogError("RPCModelServer has no method " + methodName);
            return;
        }
        info.Invoke(info.IsStatic ? null : this, info.GetParameters().Length == 0 ? null : new[] { param });
    }

    /// <summary>
    /// Each key of the reply that names a writable UserProfile property is set on it, in the
    /// reply's order; "GameData" goes to ImportGameData. A value that fails is logged and the rest
    /// still load. The wallet and blueprints are snapshot first, so reward pages can count up
    /// from the old amounts. A full profile (one carrying "id") also reloads the local user data.
    /// </summary>
    public void UpdateProfile(object obj)
    {
        var dict = obj as Dictionary<string, object>;
        if (dict == null)
        {
            return;
        }
        ProfileMgr.SnapshotProfile.TakeSnapshot();
        foreach (var item in dict)
        {
            PropertyInfo property = GetProfileProperty(item.Key);
            if (property == null)
            {
                continue;
            }
            try
            {
                object value;
                if (TryReadValue(item.Value, property.PropertyType, out value))
                {
                    property.SetValue(UserProfile.Inst, value, null);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(string.Format("UpdateProfile {0} => {1}: {2}", item.Key, item.Value, e));
            }
        }
        var gameData = dict.ContainsKey("GameData") ? dict["GameData"] as Dictionary<string, object> : null;
        if (gameData != null)
        {
            ImportGameData(gameData);
        }
        if (dict.ContainsKey("id"))
        {
            ProfileMgr.LocalUserProfile.ImportLocalUserData();
        }
        Messenger.Broadcast("UserProfileUpdate");
        if (dict.ContainsKey("Team") || dict.ContainsKey("TeamPvpBonus"))
        {
            Messenger.Broadcast("TeamProfileUpdate");
        }
    }

    public void ExchangeGiftCodeResult(object obj)
    {
        UpdateProfile(obj);
        ProfileMgr.GiftCodeExchangeProfile.LoadGiftChangeReward(obj as Dictionary<string, object>);
    }

    private PropertyInfo GetProfileProperty(string name)
    {
        foreach (var property in _profileProperties)
        {
            if (property.Name == name && property.CanWrite && property.GetSetMethod() != null && !property.GetSetMethod().IsStatic)
            {
                return property;
            }
        }
        return null;
    }

    /// <summary>
    /// Text properties take nested objects and lists as their JSON text, since the profiles parse
    /// text; dictionary properties take JSON text or an object; dates take
    /// "yyyy-MM-dd HH:mm:ss". A null value is skipped for anything but text.
    /// </summary>
    private static bool TryReadValue(object raw, Type type, out object value)
    {
        value = null;
        var text = raw as string;
        if (type == typeof(string))
        {
            if (text != null || raw == null)
            {
                value = text;
            }
            else if (raw is Dictionary<string, object> || raw is List<object>)
            {
                value = MiniJSON.Json.Serialize(raw);
            }
            else
            {
                value = Convert.ToString(raw, CultureInfo.InvariantCulture);
            }
            return true;
        }
        if (raw == null)
        {
            return false;
        }
        if (type == typeof(Dictionary<string, object>))
        {
            value = text != null ? MiniJSON.Json.Deserialize(text) : raw;
            return value is Dictionary<string, object>;
        }
        if (type == typeof(DateTime))
        {
            value = DateTime.Parse(raw.ToString(), CultureInfo.InvariantCulture);
            return true;
        }
        value = Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
        return true;
    }
}
