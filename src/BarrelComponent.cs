using System;
using UnityEngine;

/// <summary>
/// One barrel of a turret: the barrel itself and its inner and outer pivots (BarrelOut is the
/// muzzle end).
/// </summary>
[Serializable]
public class BarrelComponent
{
    public Transform Barrel;
    public Transform BarrelIn;
    public Transform BarrelOut;
}
