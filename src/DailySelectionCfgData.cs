/*
 * Maps slot ids 1 to 6 to fixed unlock levels set in the constructor, so slot 4 gives 7;
 * LoadConfig reads no file and leaves this table as it is.
 */
using System.Collections.Generic;

public class DailySelectionCfgData : IDailySelectionCfgData, ICfgData
{
    private Dictionary<int, int> unlockDic;

    public DailySelectionCfgData()
    {
        Dictionary<int, int> dictionary = new Dictionary<int, int>();
        dictionary.Add(1, 1);
        dictionary.Add(2, 1);
        dictionary.Add(3, 3);
        dictionary.Add(4, 7);
        dictionary.Add(5, 11);
        dictionary.Add(6, 15);
        this.unlockDic = dictionary;
    }

    public void LoadConfig()
    {
    }

    public int GetSlotUnlockLevel(int slotId)
    {
        int result;
        // Slot ids outside the table return int.MaxValue instead of failing.
        if (!this.unlockDic.TryGetValue(slotId, out result))
        {
            result = int.MaxValue;
        }
        return result;
    }
}
