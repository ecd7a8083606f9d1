using System;
using System.Collections.Generic;
using Messegers;

/// <summary>
/// Message bus by event name for listeners without arguments. Broadcast calls every listener of the
/// name at once; with no listener it does nothing, unless the mode is RequireListener, which
/// throws.
/// </summary>
public static class Messenger
{
    private static readonly Dictionary<string, Callback> _eventTable = new Dictionary<string, Callback>();

    public static void AddListener(string eventType, Callback handler)
    {
        Callback listeners;
        _eventTable.TryGetValue(eventType, out listeners);
        _eventTable[eventType] = listeners + handler;
    }

    public static void RemoveListener(string eventType, Callback handler)
    {
        Callback listeners;
        if (_eventTable.TryGetValue(eventType, out listeners))
        {
            listeners -= handler;
            if (listeners == null)
            {
                _eventTable.Remove(eventType);
            }
            else
            {
                _eventTable[eventType] = listeners;
            }
        }
    }

    public static void Broadcast(string eventType)
    {
        Broadcast(eventType, MessengerMode.DontRequireListener);
    }

    public static void Broadcast(string eventType, MessengerMode mode)
    {
        Callback listeners;
        if (_eventTable.TryGetValue(eventType, out listeners))
        {
            listeners();
        }
        else if (mode == MessengerMode.RequireListener)
        {
            throw new InvalidOperationException(string.Format("Broadcasting message \"{0}\" but no listener found.", eventType));
        }
    }
}
