using Messegers;

/// <summary>
/// Message bus by event name for listeners with one argument. Broadcast calls every listener of the
/// name at once; with no listener it does nothing, unless the mode is RequireListener, which
/// throws.
/// </summary>
public static class Messenger<T>
{
    public static void AddListener(string eventType, Callback<T> handler)
    {
        MessengerEventTable<Callback<T>>.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Callback<T> handler)
    {
        MessengerEventTable<Callback<T>>.RemoveListener(eventType, handler);
    }

    public static void Broadcast(string eventType, T arg1)
    {
        Broadcast(eventType, arg1, MessengerMode.DontRequireListener);
    }

    public static void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        Callback<T> listeners = MessengerEventTable<Callback<T>>.GetListeners(eventType, mode);
        if (listeners != null)
        {
            listeners(arg1);
        }
    }
}
