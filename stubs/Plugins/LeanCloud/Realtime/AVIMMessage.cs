// Stands in for LeanCloud realtime's AVIMMessage: a message whose content is a plain string.
namespace LeanCloud.Realtime
{
    public class AVIMMessage : IAVIMMessage
    {
        public string Id { get; set; }

        public string ConversationId { get; set; }

        public string FromClientId { get; set; }

        public long ServerTimestamp { get; set; }

        internal string Content { get; set; }

        public virtual string Serialize()
        {
            return Content;
        }

        public virtual void Deserialize(string msgStr)
        {
            Content = msgStr;
        }
    }
}
