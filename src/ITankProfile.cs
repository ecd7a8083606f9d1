/*
 * Declares owned-tank state loaded from a string: ownership and selectability checks, the owned id
 * list, and owned counts overall, by type and by rarity.
 */
using System.Collections.Generic;

public interface ITankProfile
{
    void LoadOwnedTank(string content);

    bool IsOwned(int tankId);

    bool CanBeChoose(int tankId);

    List<int> GetOwnedTanks();

    int GetOwnedTankCount();

    int GetOwnedTankCountWithTankType(TankType tankType);

    int GetOwnedTankCountWithTankRarity(TankRarity tankRarity);
}
