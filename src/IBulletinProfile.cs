/*
 * Tracks which bulletins were checked and lists those still to display.
 */
using System.Collections.Generic;

public interface IBulletinProfile
{
    void LoadProfile(string content);

    bool IsBulletinChecked(int id);

    List<BulletinCfgItem> GetAllNeedDisplayBulletin();

    void CheckBulletin(int id);
}
