/// <summary>
/// Holds short string keys for room properties covering mode, game and overtime timing, terrain,
/// friendly fire, friendly battle, AI settings, training camp, config data version and
/// invincibility. Each value must stay unique so two names never address one property.
/// </summary>
static public class RoomPropertyKey
{
    public const string GameMode = "M";
    public const string MaxGameTime = "GT";
    public const string OvertimeTime = "OT";
    public const string Terrain = "T";
    public const string FriendlyFire = "FF";
    public const string AllowAI = "AA";
    public const string MaxAINum = "MAN";
    public const string IsFull = "IF";
    public const string FriendlyBattle = "FB";
    public const string InOvertime = "IO";
    public const string AIInfo = "AI";
    public const string IsTrainingCamp = "TC";
    public const string CfgDataVersion = "DV";
    public const string LoadCfg = "LC";
    public const string Invincibility = "IV";
}
