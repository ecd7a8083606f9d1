using UnityEngine;

/// <summary>
/// Settings of the two ad networks.
/// </summary>
public class AdParams : ScriptableObject
{
    public TapjoyParam TapjoyParam = new TapjoyParam();

    public VungleParam VungleParam = new VungleParam();
}
