using Messegers;

/// <summary>
/// Message bus by event name for listeners with two arguments. Broadcast calls every listener of
/// the name at once; with no listener it does nothing, unless the mode is RequireListener, which
/// throws.
/// </summary>
public static class Messenger<T, U>
{
    public static void AddListener(string eventType, Callback<T, U> handler)
    {
        MessengerEventTable<Callback<T, U>>.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Callback<T, U> handler)
    {
        MessengerEventTable<Callback<T, U>>.RemoveListener(eventType, handler);
    }

    public static void Broadcast(string eventType, T arg1, U arg2)
    {
        Broadcast(eventType, arg1, arg2, MessengerMode.DontRequireListener);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode)
    {
        Callback<T, U> listeners = MessengerEventTable<Callback<T, U>>.GetListeners(eventType, mode);
        if (listeners != null)
        {
            listeners(arg1, arg2);
        }
    }
}
