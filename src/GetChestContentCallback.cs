using System.Collections.Generic;

/// <summary>
/// Hands back what an opened chest holds, read when the chest page shows its contents.
/// </summary>
public delegate List<RewardContentItem> GetChestContentCallback();
