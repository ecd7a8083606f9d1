/*
 * Declares a wallet over three currencies, gold, diamond and metal. It has a loader for each
 * currency and affordability checks that take a single type and amount, one cost or a cost list.
 * Add and spend operations take either one cost or a list.
 */
using System.Collections.Generic;

public interface IPlayerWalletProfile
{
    int Gold { get; }
    int Diamond { get; }
    int Metal { get; }

    void LoadGold(int value);

    void LoadDiamond(int value);

    void LoadMetal(int value);

    bool IsMoneyEnough(CostType costyType, int costValue);

    bool IsMoneyEnough(Cost cost);

    bool IsMoneyEnough(List<Cost> costList);

    void IncreaseMoney(List<Cost> costList);

    void IncreaseMoney(CostType costType, int value);

    void ConsumeCost(List<Cost> costList);

    void ConsumeCost(Cost cost);
}
