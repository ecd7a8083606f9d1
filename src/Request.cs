using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Queues the calls for the backend and sends them one at a time, oldest first, each as a JSON POST
/// to the server URL of the current region. OnBeforeFlushEvent names the method about to go out and
/// OnCompleteFlushEvent follows once its reply has been handled; Running is true in between.
/// </summary>
public class Request : MonoSingleton<Request>
{
    private readonly Queue<Dictionary<string, object>> _calls = new Queue<Dictionary<string, object>>();
    private UnityWebRequest _www;

    public event Action<string> OnBeforeFlushEvent;
    public event Action OnCompleteFlushEvent;

    public bool Inited { get; private set; }

    public bool Running { get; private set; }

    protected override void Construct()
    {
        DontDestroyOnLoad(gameObject);
        Inited = true;
    }

    protected override void Release()
    {
        ResetRequest();
        Inited = false;
    }

    public void Add(Dictionary<string, object> call)
    {
        _calls.Enqueue(call);
    }

    private void Update()
    {
        Flush();
    }

    /// <summary>
    /// Sends the oldest queued call now, unless one is still on its way.
    /// </summary>
    public void Flush()
    {
        if (Running || _calls.Count == 0)
        {
            return;
        }
        StartCoroutine(Send(_calls.Dequeue()));
    }

    private IEnumerator Send(Dictionary<string, object> call)
    {
        Running = true;
        if (OnBeforeFlushEvent != null)
        {
            OnBeforeFlushEvent(call["method"].ToString());
        }
        var www = UnityExtensions.PostJson(GameConfig.Url, Json.Serialize(call));
        www.timeout = GameConfig.TimeOut;
        _www = www;
        yield return www.SendWebRequest();
        _www = null;
        try
        {
            if (www.isNetworkError || www.isHttpError)
            {
                MonoSingleton<Server>.Inst.HandError(www.responseCode.ToString(), www.error);
            }
            else
            {
                MonoSingleton<Server>.Inst.HandResponse(www.downloadHandler.text);
            }
        }
        finally
        {
            www.Dispose();
            Running = false;
            if (OnCompleteFlushEvent != null)
            {
                OnCompleteFlushEvent();
            }
        }
    }

    /// <summary>
    /// Drops the calls that have not gone out yet.
    /// </summary>
    public void ClearRPCData()
    {
        _calls.Clear();
    }

    /// <summary>
    /// Abandons the call on its way, so its reply is never handled; its flush still completes.
    /// </summary>
    public void ResetRequest()
    {
        StopAllCoroutines();
        if (_www != null)
        {
            _www.Dispose();
            _www = null;
        }
        if (Running)
        {
            Running = false;
            if (OnCompleteFlushEvent != null)
            {
                OnCompleteFlushEvent();
            }
        }
    }
}
