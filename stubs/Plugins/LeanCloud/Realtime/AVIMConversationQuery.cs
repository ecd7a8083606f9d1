// Stands in for LeanCloud realtime's AVIMConversationQuery: finds the conversations the client is a member of on this machine.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LeanCloud.Realtime
{
    public class AVIMConversationQuery
    {
        private readonly AVIMClient _client;

        internal AVIMConversationQuery(AVIMClient client)
        {
            _client = client;
        }

        public Task<IEnumerable<AVIMConversation>> FindAsync()
        {
            List<AVIMConversation> result = new List<AVIMConversation>();
            foreach (string convId in AVIMServer.ConversationsOf(_client.ClientId))
            {
                result.Add(_client.GetConversation(convId));
            }
            return Task.FromResult<IEnumerable<AVIMConversation>>(result);
        }
    }
}
