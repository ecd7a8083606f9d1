using System;

/// <summary>
/// A price: the currency and the amount of it.
/// </summary>
[Serializable]
public class Cost
{
    public CostType CostType;

    public int Value;

    public Cost()
    {
    }

    public Cost(CostType costType, int value)
    {
        CostType = costType;
        Value = value;
    }

    /// <summary>
    /// No price at all, e.g. for a level that cannot be bought.
    /// </summary>
    public static Cost None
    {
        get { return new Cost(CostType.none, 0); }
    }

    /// <summary>
    /// A price of nothing.
    /// </summary>
    public static Cost Free
    {
        get { return new Cost(CostType.ZS, 0); }
    }

    public void SetValue(CostType costType, int value)
    {
        CostType = costType;
        Value = value;
    }

    /// <summary>
    /// Two costs are equal when both currency and amount match; two nulls are equal too.
    /// </summary>
    public static bool IsEqual(Cost a, Cost b)
    {
        if (a == null || b == null)
        {
            return a == b;
        }
        return a.CostType == b.CostType && a.Value == b.Value;
    }

    public override string ToString()
    {
        return string.Format("[Cost: CostType={0}, Value={1}]", CostType, Value);
    }
}
