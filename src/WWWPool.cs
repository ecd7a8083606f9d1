using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs WWW requests on workers that live on one GameObject of the pool. A worker that has
/// finished is handed out again by Spawn; Destroy removes the pool and stops what still runs.
/// </summary>
public class WWWPool
{
    public class Worker : MonoBehaviour
    {
        public bool Busy { get; private set; }

        /// <summary>
        /// Sends postData when it is not null, else reads; the callback gets success, the error
        /// and the bytes received.
        /// </summary>
        public void Communicate(string url, byte[] postData, Action<bool, string, byte[]> callback)
        {
            Busy = true;
            StartCoroutine(Run(url, postData, callback));
        }

        private IEnumerator Run(string url, byte[] postData, Action<bool, string, byte[]> callback)
        {
            var www = postData == null ? new WWW(url) : new WWW(url, postData);
            yield return www;
            Busy = false;
            bool success = string.IsNullOrEmpty(www.error);
            if (callback != null)
            {
                callback(success, www.error, www.bytes);
            }
        }
    }

    private readonly GameObject _host;
    private readonly List<Worker> _workers = new List<Worker>();

    public WWWPool()
    {
        _host = new GameObject(typeof(WWWPool).Name);
        UnityEngine.Object.DontDestroyOnLoad(_host);
    }

    public Worker Spawn()
    {
        foreach (var worker in _workers)
        {
            if (!worker.Busy)
            {
                return worker;
            }
        }
        var newWorker = _host.AddComponent<Worker>();
        _workers.Add(newWorker);
        return newWorker;
    }

    public void Destroy()
    {
        _workers.Clear();
        UnityEngine.Object.Destroy(_host);
    }
}
