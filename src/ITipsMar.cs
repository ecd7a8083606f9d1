/*
 * Shows a reward tip text from a start position, optionally after a delay.
 */
using UnityEngine;

public interface ITipsMar
{
    void CreateRewardTip(string txt, Vector3 startPos, float delay = 0);
}
