/*
 * Coat config: every coat id, and info per coat id.
 */
using System.Collections.Generic;

public interface ICoatCfgData : ICfgData
{
    List<int> AllCoat { get; }

    CoatCfgInfo GetCoatCfgInfo(int coatId);
}
