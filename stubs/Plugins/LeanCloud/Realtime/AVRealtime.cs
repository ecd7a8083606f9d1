// Stands in for LeanCloud realtime's AVRealtime: opens clients on this machine's in-memory service and rebuilds typed messages from their registered classes.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace LeanCloud.Realtime
{
    public class AVRealtime
    {
        public enum Status
        {
            None,
            Online,
            Reconnecting,
            Closed
        }

        private static AVRealtimeBehavior _pump;

        private readonly Dictionary<int, Func<IAVIMMessage>> _messageTypes = new Dictionary<int, Func<IAVIMMessage>>();

        public AVRealtime(string applicationId, string applicationKey)
        {
            State = Status.None;
            if (_pump == null)
            {
                GameObject go = new GameObject("AVRealtime");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _pump = go.AddComponent<AVRealtimeBehavior>();
            }
        }

        public long HeartBeatingInterval { get; set; }

        public Status State { get; private set; }

        public event EventHandler<AVIMDisconnectEventArgs> OnDisconnected;

        public event EventHandler<AVIMMessageEventArgs> OnOfflineMessageReceived;

        public event EventHandler OnReconnected;

        public event EventHandler<AVIMDisconnectEventArgs> OnReconnectFailed;

        public event EventHandler OnReconnecting;

        public event EventHandler<AVIMNoticeEventArgs> NoticeReceived;

        public void RegisterMessageType<T>() where T : IAVIMMessage, new()
        {
            lock (_messageTypes)
            {
                _messageTypes[AVIMTypedMessage.TypeIntOf(typeof(T))] = () => new T();
            }
        }

        /// <summary>
        /// The body is empty, so heartbeating is never started or stopped and HeartBeatingInterval
        /// is only stored, unlike the library, which turns the connection's heartbeat on or off
        /// here.
        /// </summary>
        public void ToggleHeartBeating(bool toggle, string headBeatingBody)
        {
        }

        /// <summary>
        /// The tag and secure arguments are ignored, and the task is already complete when
        /// returned, unlike the library, which opens the session over the network before completing
        /// it.
        /// </summary>
        public Task<AVIMClient> CreateClientAsync(string clientId, string tag = null, string deviceId = null, bool secure = true)
        {
            if (string.IsNullOrEmpty(clientId))
            {
                return Task.FromException<AVIMClient>(new ArgumentException("AVRealtime: a client id is required"));
            }
            AVIMClient client = new AVIMClient(clientId, deviceId, this);
            AVIMServer.Open(client);
            State = Status.Online;
            return Task.FromResult(client);
        }

        /// <summary>
        /// The service is on this machine, so reconnecting always succeeds: OnReconnecting, then
        /// OnReconnected, on later frames.
        /// </summary>
        public void StartAutoReconnect()
        {
            State = Status.Reconnecting;
            Scheduler.UnityThread.ScheduleUpdate(() =>
            {
                EventHandler reconnecting = OnReconnecting;
                if (reconnecting != null)
                {
                    reconnecting(this, EventArgs.Empty);
                }
                Scheduler.UnityThread.ScheduleUpdate(() =>
                {
                    State = AVIMServer.HasOpenSessions(this) ? Status.Online : Status.None;
                    EventHandler reconnected = OnReconnected;
                    if (reconnected != null)
                    {
                        reconnected(this, EventArgs.Empty);
                    }
                });
            });
        }

        internal void OnClientClosed()
        {
            if (!AVIMServer.HasOpenSessions(this))
            {
                State = Status.Closed;
            }
        }

        /// <summary>
        /// A typed message comes back as its registered class (by its "_lctype"); any other
        /// content as a plain AVIMMessage.
        /// </summary>
        internal IAVIMMessage Rebuild(string content)
        {
            Func<IAVIMMessage> factory = null;
            try
            {
                using (JsonDocument document = JsonDocument.Parse(content))
                {
                    JsonElement typeInt;
                    if (document.RootElement.ValueKind == JsonValueKind.Object
                        && document.RootElement.TryGetProperty(AVIMTypedMessage.TypeField, out typeInt)
                        && typeInt.ValueKind == JsonValueKind.Number)
                    {
                        lock (_messageTypes)
                        {
                            _messageTypes.TryGetValue(typeInt.GetInt32(), out factory);
                        }
                    }
                }
            }
            catch (JsonException)
            {
            }
            IAVIMMessage message = factory != null ? factory() : new AVIMMessage();
            message.Deserialize(content);
            return message;
        }
    }
}
