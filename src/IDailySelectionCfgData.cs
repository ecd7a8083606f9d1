/// <summary>
/// Gives the unlock level of a daily selection slot.
/// </summary>
public interface IDailySelectionCfgData : ICfgData
{
    int GetSlotUnlockLevel(int slotId);
}
