/// <summary>
/// Declares per-tank turret, barrel and armor state loaded from a string. Each part has open and
/// own checks, a bool-returning setter for the active choice, a getter and a purchase call. Tree
/// nodes have their own open check, and SetActiveArmor's refreshMode defaults to true.
/// </summary>
public interface ITurretProfile
{
    void LoadProfile(string content);

    bool IsNodeOpen(int tankId, TurretTreeNode node);
    
    int GetActiveTurret(int tankId);

    bool IsOpenTurret(int tankId, int turretId);

    bool IsOwnTurret(int tankId, int turretId);

    bool SetActiveTurret(int tankId, int turretId);

    void PurchaseTurret(int tankId, int turretId);

    bool IsOpenBarrel(int tankId, int barrelId);

    bool IsOwnBarrel(int tankId, int barrelId);

    int GetActiveBarrel(int tankId);

    bool SetActiveBarrel(int tankId, int barrelId);

    void PurchaseBarrel(int tankId, int barrelId);

    bool IsOpenArmor(int tankId, int armorId);

    bool IsOwnArmor(int tankId, int armorId);

    bool SetActiveArmor(int tankId, int armorId,bool refreshMode=true);

    int GetActiveArmor(int tankId);

    void PurchaseArmor(int tankId, int armorId);
}
