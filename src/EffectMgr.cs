/*
 * Spawns the visual and audio effects for tank fire and cannonball impacts. Prefabs are cached by
 * name, so each one is loaded through Loader.EffectLoader only once. Muzzle and impact effects are
 * taken from ObjectPoolManager and handed back through DestroyPoolObjectDelay, which uses a
 * TKEffectRecycleDelay component when the prefab has one. MakeCannonballExplosion raycasts along
 * the shell's path to tell a building, other environment or a tank apart, and picks the effect and
 * sound to match. Ground effects have variants chosen from GameRoomMgr's TerrainName.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// XLua's Hotfix attribute lets the methods of this class be replaced from Lua.
/// </summary>
[Hotfix]
public class EffectMgr : MonoSingletonAC<EffectMgr>
{
    private Dictionary<string, GameObject> prefabDic = new Dictionary<string, GameObject>();

    protected override void Construct()
    {
    }

    protected override void Release()
    {
    }

    public GameObject GetPrefab(string path)
    {
        GameObject original;
        // The loader's result is stored even when it is null, and the null is then returned from
        // the cache on later calls.
        if (!prefabDic.TryGetValue(path, out original))
        {
            original = Loader.EffectLoader(path);
            prefabDic[path] = original;
        }
        return original;
    }

    public void MakeTankExplosionEffect(Vector3 position, Quaternion rotation)
    {
        var original = GetPrefab("TankExplosion");
        // Unlike the other effects, this one is a plain instantiation rather than a pooled object.
        Instantiate(original, position, rotation);
    }

    public void MakeSparkyMuzzleFire(float caliber, Vector3 position, Quaternion rotation)
    {
        AudioHelper.PlayClip(CaliberToAudioName(caliber), position);
        var original = GetPrefab("TankFiring2");
        var gameObject = ObjectPoolManager.createPooled(original, position, rotation);
        DestroyPoolObjectDelay(gameObject);
    }

    private string CaliberToAudioName(float caliber)
    {
        // For example, a caliber of 125 gives FireCannon3, 76 gives FireCannon2 and 40 gives
        // FireCannon1.
        if (caliber >= 100f)
        {
            return "FireCannon3";
        }
        if (caliber >= 50f)
        {
            return "FireCannon2";
        }
        return "FireCannon1";
    }

    public void MakeCannonballExplosion(Camp cannonFirerCamp, Vector3 position, Quaternion rotation, Vector3 initPosition)
    {
        var zero = position;
        // The ray starts at the impact position and continues along the shell's travel from
        // initPosition; zero is moved to the hit point when something is struck.
        var ray = new Ray
        {
            origin = position,
            direction = position - initPosition
        };
        var environmentIndex = (int)LayerMgr.LayerMask_Environment;
        var tankIndex = (int)LayerMgr.LayerMask_Tank;
        RaycastHit raycastHit;
        if (Physics.Raycast(ray, out raycastHit, 99999f, environmentIndex | tankIndex))
        {
            // Turns the hit layer index into a one-bit mask so it can be tested against the layer
            // masks.
            var layer = 1 << raycastHit.collider.gameObject.layer;
            zero = raycastHit.point;
            if ((layer & environmentIndex) > 0)
            {
                // An environment hit whose layer is also in LayerMask_Building gets a spark effect
                // facing along the surface normal; any other environment hit gets the terrain
                // effect.
                if ((layer & LayerMgr.LayerMask_Building) > 0)
                {
                    var str = "CannonballsStrik_Q";
                    var original = GetPrefab(str);
                    var rotation2 = Quaternion.LookRotation(raycastHit.normal);
                    var gameObject = ObjectPoolManager.createPooled(original, zero, rotation2);
                    DestroyPoolObjectDelay(gameObject, 3f);
                    AudioHelper.PlayClip("CannonHitBuilding", zero);
                }
                else
                {
                    MakeExplosionOnGround(zero);
                    AudioHelper.PlayClip("CannonHitTerrain", zero);
                }
            }
            else if ((layer & tankIndex) > 0)
            {
                var root = raycastHit.collider.transform.root;
                var component = root.GetComponent<EntityBooter>();
                if (component != null)
                {
                    var flag = false;
                    var camp = component.Entity.Proxy.Camp;
                    // A hit on a tank from the shooter's own camp gives no sound or effect, unless
                    // the shooter's camp is the zero value.
                    if (cannonFirerCamp != 0 && cannonFirerCamp == camp)
                    {
                        flag = true;
                    }
                    if (!flag)
                    {
                        AudioHelper.PlayClip("CannonHitTank", position);
                        MakeExplosionOnSteel(zero);
                        if (component.EffectCtrl != null)
                        {
                            component.EffectCtrl.ShockEffectByHit();
                        }
                    }
                }
                else
                {
                    AudioHelper.PlayClip("CannonHitTank", zero);
                    MakeExplosionOnSteel(zero);
                }
            }
            else
            {
                AudioHelper.PlayClip("CannonHitTerrain", zero);
                MakeExplosionOnGround(zero);
            }
        }
        else
        {
            // With nothing hit within 99999 units, a ground effect is played at the given position
            // without a sound.
            zero = position;
            MakeExplosionOnGround(position);
        }
    }

    public void MakeCannonballExplosionOnWater(Vector3 position)
    {
        var str = "CannonballsHitTheWater";
        var original = GetPrefab(str);
        var gameObject = ObjectPoolManager.createPooled(original, position, Quaternion.identity);
        DestroyPoolObjectDelay(gameObject);
    }

    public void MakeExplosionOnSteel(Vector3 explostionPosition)
    {
        var str = "CannonballsStrikTanks";
        var original = GetPrefab(str);
        var gameObject = ObjectPoolManager.createPooled(original, explostionPosition, Quaternion.identity);
        DestroyPoolObjectDelay(gameObject);
    }

    private void MakeExplosionOnGround(Vector3 explostionPosition)
    {
        string name = null;
        switch (MonoSingleton<GameRoomMgr>.Inst.TerrainName)
        {
            case TerrainName.SK:
                name = "CannonballsHitTheSnow";
                break;
            case TerrainName.SM:
                name = "CannonballsHitTheSand";
                break;
            default:
                name = "CannonballsHitTheMud";
                break;
        }
        var original = GetPrefab(name);
        var gameObject = ObjectPoolManager.createPooled(original, explostionPosition, Quaternion.identity);
        DestroyPoolObjectDelay(gameObject, 3f);
    }

    /// <summary>
    /// 获取履带滑轮粒子prefab名称
    /// </summary>
    public string GetPrefabPath_TrackSlipDust()
    {
        switch (MonoSingleton<GameRoomMgr>.Inst.TerrainName)
        {
            case TerrainName.SK:
                return "Snow_TrackSlip_Dust";
            case TerrainName.SM:
                return "SM_TrackSlip_Dust";
            default:
                return "TrackSlip_Dust";
        }
    }

    /// <summary>
    /// 获取履带滑轮火花特效
    /// </summary>
    public string GetPrefabPath_TrackSlipDustFire()
    {
        switch (MonoSingleton<GameRoomMgr>.Inst.TerrainName)
        {
            case TerrainName.SK:
                return "Snow_TrackSlip_DustFire";
            case TerrainName.SM:
                return "SM_TrackSlip_DustFire";
            default:
                return "TrackSlip_DustFire";
        }
    }

    /// <summary>
    /// When the object has a TKEffectRecycleDelay, its own recycleDelayTime is used and the delay
    /// argument is ignored.
    /// </summary>
    public static void DestroyPoolObjectDelay(GameObject obj, float delay = 0f)
    {
        var component = obj.GetComponent<TKEffectRecycleDelay>();
        if (component != null)
        {
            component.RecycleDelay();
        }
        else
        {
            ObjectPoolManager.destroyPooled(obj, delay);
        }
    }
}
