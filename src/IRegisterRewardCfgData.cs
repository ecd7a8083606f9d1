/*
 * Declares sign-up reward configuration: the number of reward days, the maximum days shown, and
 * each day's reward string.
 */
using UnityEngine;


public interface IRegisterRewardCfgData : ICfgData
{
    int RewardDays { get; }

    int MaxAppearDays { get; }

    string GetRewardStr(int dayIdx);
}
