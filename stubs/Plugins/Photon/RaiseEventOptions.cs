// Stands in for PUN classic's RaiseEventOptions: who receives a raised event (a value of the game's own ReceiverGroup enum; Others when unset).
using System;

public class RaiseEventOptions
{
    public static readonly RaiseEventOptions Default = new RaiseEventOptions();

    public Enum Receivers;

    internal byte ReceiverCode
    {
        get { return Receivers == null ? (byte)0 : Convert.ToByte(Receivers); }
    }
}
