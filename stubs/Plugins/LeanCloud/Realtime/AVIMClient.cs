// Stands in for LeanCloud realtime's AVIMClient: a client session on this machine's in-memory service; its events come on the main thread through Scheduler.UnityThread.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LeanCloud.Realtime
{
    /// <summary>
    /// Unlike the LeanCloud SDK, which opens its session with the cloud service, a client here is
    /// open from construction and every call works at once against the in-memory AVIMServer, so
    /// each Task these methods return is already complete, or already faulted when
    /// CreateConversationAsync finds the client closed.
    /// </summary>
    public class AVIMClient
    {
        public class Configuration
        {
            public bool AutoRead;
        }

        private readonly Dictionary<string, AVIMConversation> _conversations = new Dictionary<string, AVIMConversation>();

        internal AVIMClient(string clientId, string deviceId, AVRealtime realtime)
        {
            ClientId = clientId;
            DeviceId = deviceId;
            Realtime = realtime;
            CurrentConfiguration = new Configuration();
            IsOpen = true;
        }

        public string ClientId { get; private set; }

        public Configuration CurrentConfiguration { get; set; }

        internal string DeviceId { get; private set; }

        internal AVRealtime Realtime { get; private set; }

        internal bool IsOpen { get; set; }

        public event EventHandler<AVIMOnInvitedEventArgs> OnInvited;

        public event EventHandler<AVIMOnKickedEventArgs> OnKicked;

        public event EventHandler<AVIMOnMembersJoinedEventArgs> OnMembersJoined;

        public event EventHandler<AVIMOnMembersLeftEventArgs> OnMembersLeft;

        public event EventHandler<AVIMMessagePatchEventArgs> OnMessageModified;

        public event EventHandler<AVIMMessageEventArgs> OnMessageReceived;

        public event EventHandler<AVIMMessagePatchEventArgs> OnMessageRecalled;

        public event EventHandler<AVIMSessionClosedEventArgs> OnSessionClosed;

        public AVIMConversationQuery GetQuery()
        {
            return new AVIMConversationQuery(this);
        }

        public Task<AVIMConversation> CreateConversationAsync(string name = null, bool isUnique = true)
        {
            if (!IsOpen)
            {
                return Task.FromException<AVIMConversation>(new InvalidOperationException("AVIMClient: the client is closed"));
            }
            // The SDK asks the LeanCloud service to create the conversation; here the id comes
            // from AVIMServer, and with isUnique a unique conversation whose only member is this
            // client is reused.
            string convId = AVIMServer.CreateConversation(name, isUnique, ClientId);
            return Task.FromResult(GetConversation(convId));
        }

        public Task JoinAsync(AVIMConversation conversation)
        {
            List<AVIMClient> members = AVIMServer.AddMember(conversation.ConversationId, ClientId);
            foreach (AVIMClient member in members)
            {
                AVIMOnMembersJoinedEventArgs args = new AVIMOnMembersJoinedEventArgs { ConversationId = conversation.ConversationId, InvitedBy = ClientId, Members = new List<string> { ClientId } };
                member.Raise(() => member.OnMembersJoined, args);
            }
            return Task.CompletedTask;
        }

        public Task LeaveAsync(AVIMConversation conversation)
        {
            bool wasMember;
            List<AVIMClient> remaining = AVIMServer.RemoveMember(conversation.ConversationId, ClientId, out wasMember);
            if (wasMember)
            {
                foreach (AVIMClient member in remaining)
                {
                    AVIMOnMembersLeftEventArgs args = new AVIMOnMembersLeftEventArgs { ConversationId = conversation.ConversationId, KickedBy = ClientId, Members = new List<string> { ClientId } };
                    member.Raise(() => member.OnMembersLeft, args);
                }
            }
            return Task.CompletedTask;
        }

        public Task KickAsync(AVIMConversation conversation, string member)
        {
            bool wasMember;
            List<AVIMClient> remaining = AVIMServer.RemoveMember(conversation.ConversationId, member, out wasMember);
            if (wasMember)
            {
                AVIMClient kicked = AVIMServer.SessionOf(member);
                if (kicked != null)
                {
                    AVIMOnKickedEventArgs kickedArgs = new AVIMOnKickedEventArgs { ConversationId = conversation.ConversationId, KickedBy = ClientId, KickedClientIds = new List<string> { member } };
                    kicked.Raise(() => kicked.OnKicked, kickedArgs);
                }
                foreach (AVIMClient other in remaining)
                {
                    AVIMOnMembersLeftEventArgs args = new AVIMOnMembersLeftEventArgs { ConversationId = conversation.ConversationId, KickedBy = ClientId, Members = new List<string> { member } };
                    other.Raise(() => other.OnMembersLeft, args);
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Marks the conversation's messages up to the given server time as read.
        /// </summary>
        public Task ReadAsync(string convId, long timestamp)
        {
            AVIMConversation conversation = GetConversation(convId);
            if (conversation.Unread.LastMessage == null || conversation.Unread.LastMessage.ServerTimestamp <= timestamp)
            {
                conversation.Unread.Count = 0;
            }
            return Task.CompletedTask;
        }

        public Task CloseAsync()
        {
            IsOpen = false;
            AVIMServer.Close(this);
            // Closing reaches only this machine's AVIMServer and Realtime, whereas the SDK closes
            // the session with the LeanCloud service.
            Realtime.OnClientClosed();
            return Task.CompletedTask;
        }

        internal AVIMConversation GetConversation(string convId)
        {
            lock (_conversations)
            {
                AVIMConversation conversation;
                if (!_conversations.TryGetValue(convId, out conversation))
                {
                    conversation = new AVIMConversation(convId, this);
                    _conversations.Add(convId, conversation);
                }
                return conversation;
            }
        }

        internal Task<IAVIMMessage> SendAsync(AVIMConversation conversation, IAVIMMessage message)
        {
            string content = message.Serialize();
            message.Id = AVIMServer.NewId();
            message.ConversationId = conversation.ConversationId;
            message.FromClientId = ClientId;
            message.ServerTimestamp = AVIMServer.Now();
            foreach (AVIMClient member in AVIMServer.AddMember(conversation.ConversationId, ClientId))
            {
                member.Receive(content, message.Id, message.ConversationId, message.FromClientId, message.ServerTimestamp);
            }
            return Task.FromResult(message);
        }

        private void Receive(string content, string id, string convId, string fromClientId, long serverTimestamp)
        {
            Scheduler.UnityThread.ScheduleUpdate(() =>
            {
                if (!IsOpen)
                {
                    return;
                }
                IAVIMMessage copy = Realtime.Rebuild(content);
                copy.Id = id;
                copy.ConversationId = convId;
                copy.FromClientId = fromClientId;
                copy.ServerTimestamp = serverTimestamp;
                AVIMConversation conversation = GetConversation(convId);
                conversation.Received.Add(copy);
                if (fromClientId != ClientId && (CurrentConfiguration == null || !CurrentConfiguration.AutoRead))
                {
                    conversation.Unread.Add(copy);
                }
                EventHandler<AVIMMessageEventArgs> handler = OnMessageReceived;
                if (handler != null)
                {
                    handler(this, new AVIMMessageEventArgs(copy));
                }
            });
        }

        internal void RaiseSessionClosed(AVIMSessionClosedEventArgs args)
        {
            Raise(() => OnSessionClosed, args);
        }

        private void Raise<T>(Func<EventHandler<T>> handlerOf, T args) where T : EventArgs
        {
            Scheduler.UnityThread.ScheduleUpdate(() =>
            {
                EventHandler<T> handler = handlerOf();
                if (handler != null)
                {
                    handler(this, args);
                }
            });
        }
    }
}
