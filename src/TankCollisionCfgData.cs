/*
 * Picks the collision force for a tank hitting a collider, using a TankCollisionData asset that
 * LoadConfig must load first. The collider's object name is sorted into class A, B or C through
 * per-terrain name lists, and each class maps tank types to a force; DefaultForce covers
 * everything else.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
 

public class TankCollisionCfgData : ITankCollisionCfgData, ICfgData 
{
    #region Member

    private TankCollisionData _tankCollisionData;

    #endregion Member

    #region Constructor

    public TankCollisionCfgData()
    {
        
    }

    #endregion Constructor


    #region Functions

    public void LoadConfig()
    {
        _tankCollisionData = Loader.ScriptableConfigLoader<TankCollisionData>("TankCollisionData");
    }

    public float GetTankCollisionForce(TerrainName terrain, TankType tankType, Collider collider)
    {
        // The sign is the name up to the first underscore, e.g. "Rock_03" gives "Rock"; a name
        // without underscores is used whole.
        string colliderSign = collider.gameObject.name.Split('_')[0];
        // Colliders not tagged CanBeDestroyed always count as class A. Because A is tested first,
        // a sign listed in several classes gets the A force.
        if (!collider.gameObject.CompareTag("CanBeDestroyed") || _tankCollisionData.TerrainClassNames[terrain].AClassName.Contains(colliderSign))
        {
            if (_tankCollisionData.AClassForce.ContainsKey(tankType))
            {
                return _tankCollisionData.AClassForce[tankType];
            }
        }
        else if (_tankCollisionData.TerrainClassNames[terrain].BClassName.Contains(colliderSign))
        {
            if (_tankCollisionData.BClassForce.ContainsKey(tankType))
            {
                return _tankCollisionData.BClassForce[tankType];
            }
        }
        else if (_tankCollisionData.TerrainClassNames[terrain].CClassName.Contains(colliderSign))
        {
            if (_tankCollisionData.CClassForce.ContainsKey(tankType))
            {
                return _tankCollisionData.CClassForce[tankType];
            }
        }
        // Reached when the sign is in no class list, or when its class has no force for this tank
        // type.
        return _tankCollisionData.DefaultForce;
    }

    #endregion Functions
}
