/*
 * Declares VIP status loaded from an expiry time, with a VIP check, purchase, and remaining time
 * as a number or string, or as an end date.
 */
using LitJson;

public interface IVipProfile
{
    void LoadProfile(double vipExpireTime);

    bool IsVip();

    bool PurchaseVip(int vipId);

    double GetLeftTime();

    string GetLeftTimeStr();

    System.DateTime GetEndTime();

}
