/// <summary>
/// Hands back the id of the chest a reward opens; 0 or less means no chest.
/// </summary>
public delegate int GetChestIdCallback();
