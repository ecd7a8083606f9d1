using UnityEngine;

/// <summary>
/// The garage (placed in the garage scene): shows one tank on its stand, the one the battle page
/// loads and then whichever tank the player picks, and plays the effect of a newly got tank.
/// </summary>
public class TankGarage : MonoSingleton<TankGarage>
{
    public Transform Stand;

    private GameObject _tank;

    public int CurrentTankId { get; private set; }

    public static bool IsInGarage()
    {
        return Exist();
    }

    protected override void Construct()
    {
        if (Stand == null)
        {
            Stand = transform;
        }
        Messenger<int>.AddListener("SwitchTankInGarage", LoadTank);
    }

    protected override void Release()
    {
        Messenger<int>.RemoveListener("SwitchTankInGarage", LoadTank);
    }

    /// <summary>
    /// Puts the tank on the stand in place of the one shown; the tank shown already stays.
    /// </summary>
    public void LoadTank(int tankId)
    {
        if (_tank != null && tankId == CurrentTankId)
        {
            return;
        }
        if (_tank != null)
        {
            Destroy(_tank);
        }
        // Set first: the model reads it to show this tank's parts.
        CurrentTankId = tankId;
        _tank = TankFactory.CreateShowTank(tankId, Stand);
    }

    public void MakeGotTankParticle()
    {
        GameObject effect = ObjectPoolManager.createPooled(MonoSingletonAC<EffectMgr>.Inst.GetPrefab("GotTank"), Stand.position, Stand.rotation);
        EffectMgr.DestroyPoolObjectDelay(effect, 3f);
    }
}
