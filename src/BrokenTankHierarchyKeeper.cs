/*
 * Shows a darkened wreck in place of a destroyed tank. Start tints every child material dark grey.
 * Show moves Root onto another keeper and copies its turret, barrel, coat and turret angle, with
 * armor hidden. It also copies the keeper's hull and main-gun box colliders, then schedules a
 * smoke effect after 1.5 s and a nav mesh hole after 0.5 s. Hide cancels whatever is still
 * pending, releases the smoke and the hole, and deactivates Root.
 */
using UnityEngine;
using UnityEngine.AI;

public class BrokenTankHierarchyKeeper : BaseTankHierarchyKeeper
{
    private void Start()
    {
        SetColorBlack();
    }

    private void SetColorBlack()
    {
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        for (var i = 0; i < renderers.Length; i++)
        {
            var material = renderers[i].material;
            var color = material.color;
            // Only RGB is set to 0.25, so alpha is kept; this runs once in Start, on the renderers
            // active at that time.
            color.b = color.g = color.r = 0.25f;
            material.color = color;
        }
    }

    private GameObject effectPart;
    private GameObject navHoleObj;

    public void Show(BaseTankHierarchyKeeper keeper)
    {
        Root.gameObject.SetActive(true);

        Root.position = keeper.transform.position;
        Root.rotation = keeper.transform.rotation;

        // The keeper's indices are 0-based, so 1 is added to match the 1-based input of
        // SetTurretAndBarrelIndexAndArmor.
        var turretIndex = keeper.TurretIndex + 1;
        var barrelIndex = keeper.BarrelIndex + 1;

        SetTurretAndBarrelIndexAndArmor(turretIndex, barrelIndex, 0, keeper.CoatId);

        // Runs after the index call, so Turret already points at the newly chosen turret.
        Turret.localEulerAngles = keeper.Turret.localEulerAngles;
        MakeCollider(keeper);
        Invoke("MakeSmoke", 1.5f);
        Invoke("MakeNavHole", 0.5f);
    }

    private BoxCollider bodyCollider;
    private BoxCollider turretCollider;

    private void MakeCollider(BaseTankHierarchyKeeper keeper)
    {
        Transform bodyTransform = keeper.ModelRoot.Find("Body");
        if (bodyTransform != null)
        {
            // Each collider object is created once and reused by later Show calls, with its box
            // copied again from the keeper every time.
            if (bodyCollider == null)
            {
                var obj = new GameObject("_body");
                obj.layer = LayerMgr.Layer_Building;
                bodyCollider = obj.AddComponent<BoxCollider>();
            }

            bodyCollider.transform.parent = transform;
            bodyCollider.transform.position = bodyTransform.transform.position;
            bodyCollider.transform.rotation = bodyTransform.transform.rotation;
            var c = bodyTransform.GetComponent<BoxCollider>();
            bodyCollider.center = c.center;
            bodyCollider.size = c.size;
        }

        // Turret index 0 looks for a child named MainGun_1.
        var turretTrans = keeper.Turret.Find("MainGun_" + (keeper.TurretIndex + 1));
        if (turretTrans != null)
        {
            if (turretCollider == null)
            {
                var obj = new GameObject("_mainGun");
                obj.layer = LayerMgr.Layer_Building;
                turretCollider = obj.AddComponent<BoxCollider>();
            }

            turretCollider.transform.parent = transform;
            turretCollider.transform.position = turretTrans.transform.position;
            turretCollider.transform.rotation = turretTrans.transform.rotation;
            var c = turretTrans.GetComponent<BoxCollider>();
            turretCollider.center = c.center;
            turretCollider.size = c.size;
        }
    }

    public void Hide()
    {
        // Cancelling first keeps a pending smoke effect or hole from appearing after the wreck is
        // hidden.
        CancelInvoke("MakeSmoke");
        CancelInvoke("MakeNavHole");
        if (effectPart != null)
        {
            EffectMgr.DestroyPoolObjectDelay(effectPart);
            effectPart = null;
        }

        if (navHoleObj != null)
        {
            Destroy(navHoleObj);
        }

        Root.gameObject.SetActive(false);
    }

    private void MakeSmoke()
    {
        var prefab = EffectMgr.Inst.GetPrefab("TankFire_Broken");
        effectPart = ObjectPoolManager.createPooled(prefab, transform.position + Vector3.up * 1.2f, transform.rotation);
    }

    private void MakeNavHole()
    {
        navHoleObj = new GameObject("NavHole");
        navHoleObj.transform.position = transform.position;
        var navMeshObstacle = navHoleObj.AddComponent<NavMeshObstacle>();
        navMeshObstacle.shape = NavMeshObstacleShape.Capsule;
        // A capsule of radius 3 carves the nav mesh only while it stays still.
        navMeshObstacle.radius = 3;
        navMeshObstacle.carveOnlyStationary = true;
        navMeshObstacle.carving = true;
    }
}
