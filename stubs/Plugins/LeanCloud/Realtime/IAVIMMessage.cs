// Stands in for LeanCloud realtime's IAVIMMessage: a message with the ids and server time the service stamps on it.
namespace LeanCloud.Realtime
{
    public interface IAVIMMessage
    {
        string Id { get; set; }

        string ConversationId { get; set; }

        string FromClientId { get; set; }

        long ServerTimestamp { get; set; }

        string Serialize();

        void Deserialize(string msgStr);
    }
}
