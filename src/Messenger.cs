using Messegers;

/// <summary>
/// Message bus by event name for listeners without arguments. Broadcast calls every listener of the
/// name at once; with no listener it does nothing, unless the mode is RequireListener, which
/// throws.
/// </summary>
public static class Messenger
{
    public static void AddListener(string eventType, Callback handler)
    {
        MessengerEventTable<Callback>.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Callback handler)
    {
        MessengerEventTable<Callback>.RemoveListener(eventType, handler);
    }

    public static void Broadcast(string eventType)
    {
        Broadcast(eventType, MessengerMode.DontRequireListener);
    }

    public static void Broadcast(string eventType, MessengerMode mode)
    {
        Callback listeners = MessengerEventTable<Callback>.GetListeners(eventType, mode);
        if (listeners != null)
        {
            listeners();
        }
    }
}
