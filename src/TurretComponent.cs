/*
 * Serializable holder pairing a turret transform with its barrels, with one barrel slot by
 * default.
 */
using System;
using UnityEngine;

[Serializable]
public class TurretComponent
{
    public Transform Turret;
    public BarrelComponent[] Barrels = new BarrelComponent[1];
}
