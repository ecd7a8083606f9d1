/// <summary>
/// Holds short string keys for per-player properties, so writers and readers of each value use the
/// same key. Every value must stay unique, since two names sharing one string would address the
/// same property.
/// </summary>
static public class PlayerPropertyKey
{
    public const string Id = "ID";
    public const string TankId = "TID";
    public const string TurretIndex = "TIX";
    public const string BarrelIndex = "BIX";
    public const string ArmorIndex = "AIX";
    public const string CoatId = "CID";
    public const string WeaponId = "WID";
    public const string AvatarId = "AID";
    public const string Url = "URL";
    public const string Version = "VR";
    public const string Platform = "PF";
    public const string Region = "RG";
    public const string AutoReady = "AR";
    public const string ActMode = "AM";
    public const string CombatPower = "CP";
    public const string BackupInfo = "BI";
}
