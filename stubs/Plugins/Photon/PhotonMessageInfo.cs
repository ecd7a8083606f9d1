// Stands in for PUN classic's PhotonMessageInfo: the server time at which a message was sent.
public struct PhotonMessageInfo
{
    private readonly int _timeInt;

    public PhotonMessageInfo(int timestamp)
    {
        _timeInt = timestamp;
    }

    public double timestamp
    {
        get { return (uint)_timeInt / 1000.0; }
    }
}
