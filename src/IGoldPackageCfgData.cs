/*
 * Lists every gold package item in config.
 */
using System.Collections.Generic;

public interface IGoldPackageCfgData : ICfgData
{
    List<GoldItem> GetAllGoldPackage();
}
