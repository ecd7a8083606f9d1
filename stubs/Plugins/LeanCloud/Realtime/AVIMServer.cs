// Stands in for the LeanCloud realtime service: the open client sessions and the conversations with their members, kept in memory on this machine.
using System;
using System.Collections.Generic;

namespace LeanCloud.Realtime
{
    /// <summary>
    /// Unlike the LeanCloud service, which keeps sessions and conversations on its servers for
    /// every device, this state lives in static dictionaries of one process, guarded by Lock. Only
    /// clients opened in the same process see each other, and all of it is gone when the process
    /// ends.
    /// </summary>
    internal static class AVIMServer
    {
        private sealed class Conversation
        {
            internal string Id;
            internal string Name;
            internal bool Unique;
            internal readonly List<string> Members = new List<string>();
        }

        private static readonly object Lock = new object();
        private static readonly Dictionary<string, AVIMClient> Sessions = new Dictionary<string, AVIMClient>();
        private static readonly Dictionary<string, Conversation> Conversations = new Dictionary<string, Conversation>();

        internal static string NewId()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 24);
        }

        internal static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// Opens a session; an open session of the same client id is replaced, and closed with
        /// "kicked_by_app" when it came from another device.
        /// </summary>
        internal static void Open(AVIMClient client)
        {
            AVIMClient previous;
            lock (Lock)
            {
                Sessions.TryGetValue(client.ClientId, out previous);
                Sessions[client.ClientId] = client;
            }
            if (previous != null && previous != client)
            {
                previous.IsOpen = false;
                if (previous.DeviceId != client.DeviceId)
                {
                    previous.RaiseSessionClosed(new AVIMSessionClosedEventArgs { Code = 4111, ClientId = previous.ClientId, Reason = "kicked_by_app" });
                }
            }
        }

        internal static void Close(AVIMClient client)
        {
            lock (Lock)
            {
                AVIMClient current;
                if (Sessions.TryGetValue(client.ClientId, out current) && current == client)
                {
                    Sessions.Remove(client.ClientId);
                }
            }
        }

        internal static bool HasOpenSessions(AVRealtime realtime)
        {
            lock (Lock)
            {
                foreach (AVIMClient client in Sessions.Values)
                {
                    if (client.Realtime == realtime)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        internal static string CreateConversation(string name, bool unique, string creator)
        {
            lock (Lock)
            {
                if (unique)
                {
                    foreach (Conversation existing in Conversations.Values)
                    {
                        if (existing.Unique && existing.Members.Count == 1 && existing.Members[0] == creator)
                        {
                            return existing.Id;
                        }
                    }
                }
                Conversation created = new Conversation { Id = NewId(), Name = name, Unique = unique };
                created.Members.Add(creator);
                Conversations.Add(created.Id, created);
                return created.Id;
            }
        }

        internal static List<string> ConversationsOf(string clientId)
        {
            lock (Lock)
            {
                List<string> result = new List<string>();
                foreach (Conversation conversation in Conversations.Values)
                {
                    if (conversation.Members.Contains(clientId))
                    {
                        result.Add(conversation.Id);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Adds the member (the conversation is made if this machine does not know it yet) and
        /// returns the open sessions of all members.
        /// </summary>
        internal static List<AVIMClient> AddMember(string convId, string clientId)
        {
            lock (Lock)
            {
                Conversation conversation = GetOrCreate(convId);
                if (!conversation.Members.Contains(clientId))
                {
                    conversation.Members.Add(clientId);
                }
                return OpenSessionsOf(conversation.Members);
            }
        }

        /// <summary>
        /// Removes the member and returns the open sessions of those who remain.
        /// </summary>
        internal static List<AVIMClient> RemoveMember(string convId, string clientId, out bool wasMember)
        {
            lock (Lock)
            {
                Conversation conversation = GetOrCreate(convId);
                wasMember = conversation.Members.Remove(clientId);
                return OpenSessionsOf(conversation.Members);
            }
        }

        internal static AVIMClient SessionOf(string clientId)
        {
            lock (Lock)
            {
                AVIMClient client;
                return Sessions.TryGetValue(clientId, out client) ? client : null;
            }
        }

        private static Conversation GetOrCreate(string convId)
        {
            Conversation conversation;
            if (!Conversations.TryGetValue(convId, out conversation))
            {
                conversation = new Conversation { Id = convId };
                Conversations.Add(convId, conversation);
            }
            return conversation;
        }

        private static List<AVIMClient> OpenSessionsOf(List<string> members)
        {
            List<AVIMClient> result = new List<AVIMClient>();
            foreach (string member in members)
            {
                AVIMClient client;
                if (Sessions.TryGetValue(member, out client))
                {
                    result.Add(client);
                }
            }
            return result;
        }
    }
}
