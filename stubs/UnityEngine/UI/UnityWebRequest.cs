// Stand-in for the Unity engine: UnityEngine.Networking.UnityWebRequest and its handlers (real HTTP over HttpClient, completed from the frame loop).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        private static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = Timeout.InfiniteTimeSpan };

        private readonly Dictionary<string, string> _requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private UnityWebRequestAsyncOperation _operation;
        private CancellationTokenSource _cancel;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public bool isDone { get; private set; }

        public bool isError
        {
            get { return isNetworkError; }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        /// <summary>Posts postData as a urlencoded form body.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            var request = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
            if (!string.IsNullOrEmpty(postData))
            {
                byte[] data = Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData));
                request.uploadHandler = new UploadHandlerRaw(data) { contentType = "application/x-www-form-urlencoded" };
            }
            return request;
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var request = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
            if (formData != null)
            {
                byte[] data = formData.data;
                if (data.Length > 0)
                    request.uploadHandler = new UploadHandlerRaw(data);
                foreach (KeyValuePair<string, string> header in formData.headers)
                    request.SetRequestHeader(header.Key, header.Value);
            }
            return request;
        }

        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Cannot set a Request Header with a null or empty name");
            if (_operation != null)
                throw new InvalidOperationException("UnityWebRequest has already been sent and its request headers cannot be altered");
            _requestHeaders[name] = value;
        }

        /// <summary>Starts the request on a worker; the returned operation completes on a later frame.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (_operation != null)
                throw new InvalidOperationException("UnityWebRequest has already been sent; its request cannot be altered");
            _cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            byte[] body = uploadHandler?.data;
            string contentType = uploadHandler?.contentType;
            var headers = new Dictionary<string, string>(_requestHeaders, StringComparer.OrdinalIgnoreCase);
            _operation = new UnityWebRequestAsyncOperation(this, Task.Run(() => Perform(url, method, headers, body, contentType, _cancel.Token)));
            return _operation;
        }

        public AsyncOperation Send()
        {
            return SendWebRequest();
        }

        public void Dispose()
        {
            _cancel?.Cancel();
            downloadHandler?.Dispose();
            uploadHandler?.Dispose();
        }

        /// <summary>Called on the frame loop when the worker has finished.</summary>
        internal void Finish(Response response)
        {
            responseCode = response.Code;
            if (response.Body != null)
                downloadHandler?.ReceiveData(response.Body);
            if (response.NetworkError != null)
            {
                isNetworkError = true;
                error = response.NetworkError;
            }
            else if (responseCode >= 400)
            {
                isHttpError = true;
                error = "HTTP/1.1 " + responseCode + " " + response.Reason;
            }
            isDone = true;
        }

        internal sealed class Response
        {
            public long Code;
            public string Reason;
            public byte[] Body;
            public string NetworkError;
        }

        private static async Task<Response> Perform(string url, string method, Dictionary<string, string> headers, byte[] body, string contentType, CancellationToken token)
        {
            var response = new Response();
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                {
                    if (File.Exists(uri.LocalPath))
                    {
                        response.Code = 200;
                        response.Body = File.ReadAllBytes(uri.LocalPath);
                    }
                    else
                    {
                        response.NetworkError = "Cannot connect to destination host";
                    }
                    return response;
                }
                using (var message = new HttpRequestMessage(new HttpMethod(method), uri))
                {
                    if (body != null)
                    {
                        message.Content = new ByteArrayContent(body);
                        string type;
                        if (headers.TryGetValue("Content-Type", out type) || (type = contentType) != null)
                            message.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                    }
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                            continue;
                        if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                            message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                    using (HttpResponseMessage reply = await s_Client.SendAsync(message, token).ConfigureAwait(false))
                    {
                        response.Code = (long)reply.StatusCode;
                        response.Reason = reply.ReasonPhrase;
                        response.Body = await reply.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                response.NetworkError = token.IsCancellationRequested ? "Request timeout" : "Request aborted";
            }
            catch (Exception e)
            {
                response.NetworkError = e is HttpRequestException ? "Cannot connect to destination host" : e.Message;
            }
            return response;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly Task<UnityWebRequest.Response> _task;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request, Task<UnityWebRequest.Response> task)
        {
            webRequest = request;
            _task = task;
        }

        public UnityWebRequest webRequest { get; private set; }

        /// <summary>Hands the worker's result to the request and completes, on the frame-loop thread.</summary>
        protected internal override void OnFrame()
        {
            if (!_task.IsCompleted)
                return;
            webRequest.Finish(_task.IsFaulted ? new UnityWebRequest.Response { NetworkError = _task.Exception?.GetBaseException().Message } : _task.Result);
            Complete();
        }
    }

    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; private set; }

        public string text
        {
            // This stub always decodes the text as UTF-8; Unity takes the charset from the
            // response's Content-Type header and uses UTF-8 only when none is given.
            get { return data == null ? null : Encoding.UTF8.GetString(data); }
        }

        internal void ReceiveData(byte[] bytes)
        {
            data = bytes;
        }

        public virtual void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UploadHandler : IDisposable
    {
        private string _contentType;

        public byte[] data { get; protected set; }

        public string contentType
        {
            get { return _contentType ?? "application/octet-stream"; }
            set { _contentType = value; }
        }

        public virtual void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }
}
