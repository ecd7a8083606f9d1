/// <summary>
/// Level table: max level, per-level gold and metal caps, minimum exp, level from exp and level
/// progress.
/// </summary>
public interface IExpCfgData : ICfgData
{
    int MaxLevel { get; }

    int GetMaxGold(int level);

    int GetMaxMetal(int level);

    int GetMinExp(int _level);

    int GetLevel(int _exp);

    float CalcLevelProgress(int _exp);
}
