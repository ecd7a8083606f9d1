/*
 * Lucky gift items by index or as a full list.
 */
using System.Collections.Generic;

public interface ILuckyGiftCfgData : ICfgData
{
    LuckyGiftItem GetLuckyGiftItem(int index);

    List<LuckyGiftItem> GetAllLuckyGiftItem();
}
