using System;
using UnityEngine;

/// <summary>
/// Every daily mission, by task id.
/// </summary>
public class CommonTaskData : ScriptableObject
{
    [Serializable]
    public class IntCommonTaskCfgDetailDictionary : SerializableDictionary<int, CommonTaskCfgDetail>
    {
    }

    public IntCommonTaskCfgDetailDictionary TaskDic = new IntCommonTaskCfgDetailDictionary();
}
