using System;
using System.Collections.Generic;
using Messegers;

/// <summary>
/// Message bus by event name for listeners with one argument. Broadcast calls every listener of the
/// name at once; with no listener it does nothing, unless the mode is RequireListener, which
/// throws.
/// </summary>
public static class Messenger<T>
{
    private static readonly Dictionary<string, Callback<T>> _eventTable = new Dictionary<string, Callback<T>>();

    public static void AddListener(string eventType, Callback<T> handler)
    {
        Callback<T> listeners;
        _eventTable.TryGetValue(eventType, out listeners);
        _eventTable[eventType] = listeners + handler;
    }

    public static void RemoveListener(string eventType, Callback<T> handler)
    {
        Callback<T> listeners;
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

    public static void Broadcast(string eventType, T arg1)
    {
        Broadcast(eventType, arg1, MessengerMode.DontRequireListener);
    }

    public static void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        Callback<T> listeners;
        if (_eventTable.TryGetValue(eventType, out listeners))
        {
            listeners(arg1);
        }
        else if (mode == MessengerMode.RequireListener)
        {
            throw new InvalidOperationException(string.Format("Broadcasting message \"{0}\" but no listener found.", eventType));
        }
    }
}
