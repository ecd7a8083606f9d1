  /*
   * Resolves named Unity layers to indices once, builds the layer bitmasks used for raycasts and
   * visibility checks, and keeps tag name constants. The static constructor runs on the first
   * access to any member, so the layer values, the masks and the bullet collision rules all exist
   * only after something touches LayerMgr. Each mask is a bit set in which bit n stands for layer
   * n.
   */
  using UnityEngine;

public static class LayerMgr
{
	public const string Tag_Player = "Player";
	public const string Tag_Npc = "Npc";
	public const string Tag_CanBeDestroyed = "CanBeDestroyed";
	public const string Tag_CanBeDown = "CanBeDown";
	public const string Tag_Prop = "Prop";
    public const string Tag_InvisibleWall = "InvisibleWall";
    public const string Tag_Bullet = "Bullet";
    public const string Tag_BrokenTank = "BrokenTank";
    public const string Tag_Curbstone = "Curbstone";

	/// <summary>
	/// LayerMask.NameToLayer returns -1 for a name that is not defined in the project; C# masks the
	/// shift count to five bits, so 1 &lt;&lt; -1 sets bit 31.
	/// </summary>
	static LayerMgr()
	{
		Layer_UI = LayerMask.NameToLayer("UI");
		Layer_PlayerTankBody = LayerMask.NameToLayer("PlayerTankBody");
		Layer_OtherTankBody = LayerMask.NameToLayer("OtherTankBody");
		Layer_Building = LayerMask.NameToLayer("Building");
		Layer_Bullet = LayerMask.NameToLayer(Tag_Bullet);
		Layer_Terrain = LayerMask.NameToLayer("Terrain");
		Layer_TankBumper = LayerMask.NameToLayer("TankBumper");
        Layer_Water = LayerMask.NameToLayer("Water");
		Layer_Default = LayerMask.NameToLayer("Default");
        Layer_InvisibleWall = LayerMask.NameToLayer(Tag_InvisibleWall);
        Layer_Muzzle = LayerMask.NameToLayer("Muzzle");
		Layer_Stone = LayerMask.NameToLayer("Stone");
		Layer_Hole = LayerMask.NameToLayer("Hole");
		Layer_Outline = LayerMask.NameToLayer("Outline");
		Layer_DontClip = LayerMask.NameToLayer("DontClip");
        Layer_KeepTankCollisionSteady = LayerMask.NameToLayer("KeepTankCollisionSteady");
        Layer_WheelCollider = LayerMask.NameToLayer("WheelCollider");
        Layer_Track = LayerMask.NameToLayer("Track");


        // Example: if Building were layer 8, the mask would be 1 << 8 = 256.
        LayerMask_Building = 1 << Layer_Building;
        LayerMask_InvisibleWall = 1 << Layer_InvisibleWall;
		// Raycasts against this mask also hit objects left on the Default layer.
		LayerMask_Terrain = 1 << Layer_Terrain | 1 << Layer_Default;
		// Buildings, terrain, default objects, stones and holes all count as environment;
		// SightRadarMgr uses this mask to test whether line of sight is blocked.
		LayerMask_Environment = 1 << Layer_Building | 1 << Layer_Terrain | 1 << Layer_Default | 1 << Layer_Stone | 1 << Layer_Hole;
		// Outline is included so tank parts on that layer still register as tanks.
		LayerMask_Tank = 1 << Layer_PlayerTankBody | 1 << Layer_OtherTankBody | 1 << Layer_Outline;
		LayerMask_OtherTank = 1 << Layer_OtherTankBody | 1 << Layer_Outline;
		// Inverted mask: every layer except the listed ones, so a ray through UI, the player's own
		// body, bullets, invisible walls, muzzles and helper colliders is not stopped by them.
		LayerMask_CheckOtherTankVisible = ~(1 << Layer_UI | 1 << Layer_PlayerTankBody | 1 << Layer_Bullet | 1 << Layer_InvisibleWall | 1 << Layer_Muzzle | 1 << Layer_WheelCollider | 1 << Layer_KeepTankCollisionSteady);
        // Sniper mode hides only UI, the player's body and the muzzle; every other layer stays in
        // the mask.
        LayerMask_SniperMode = ~(1 << Layer_UI | 1 << Layer_PlayerTankBody | 1 << Layer_Muzzle);
        // Every layer except UI.
        LayerMask_NormalMode = ~(1 << Layer_UI);

        // The Capture layer is looked up here without keeping its index.
        LayerMask_Capture = 1 << LayerMask.NameToLayer("Capture");

        // Turns off physics contacts between bullets, and between bullets and invisible walls or
        // wheel colliders, for the whole project.
        Physics.IgnoreLayerCollision(Layer_Bullet, Layer_Bullet);
        Physics.IgnoreLayerCollision(Layer_Bullet, Layer_InvisibleWall);
        Physics.IgnoreLayerCollision(Layer_Bullet, Layer_WheelCollider);
    }

    /// <summary>
    /// Some of these setters are public, so other code can replace a value after the static
    /// constructor has set it.
    /// </summary>
    public static int Layer_UI { get; set; }
	public static int Layer_Water { get; set; }
    public static int Layer_PlayerTankBody { get; private set; }
	public static int Layer_OtherTankBody { get; private set; }
	public static int Layer_Building { get; private set; }
	public static int Layer_TankBumper { get; private set; }
	public static int Layer_KeepTankCollisionSteady { get; private set; }
	public static int Layer_Terrain { get; set; }
	private static int Layer_Default { get; set; }
	public static int Layer_Stone { get; set; }
	private static int Layer_Hole { get; set; }
	private static int Layer_Bullet { get; set; }
	public static int Layer_InvisibleWall { get; private set; }
	private static int Layer_Muzzle { get; set; }
	public static int Layer_Outline { get; private set; }
	public static int Layer_DontClip { get; private set; }
    public static int Layer_WheelCollider { get; private set; }
    public static int Layer_Track { get; private set; }

    /// <summary>
    /// LayerMask converts implicitly to and from int, which is why the constructor can assign the
    /// shifted ints directly.
    /// </summary>
    public static LayerMask LayerMask_Building { get; private set; }
	public static LayerMask LayerMask_InvisibleWall { get; private set; }
	public static LayerMask LayerMask_Terrain { get; private set; }
	public static LayerMask LayerMask_Environment { get; private set; }
	public static LayerMask LayerMask_Tank { get; private set; }
	public static LayerMask LayerMask_OtherTank { get; set; }
	public static LayerMask LayerMask_CheckOtherTankVisible { get; private set; }
	public static LayerMask LayerMask_SniperMode { get; private set; }
	public static LayerMask LayerMask_NormalMode { get; private set; }
	public static LayerMask LayerMask_Capture { get; private set; }
}
