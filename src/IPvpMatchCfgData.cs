/*
 * Declares matchmaking configuration: compute a player's int match factor, map that factor to an
 * area, then fetch that area's parameters.
 */
using UnityEngine;

public interface IPvpMatchCfgData : ICfgData
{
	int GetMatchArea(int matchFactor);

	PvpMatchParam GetPvpMatchParam(int area);

    int CalcPlayerMatchFactor(int tankId, int medal, float combatPower, ActMode actMode);
}
