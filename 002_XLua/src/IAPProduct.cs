using System;

/// <summary>
/// One purchase package of the IAP config (DefaultIapData): its store product id, type, price and
/// contents.
/// </summary>
[Serializable]
public class IAPProduct
{
    public int id;
    public string productId;
    public DataType dataType;
    public int Index;
    public string price;
    public float price_CN;
    public int ZS;
    public int FRNum;
    public int RedEnvelopesAmount;
    public int redEnvelopes;
    public int TankID;
    public int chestID;
    public int TZ;
}
