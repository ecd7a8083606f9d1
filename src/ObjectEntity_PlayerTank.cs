/*
 * Sets up a player tank entity: it stores the booter and proxy, then reads the aim area and top
 * offset from components on the tank's transform, with no attribute loading.
 */
using UnityEngine;

public class ObjectEntity_PlayerTank : ObjectEntity
{
    public override void Init(EntityBooter boot, Transform entityTrans, PhotonTank proxy)
    {
        Boot = boot;
        Proxy = proxy;

        EntityTrans = entityTrans;
        lastPos = EntityTrans.position;
        var keeper = entityTrans.GetComponent<TankHierarchyKeeper>();
        TargetTank = entityTrans.GetComponent<TargetTank>();
        TopCenterPositionInLocal = new Vector3(0, keeper.TopOffsetY, 0);
        AimArea = keeper.AimArea;
    }
}
