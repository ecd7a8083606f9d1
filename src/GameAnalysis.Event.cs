/*
 * Sends a named custom event through TalkingDataGA with the shared extra parameters plus the
 * caller's; nothing is sent until _gameAnalysisParams is set.
 */
using System.Collections.Generic;

public static partial class GameAnalysis
{
    /// <summary>
    /// 自定义事件
    /// </summary>
    public static void Event(string eventName, Dictionary<string, object> parameters = null)
    {
        if (_gameAnalysisParams == null)
            return;

        // A fresh dictionary, so caller keys override the extras.
        var eventParameters = new Dictionary<string, object>(GetExtraParams());
        if (parameters != null)
        {
            foreach (var parameter in parameters)
            {
                eventParameters[parameter.Key] = parameter.Value;
            }
        }
        TalkingDataGA.OnEvent(eventName, eventParameters);
    }
}
