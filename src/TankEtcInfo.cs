/*
 * Serializable per-tank settings row holding ordering, type, rarity, availability, unlock rule and
 * costs; TankAttrMgr reads TankType and TankRarity from it.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class TankEtcInfo
{
    public int Id;
    public bool IsOpen;
    public int Ord;
    public int PushOrd;
    public TankType TankType;
    public TankRarity TankRarity;
    public TankAvailableLimit AvailableLimt;
    public TankUnlockType UnlockType;
    public int UnlockArg;
    public Cost Cost;//解锁花费
    public Cost AdvCost;//进阶花费
    public int RecoverOilInverval;//出击体的油回复间隔

    public TankEtcInfo()
    {
    }

    public override string ToString()
    {
        return DataUtil.ToString(this);
    }
};
