/*
 * Compares AITankStateType values directly and hashes each by its integer value, as an equality
 * comparer for collections keyed by state type.
 */
using System.Collections;
using System.Collections.Generic;

public struct AITankStateTypeComparer : IEqualityComparer<AITankStateType>
{
    public bool Equals(AITankStateType x, AITankStateType y)
    {
        return x == y;
    }

    public int GetHashCode(AITankStateType aiTankStateType)
    {
        return (int)aiTankStateType;
    }
}
