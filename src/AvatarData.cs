using System;
using UnityEngine;

/// <summary>
/// Every configured avatar, by id.
/// </summary>
public class AvatarData : ScriptableObject
{
    [Serializable]
    public class StringAvatarInfoDictionary : SerializableDictionary<string, AvatarInfo>
    {
    }

    public StringAvatarInfoDictionary Data = new StringAvatarInfoDictionary();
}
