using System;

/// <summary>
/// One bot of the matchmaking pool: its tank, parts, level and the match factor it plays at.
/// </summary>
[Serializable]
public class AIEtcInfo
{
    public int AiID;

    public int TankId;

    public int TankLevel;

    public int TurretId;

    public int BarrelId;

    public int ArmorId;

    public int Medal;

    public float CombatPower;

    public int MatchFactor;

    public int AiBehaviourLevel;

    public override string ToString()
    {
        return DataUtil.ToString(this);
    }
}
