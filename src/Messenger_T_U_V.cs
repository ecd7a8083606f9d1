using Messegers;

/// <summary>
/// Message bus by event name for listeners with three arguments. Broadcast calls every listener of
/// the name at once; with no listener it does nothing, unless the mode is RequireListener, which
/// throws.
/// </summary>
public static class Messenger<T, U, V>
{
    public static void AddListener(string eventType, Callback<T, U, V> handler)
    {
        MessengerEventTable<Callback<T, U, V>>.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Callback<T, U, V> handler)
    {
        MessengerEventTable<Callback<T, U, V>>.RemoveListener(eventType, handler);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3)
    {
        Broadcast(eventType, arg1, arg2, arg3, MessengerMode.DontRequireListener);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode)
    {
        Callback<T, U, V> listeners = MessengerEventTable<Callback<T, U, V>>.GetListeners(eventType, mode);
        if (listeners != null)
        {
            listeners(arg1, arg2, arg3);
        }
    }
}
