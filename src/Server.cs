using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The game's side of its backend. A call names a server method and its arguments and goes out for
/// the current user as {"method", "args", "uid"}. A reply brings the server clock ("time", Unix
/// seconds) and names the RPCModelServer method to run with its "data", or carries an "error" of
/// [code, message] that goes to ProcessError; a reply that names nothing only completes the call.
/// </summary>
public class Server : MonoSingleton<Server>
{
    private int _lastCallId;

    public int HandRequest(string method, params object[] args)
    {
        MonoSingleton<Request>.Inst.Add(new Dictionary<string, object>
        {
            {"method", method},
            {"args", args ?? new object[0]},
            {"uid", Identifys.UserId}
        });
        return ++_lastCallId;
    }

    public void HandResponse(string text)
    {
        var reply = Json.Deserialize(text) as Dictionary<string, object>;
        if (reply == null)
        {
            HandError("-32700", "Parse error");
            return;
        }
        object value;
        if (reply.TryGetValue("time", out value) && value != null)
        {
            MonoSingleton<TimeManager>.Inst.ServerTimestamp = Convert.ToDouble(value);
        }
        if (reply.TryGetValue("error", out value) && value != null)
        {
            Dispatch("ProcessError", value);
            return;
        }
        if (reply.TryGetValue("method", out value) && value != null)
        {
            object data;
            reply.TryGetValue("data", out data);
            Dispatch(value.ToString(), data);
        }
    }

    public void HandError(string code, string message)
    {
        Dispatch("ProcessError", new List<object> { code, message });
    }

    private static void Dispatch(string method, object data)
    {
        MonoSingleton<RPCModelServer>.Inst.CallMethod(method, data);
    }
}
