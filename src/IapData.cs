using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every purchase package of the store.
/// </summary>
public class IapData : ScriptableObject
{
    public List<IAPProduct> IapCollections = new List<IAPProduct>();
}
