/*
 * Bulletin config: those active at a given time, or one by id.
 */
using System;
using System.Collections.Generic;

public interface IBulletinCfgData : ICfgData
{
    List<BulletinCfgItem> GetAllActiveBulletin(DateTime dateTime);

    BulletinCfgItem GetBulletinCfgItem(int id);
}
