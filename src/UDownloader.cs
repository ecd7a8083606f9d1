/*
 * Streams one HTTP download to a file on a thread-pool worker and reports it on the caller's
 * thread. DownloadAsync makes a DownloadTask and queues Download; the worker writes the task's
 * State, sizes and Error, and Update polls those fields each frame to raise events. State is
 * volatile and the sizes go through Interlocked, since both threads touch them. Release cancels
 * the worker through a token and stops all events.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;

/// <summary>
/// Downloads one file on a worker thread. Events are raised only from Update, which the owner calls
/// every frame on the main thread: progress while bytes arrive, then completed or failed once.
/// </summary>
public class UDownloader
{
    public class DownloadTask
    {
        public string Url;
        public string SavePath;
        /// <summary>
        /// Moves from Prepare to DownLoading once headers arrive, then to Complete or Failed; only
        /// the worker writes it.
        /// </summary>
        public volatile AsyncTaskState State;
        public long ReceiveSize;
        public long TotalSize;
        public Exception Error;
    }

    /// <summary>
    /// One HttpClient shared by every downloader instance.
    /// </summary>
    private static readonly HttpClient _client = new HttpClient();
    private static readonly string[] SizeUnits = { "B", "KB", "MB", "GB" };

    private readonly Stopwatch _watch = new Stopwatch();
    private CancellationTokenSource _cancel;
    /// <summary>
    /// Set once a final event has been raised or Release has run; Update then does nothing until
    /// the next DownloadAsync.
    /// </summary>
    private bool _finished;

    /// <summary>
    /// url, save path, seconds taken.
    /// </summary>
    public event Action<string, string, float> OnDownloadCompleted;

    /// <summary>
    /// url, bytes received, bytes in all (-1 when the server does not say), bytes per second.
    /// </summary>
    public event Action<string, long, long, float> OnDownloadProgress;

    public event Action<string, string, Exception> OnDownloadFailed;

    public DownloadTask AsyncTask { get; private set; }

    public void DownloadAsync(string url, string savePath)
    {
        var task = new DownloadTask { Url = url, SavePath = savePath, State = AsyncTaskState.Prepare, TotalSize = -1 };
        AsyncTask = task;
        _finished = false;
        _cancel = new CancellationTokenSource();
        CancellationToken token = _cancel.Token;
        _watch.Reset();
        _watch.Start();
        ThreadPool.QueueUserWorkItem(state => Download(task, token));
    }

    private static void Download(DownloadTask task, CancellationToken token)
    {
        try
        {
            string folder = Path.GetDirectoryName(task.SavePath);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            // ResponseHeadersRead returns once the headers are in, so the body is streamed instead
            // of held in memory; the worker blocks on each call.
            using (HttpResponseMessage response = _client.GetAsync(task.Url, HttpCompletionOption.ResponseHeadersRead, token).GetAwaiter().GetResult())
            {
                // A non-success status throws here and ends as Failed before any file is opened.
                response.EnsureSuccessStatusCode();
                Interlocked.Exchange(ref task.TotalSize, response.Content.Headers.ContentLength ?? -1);
                task.State = AsyncTaskState.DownLoading;
                using (Stream input = response.Content.ReadAsStreamAsync().GetAwaiter().GetResult())
                using (var output = new FileStream(task.SavePath, FileMode.Create, FileAccess.Write))
                {
                    var buffer = new byte[81920];
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        // Checked after each read, so Release stops the loop within one buffer;
                        // the cancellation exception ends in the catch as Failed, which Update no
                        // longer reports.
                        token.ThrowIfCancellationRequested();
                        output.Write(buffer, 0, read);
                        Interlocked.Add(ref task.ReceiveSize, read);
                    }
                }
            }
            // Set only after both streams are closed, so the file is whole when the completed
            // event fires.
            task.State = AsyncTaskState.Complete;
        }
        catch (Exception e)
        {
            task.Error = e;
            task.State = AsyncTaskState.Failed;
        }
    }

    public void Update()
    {
        DownloadTask task = AsyncTask;
        if (task == null || _finished)
        {
            return;
        }
        AsyncTaskState state = task.State;
        // Progress is also sent on Complete, so the last report carries the final byte count.
        if (state == AsyncTaskState.DownLoading || state == AsyncTaskState.Complete)
        {
            long received = Interlocked.Read(ref task.ReceiveSize);
            float seconds = (float)_watch.Elapsed.TotalSeconds;
            // Average speed since DownloadAsync, e.g. 3,000,000 bytes after 2 seconds gives
            // 1,500,000 per second.
            float speed = seconds > 0f ? received / seconds : 0f;
            if (OnDownloadProgress != null)
            {
                OnDownloadProgress(task.Url, received, Interlocked.Read(ref task.TotalSize), speed);
            }
        }
        if (state == AsyncTaskState.Complete)
        {
            _finished = true;
            _watch.Stop();
            if (OnDownloadCompleted != null)
            {
                OnDownloadCompleted(task.Url, task.SavePath, (float)_watch.Elapsed.TotalSeconds);
            }
        }
        else if (state == AsyncTaskState.Failed)
        {
            _finished = true;
            _watch.Stop();
            if (OnDownloadFailed != null)
            {
                OnDownloadFailed(task.Url, task.SavePath, task.Error);
            }
        }
    }

    /// <summary>
    /// Stops the download; no event is raised afterwards.
    /// </summary>
    public void Release()
    {
        _finished = true;
        if (_cancel != null)
        {
            _cancel.Cancel();
        }
    }

    /// <summary>
    /// A byte count for display, e.g. 1536 gives "1.5KB".
    /// </summary>
    public static string GetShownSize(double bytes)
    {
        int unit = 0;
        // Divides by 1024 until the value is under 1024 or the unit is GB, e.g. 5,242,880 gives
        // "5MB"; sizes past GB stay in GB.
        while (bytes >= 1024d && unit < SizeUnits.Length - 1)
        {
            bytes /= 1024d;
            unit++;
        }
        return string.Format("{0:0.##}{1}", bytes, SizeUnits[unit]);
    }
}
