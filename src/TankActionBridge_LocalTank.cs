/*
 * Bridges the human player's tank to the scene. Its moving state comes from a TankConsole found
 * when the bridge is built. Breaking and reviving also drive that console and the camera view, and
 * remote position sync is ignored for this tank.
 */
using UnityEngine;

public sealed class TankActionBridge_LocalTank : TankActionBridge
{
    private readonly TankConsole _tankConsole;
    private readonly Rigidbody _rigidbody;
    private readonly Transform _pivot;

    public TankActionBridge_LocalTank(GameObject obj, TankHierarchyKeeper keeper) : base(obj, keeper)
    {
        _pivot = ((PlayerTankHierarchyKeeper)keeper).Pivot;
        _rigidbody = ((PlayerTankHierarchyKeeper)keeper).Rigidbody;
        _tankConsole = UnityEngine.Object.FindObjectOfType<TankConsole>();
    }

    public override bool IsMoving()
    {
        return _tankConsole.IsMoving();
    }

    public override void Broken()
    {
        // Sniper view is left before the body is frozen and the entity destroyed; the console is
        // told last.
        ExitSniperMode();
        ToggleRigidbody(_rigidbody, false);
        base.Broken();
        _tankConsole.Broken();
    }

    public override void Revive()
    {
        _tankConsole.Revive();
        ExitSniperMode();
        // Retargeting the view to the pivot waits one fixed timestep after the console revives.
        MonoSingletonAC<PelraRix.Invoker>.Inst.InvokeDelay(
            () => { _tankConsole.ViewSystem.SetTarget(_pivot); },
            Time.fixedDeltaTime);
        ToggleRigidbody(_rigidbody, true);
        base.Revive();
    }

    protected override void ResetPhysics()
    {
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.angularVelocity = Vector3.zero;
    }

    private void ExitSniperMode()
    {
        // The audio block flag is set even when no mode switch follows. SwitchMode toggles the
        // view, so it is only called while in sniper mode.
        MonoSingletonAC<PelraRix.KVRepositoryLite>.Inst.Set("BlockSniperAudio", true, 1);
        if (_tankConsole.ViewSystem.InSniperMode)
            _tankConsole.ViewSystem.SwitchMode(); //退出狙击模式
    }

    public override void SyncRemoteTankPosAndRot(Vector3 position, Quaternion rotation)
    {
    }
}
