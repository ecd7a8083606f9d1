using System;
using UnityEngine;

/// <summary>
/// Prefab name per tank id, and the rough size of each tank prefab ("default" for any other).
/// </summary>
public class TankMiscData : ScriptableObject
{
    [Serializable]
    public class StringVector3Dictionary : SerializableDictionary<string, Vector3>
    {
    }

    public IntStringDictionary TankPrefabName = new IntStringDictionary();

    public StringVector3Dictionary TankApproximatelySize = new StringVector3Dictionary();
}
