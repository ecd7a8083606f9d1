// Stands in for PUN classic's PhotonStream: the values one observed object writes and its mirrors read back in the same order.
using System.Collections.Generic;

public class PhotonStream
{
    private readonly bool _write;
    private readonly List<object> _data;
    private int _currentItem;

    public PhotonStream(bool write, object[] incomingData)
    {
        _write = write;
        _data = incomingData == null ? new List<object>() : new List<object>(incomingData);
    }

    public bool isWriting
    {
        get { return _write; }
    }

    public bool isReading
    {
        get { return !_write; }
    }

    public void SendNext(object obj)
    {
        if (_write)
        {
            _data.Add(obj);
        }
    }

    public object ReceiveNext()
    {
        if (_write || _currentItem >= _data.Count)
        {
            return null;
        }
        return _data[_currentItem++];
    }
}
