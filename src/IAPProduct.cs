using System;

/// <summary>
/// One purchase package of the IAP config (DefaultIapData): its store product id, type and index,
/// price, and what it gives (diamonds ZS, gold JB, blueprints LT of TankID, coat TZ, a chest).
/// </summary>
[Serializable]
public class IAPProduct
{
    public string id;
    public string productId;
    public DataType dataType;
    public int Index;
    public int panel;
    public string price;
    public float price_CN;
    public int scale;
    public int ZS;
    public int FRNum;
    public int JB;
    public int LT;
    public int TankID;
    public int TZ;
    public int chestID;
    public int RedEnvelopesAmount;
    public int redEnvelopes;
}
