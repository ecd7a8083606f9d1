using UIBinding;

/// <summary>
/// One weapon in a weapon list.
/// </summary>
public class WeaponModel : ItemContext
{
}
