using UnityEngine;

/// <summary>
/// A tank as an aiming target, on the tank's root: its box (the hierarchy keeper's offsets around
/// the pivot), whether it is alive and exposed, and whether any of its renderers is on screen.
/// </summary>
public class TargetTank : MonoBehaviour
{
    private EntityBooter _booter;
    private BaseTankHierarchyKeeper _keeper;
    private Renderer[] _renderers;
    private readonly Vector3[] _cornersInWorld = new Vector3[8];

    private EntityBooter Booter
    {
        get { return _booter != null ? _booter : (_booter = GetComponent<EntityBooter>()); }
    }

    private BaseTankHierarchyKeeper Keeper
    {
        get { return _keeper != null ? _keeper : (_keeper = GetComponent<BaseTankHierarchyKeeper>()); }
    }

    public bool IsAlive
    {
        get { return Booter != null && Booter.IsAlive; }
    }

    public bool IsExposed
    {
        get { return Booter != null && Booter.Entity != null && Booter.Entity.IsExposed; }
    }

    public bool IsVisible
    {
        get
        {
            if (_renderers == null)
            {
                _renderers = GetComponentsInChildren<Renderer>(true);
            }
            foreach (var r in _renderers)
            {
                if (r != null && r.isVisible)
                {
                    return true;
                }
            }
            return false;
        }
    }

    private Vector3 BoxMin
    {
        get { return new Vector3(-Keeper.OffsetX, Keeper.BottomOffsetY, Keeper.BackOffsetZ); }
    }

    private Vector3 BoxMax
    {
        get { return new Vector3(Keeper.OffsetX, Keeper.TopOffsetY, Keeper.FrontOffsetZ); }
    }

    /// <summary>
    /// The centre of the box in world space.
    /// </summary>
    public Vector3 Position
    {
        get { return transform.TransformPoint((BoxMin + BoxMax) * 0.5f); }
    }

    /// <summary>
    /// The eight corners of the box in world space; the array is reused on every read.
    /// </summary>
    public Vector3[] CornersInWorld
    {
        get
        {
            Vector3 min = BoxMin;
            Vector3 max = BoxMax;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
                _cornersInWorld[i] = transform.TransformPoint(corner);
            }
            return _cornersInWorld;
        }
    }

    public bool InBounds(Vector3 worldPoint)
    {
        Vector3 local = transform.InverseTransformPoint(worldPoint);
        Vector3 min = BoxMin;
        Vector3 max = BoxMax;
        return local.x >= min.x && local.x <= max.x && local.y >= min.y && local.y <= max.y && local.z >= min.z && local.z <= max.z;
    }
}
