using System.Collections.Generic;

/// <summary>
/// Compares TankAttrType keys as ints, so dictionaries keyed by it never box the enum.
/// </summary>
public struct TankAttrTypeComparer : IEqualityComparer<TankAttrType>
{
    public bool Equals(TankAttrType x, TankAttrType y)
    {
        return x == y;
    }

    public int GetHashCode(TankAttrType obj)
    {
        return (int)obj;
    }
}
