using System;
using UnityEngine;

/// <summary>
/// The TankEtcInfo row of every tank, by tank id.
/// </summary>
public class TankEtcInfoData : ScriptableObject
{
    [Serializable]
    public class IntTankEtcInfoDictionary : SerializableDictionary<int, TankEtcInfo>
    {
    }

    public IntTankEtcInfoDictionary InfoDataDic = new IntTankEtcInfoDictionary();
}
