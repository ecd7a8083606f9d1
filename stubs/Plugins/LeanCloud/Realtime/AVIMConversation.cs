// Stands in for LeanCloud realtime's AVIMConversation: one client's view of a conversation kept on this machine.
using System;
using System.Threading.Tasks;

namespace LeanCloud.Realtime
{
    public class AVIMConversation
    {
        internal AVIMConversation(string conversationId, AVIMClient client)
        {
            ConversationId = conversationId;
            CurrentClient = client;
            Unread = new AVIMMessageCount();
            Received = new AVIMMessageCount();
        }

        public string ConversationId { get; private set; }

        public AVIMMessageCount Unread { get; private set; }

        public AVIMMessageCount Received { get; private set; }

        internal AVIMClient CurrentClient { get; private set; }

        public static AVIMConversation CreateWithoutData(string convId, AVIMClient client)
        {
            return client == null ? new AVIMConversation(convId, null) : client.GetConversation(convId);
        }

        /// <summary>
        /// Stamps the message with an id, the sender and the server time at once, and delivers a
        /// copy rebuilt from its content to every member's client on this machine (the sender's
        /// too) through OnMessageReceived on a later frame.
        /// </summary>
        public Task<IAVIMMessage> SendMessageAsync(IAVIMMessage message, bool receipt = true, bool transient = false)
        {
            if (CurrentClient == null || !CurrentClient.IsOpen)
            {
                return Task.FromException<IAVIMMessage>(new InvalidOperationException("AVIMConversation: the client is not open"));
            }
            return CurrentClient.SendAsync(this, message);
        }
    }
}
