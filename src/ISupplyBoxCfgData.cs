/*
 * Declares supply box configuration: a string-keyed blueprint count map per box and league, and a
 * per-box unlock value.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;

public interface ISupplyBoxCfgData : ICfgData
{
    Dictionary<string, int> CalcAtLeastRewardBlueprint(int boxId,int league);

    int GetUnlockSusutain (int boxId);
}
