/*
 * Declares a player's prop inventory loaded from a string, with per-id amount queries, equipping
 * and unwielding, an equipped-id list, use and purchase.
 */
using System.Collections.Generic;

public interface IPropProfile

{
    void LoadProfile(string content);

    int GetPropAmount(int propId);

    void EquipProp(int propId);

    void UnwieldProp(int propId);

    bool IsPropEquiped(int propId);

    List<int> GetEquipedProp();


    void UseProp(int propId);


    void PurchaseProp(int propId);
}
