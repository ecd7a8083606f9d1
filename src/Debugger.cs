using System.Diagnostics;
using Debug = UnityEngine.Debug;

/// <summary>
/// Game log. Log, LogFormat and LogWarning are compiled into debug builds only; errors and
/// LogForever are always written.
/// </summary>
public static class Debugger
{
    [Conditional("DEBUG")]
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    [Conditional("DEBUG")]
    public static void LogFormat(string format, params object[] args)
    {
        Debug.LogFormat(format, args);
    }

    [Conditional("DEBUG")]
    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }

    public static void LogErrorFormat(string format, params object[] args)
    {
        Debug.LogErrorFormat(format, args);
    }

    public static void LogForever(object message)
    {
        Debug.Log(message);
    }
}
