/*
 * In-app purchase chests loaded from content: count and full list.
 */
using System.Collections.Generic;

public interface IIAPChestProfile
{
    void LoadProfile(string content);

    int GetChestAmount();

    List<IAPChest> GetAllChest();
}
