// Stand-in for the Unity engine: WWW and WWWForm (WWW runs a UnityWebRequest; done on a later frame).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest _request;
        private readonly UnityWebRequestAsyncOperation _operation;

        public WWW(string url)
        {
            _request = UnityWebRequest.Get(url);
            _operation = _request.SendWebRequest();
        }

        public WWW(string url, WWWForm form)
        {
            _request = UnityWebRequest.Post(url, form);
            _operation = _request.SendWebRequest();
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            string method = postData == null ? UnityWebRequest.kHttpVerbGET : UnityWebRequest.kHttpVerbPOST;
            UploadHandler upload = postData == null ? null : new UploadHandlerRaw(postData) { contentType = "application/x-www-form-urlencoded" };
            _request = new UnityWebRequest(url, method, new DownloadHandlerBuffer(), upload);
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> header in headers)
                    _request.SetRequestHeader(header.Key, header.Value);
            }
            _operation = _request.SendWebRequest();
        }

        public bool isDone
        {
            get { return _operation.isDone; }
        }

        public float progress
        {
            // This stub jumps from 0 to 1 when the request is done; Unity reports the download's
            // progress as a fraction in between.
            get { return isDone ? 1f : 0f; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public string error
        {
            get { return isDone ? _request.error : null; }
        }

        public byte[] bytes
        {
            get { return isDone && _request.downloadHandler.data != null ? _request.downloadHandler.data : new byte[0]; }
        }

        public string text
        {
            // This stub always decodes the bytes as UTF-8; Unity uses the charset named in the
            // response headers.
            get { return isDone ? Encoding.UTF8.GetString(bytes) : string.Empty; }
        }

        public void Dispose()
        {
            _request.Dispose();
        }
    }

    public class WWWForm
    {
        private readonly List<string> _names = new List<string>();
        private readonly List<byte[]> _values = new List<byte[]>();
        private readonly List<string> _fileNames = new List<string>();
        private readonly List<string> _types = new List<string>();
        private readonly string _boundary = "----" + Guid.NewGuid().ToString("N");
        private bool _containsFiles;

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            _containsFiles = true;
            Add(fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream");
        }

        private void Add(string name, byte[] value, string fileName, string type)
        {
            _names.Add(name);
            _values.Add(value);
            _fileNames.Add(fileName);
            _types.Add(type);
        }

        public Dictionary<string, string> headers
        {
            get
            {
                var result = new Dictionary<string, string>();
                result["Content-Type"] = _containsFiles
                    ? "multipart/form-data; boundary=\"" + _boundary + "\""
                    : "application/x-www-form-urlencoded";
                return result;
            }
        }

        /// <summary>The body: urlencoded fields, or multipart/form-data when binary data was added.</summary>
        public byte[] data
        {
            get
            {
                var body = new MemoryStream();
                if (!_containsFiles)
                {
                    var pairs = new List<string>();
                    for (int i = 0; i < _names.Count; i++)
                        pairs.Add(Uri.EscapeDataString(_names[i]) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(_values[i])));
                    byte[] encoded = Encoding.UTF8.GetBytes(string.Join("&", pairs));
                    body.Write(encoded, 0, encoded.Length);
                    return body.ToArray();
                }
                for (int i = 0; i < _names.Count; i++)
                {
                    var part = new StringBuilder();
                    part.Append("--").Append(_boundary).Append("\r\n");
                    part.Append("Content-Type: ").Append(_types[i]).Append("\r\n");
                    part.Append("Content-disposition: form-data; name=\"").Append(_names[i]).Append('"');
                    if (_fileNames[i] != null)
                        part.Append("; filename=\"").Append(_fileNames[i]).Append('"');
                    part.Append("\r\n\r\n");
                    byte[] head = Encoding.UTF8.GetBytes(part.ToString());
                    body.Write(head, 0, head.Length);
                    body.Write(_values[i], 0, _values[i].Length);
                    body.Write(new byte[] { 13, 10 }, 0, 2);
                }
                byte[] tail = Encoding.UTF8.GetBytes("--" + _boundary + "--\r\n");
                body.Write(tail, 0, tail.Length);
                return body.ToArray();
            }
        }
    }
}
