using System;
using UnityEngine;

/// <summary>
/// Engine curves and physical values by tank id; id 0 holds the defaults.
/// </summary>
public class TankPhysicalParamData : ScriptableObject
{
    [Serializable]
    public class IntTankPhysicalParamDictionary : SerializableDictionary<int, TankPhysicalParam>
    {
    }

    public IntTankPhysicalParamDictionary TankDatas = new IntTankPhysicalParamDictionary();
}
