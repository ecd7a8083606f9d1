/*
 * Declares a weapon inventory loaded from a string. It has amount, active-weapon and set-active
 * calls, each with or without a tank type, purchase by tank type, and an equip check. It also
 * gives an owned-weapon dictionary and decrements the active weapon's amount.
 */
using System.Collections.Generic;

public interface IWeaponProfile
{
    void LoadProfile(string content);

    int GetWeaponAmount(int id);

    int GetWeaponAmount(TankType tankType, int id);

    int GetActiveWeapon();

    int GetActiveWeapon(TankType tankType);

    bool SetActiveWeapon(int id);

    bool SetActiveWeapon(TankType tankType, int id);

    void PurchaseWeapon(TankType tankType, int id);
    
    void DecreaseActiveWeaponAmount();

    bool IsEquiped(TankType tankType, int id);


    Dictionary<int, int> GetOwnedWeapon(TankType tankType);

}
