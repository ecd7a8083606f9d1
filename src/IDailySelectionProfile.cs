/*
 * Daily selection goods by slot or sorted, plus the day string.
 */
using System.Collections.Generic;

public interface IDailySelectionProfile
{
    void LoadProfile(string content);

    string Day { get; }

    List<DailySelectionGoodsItem> GetSortedGoods();

    DailySelectionGoodsItem GetGoodsItem(int slot);
}
