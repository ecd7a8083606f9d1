using System;
using System.Collections.Generic;

/// <summary>
/// The listeners of the Messenger classes by event name, one table for each callback type.
/// </summary>
internal static class MessengerEventTable<TCallback> where TCallback : Delegate
{
    private static readonly Dictionary<string, TCallback> _eventTable = new Dictionary<string, TCallback>();

    public static void AddListener(string eventType, TCallback handler)
    {
        TCallback listeners;
        _eventTable.TryGetValue(eventType, out listeners);
        _eventTable[eventType] = (TCallback)Delegate.Combine(listeners, handler);
    }

    public static void RemoveListener(string eventType, TCallback handler)
    {
        TCallback listeners;
        if (_eventTable.TryGetValue(eventType, out listeners))
        {
            listeners = (TCallback)Delegate.Remove(listeners, handler);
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

    /// <summary>
    /// The listeners of the event, or null when it has none; with none, RequireListener throws.
    /// </summary>
    public static TCallback GetListeners(string eventType, MessengerMode mode)
    {
        TCallback listeners;
        if (!_eventTable.TryGetValue(eventType, out listeners) && mode == MessengerMode.RequireListener)
        {
            throw new InvalidOperationException(string.Format("Broadcasting message \"{0}\" but no listener found.", eventType));
        }
        return listeners;
    }
}
