/*
 * Coats per tank: active coat get and set, availability, time left, purchase by goods index or
 * permanently, and owned permanent coats per tank; set and purchase report success.
 */
using System.Collections.Generic;

public interface ICoatProfile
{
    void LoadProfile(string content);

    int GetTankActiveCoat(int tankId);

    bool SetTankActiveCoat(int tankId, int coatId);

    bool IsCoatAvailable(int tankId, int coatId);

    double GetCoatLeftTime(int tankId, int coatId);

    bool PurchaseCoatCommon(int tankId, int coatId, int goodsIdx);

    bool PurchaseCoatPermanent(int tankId, int coatId);

    Dictionary<int, List<int>> GetOwnPermanentCoat();
}
