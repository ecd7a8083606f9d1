using Messegers;

/// <summary>
/// Message bus by event name for listeners with four arguments. Broadcast calls every listener of
/// the name at once; with no listener it does nothing, unless the mode is RequireListener, which
/// throws.
/// </summary>
public static class Messenger<T, U, V, K>
{
    public static void AddListener(string eventType, Callback<T, U, V, K> handler)
    {
        MessengerEventTable<Callback<T, U, V, K>>.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Callback<T, U, V, K> handler)
    {
        MessengerEventTable<Callback<T, U, V, K>>.RemoveListener(eventType, handler);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3, K arg4)
    {
        Broadcast(eventType, arg1, arg2, arg3, arg4, MessengerMode.DontRequireListener);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3, K arg4, MessengerMode mode)
    {
        Callback<T, U, V, K> listeners = MessengerEventTable<Callback<T, U, V, K>>.GetListeners(eventType, mode);
        if (listeners != null)
        {
            listeners(arg1, arg2, arg3, arg4);
        }
    }
}
