// Stand-in for the game's own HTTP backend and its update server: a plain HTTP server on 127.0.0.1 that keeps nothing.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>
    /// Listens on 127.0.0.1 and answers every POST with the JSON that <see cref="Answers"/> gives for
    /// its path and body; one request a connection. Given a player record (a JSON object of
    /// profile keys), Login answers it instead of a new player.
    /// </summary>
    public sealed class BackendServer : IDisposable
    {
        private readonly string _player;
        private TcpListener _listener;
        private CancellationTokenSource _stop;
        private Task _loop;

        public BackendServer(string player = null)
        {
            _player = player;
        }

        /// <summary>Starts listening on 127.0.0.1:<paramref name="port"/> (0 = any free port) and returns the base URL, e.g. http://127.0.0.1:5123/.</summary>
        public string Start(int port = 0)
        {
            if (_listener != null)
            {
                throw new InvalidOperationException("The backend stand-in is already started.");
            }
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            _stop = new CancellationTokenSource();
            _loop = Task.Run(() => AcceptLoop(_listener, _player, _stop.Token));
            return "http://127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port + "/";
        }

        public void Stop()
        {
            if (_listener == null)
            {
                return;
            }
            _stop.Cancel();
            _listener.Stop();
            try
            {
                _loop.Wait(TimeSpan.FromSeconds(5));
            }
            catch (AggregateException)
            {
            }
            _stop.Dispose();
            _listener = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private static async Task AcceptLoop(TcpListener listener, string player, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync(token).ConfigureAwait(false);
                }
                catch (Exception) when (token.IsCancellationRequested)
                {
                    return;
                }
                catch (SocketException)
                {
                    continue;
                }
                _ = Task.Run(() => Serve(client, player, token));
            }
        }

        private static async Task Serve(TcpClient client, string player, CancellationToken token)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    string head = await ReadHead(stream, token).ConfigureAwait(false);
                    if (head == null)
                    {
                        return;
                    }
                    string[] lines = head.Split("\r\n");
                    string[] requestLine = lines[0].Split(' ');
                    string method = requestLine.Length > 1 ? requestLine[0] : string.Empty;
                    string path = requestLine.Length > 1 ? requestLine[1] : "/";
                    int length = 0;
                    foreach (string line in lines)
                    {
                        int colon = line.IndexOf(':');
                        if (colon > 0 && line.Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                        {
                            int.TryParse(line.Substring(colon + 1).Trim(), out length);
                        }
                    }
                    byte[] body = new byte[length];
                    int read = 0;
                    while (read < length)
                    {
                        int n = await stream.ReadAsync(body, read, length - read, token).ConfigureAwait(false);
                        if (n == 0)
                        {
                            return;
                        }
                        read += n;
                    }

                    int status = 200;
                    string reply;
                    if (method != "POST")
                    {
                        status = 405;
                        reply = string.Empty;
                    }
                    else
                    {
                        reply = Answers.For(path, Encoding.UTF8.GetString(body), player);
                    }
                    byte[] replyBytes = Encoding.UTF8.GetBytes(reply);
                    string reason = status == 200 ? "OK" : "Method Not Allowed";
                    byte[] replyHead = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: "
                        + replyBytes.Length + "\r\nConnection: close\r\n\r\n");
                    await stream.WriteAsync(replyHead, 0, replyHead.Length, token).ConfigureAwait(false);
                    await stream.WriteAsync(replyBytes, 0, replyBytes.Length, token).ConfigureAwait(false);
                }
                catch (IOException)
                {
                }
                catch (OperationCanceledException)
                {
                }
            }
        }

        /// <summary>The request line and headers, up to the blank line; null when the client hangs up first.</summary>
        private static async Task<string> ReadHead(NetworkStream stream, CancellationToken token)
        {
            var head = new MemoryStream();
            var one = new byte[1];
            while (head.Length < 65536)
            {
                int n = await stream.ReadAsync(one, 0, 1, token).ConfigureAwait(false);
                if (n == 0)
                {
                    return null;
                }
                head.WriteByte(one[0]);
                long end = head.Length;
                if (end >= 4)
                {
                    byte[] buffer = head.GetBuffer();
                    if (buffer[end - 4] == '\r' && buffer[end - 3] == '\n' && buffer[end - 2] == '\r' && buffer[end - 1] == '\n')
                    {
                        return Encoding.ASCII.GetString(buffer, 0, (int)end - 4);
                    }
                }
            }
            return null;
        }
    }
}
