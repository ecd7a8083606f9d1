using System;

/// <summary>
/// Senior account: VIP lasts until the expiry time, in server Unix seconds.
/// </summary>
public class VipProfile : IVipProfile
{
    private double _vipExpireTime;

    public void LoadProfile(double vipExpireTime)
    {
        _vipExpireTime = vipExpireTime;
    }

    public bool IsVip()
    {
        return GetLeftTime() > 0;
    }

    /// <summary>
    /// Sends the purchase when the wallet covers the configured price; the new expiry time comes
    /// back with the server's reply.
    /// </summary>
    public bool PurchaseVip(int vipId)
    {
        VipCfgInfo info = CfgDataCollection.GetVipCfgData(true).GetVipCfgInfo(vipId);
        if (info == null || !ProfileMgr.PlayerWallet.IsMoneyEnough(info.price))
        {
            return false;
        }
        MonoSingleton<Server>.Inst.HandRequest("PurchaseVip", vipId);
        return true;
    }

    public double GetLeftTime()
    {
        double leftTime = _vipExpireTime - MonoSingleton<TimeManager>.Inst.ServerTimestamp;
        return leftTime > 0 ? leftTime : 0;
    }

    public string GetLeftTimeStr()
    {
        return TimeFormatter.FormatTime(GetLeftTime());
    }

    public DateTime GetEndTime()
    {
        return TimeManager.UNIX_START.AddSeconds(_vipExpireTime);
    }
}
