// Stands in for LeanCloud realtime's per-conversation message counters (Unread, Received): how many came and the latest one.
namespace LeanCloud.Realtime
{
    public class AVIMMessageCount
    {
        public int Count { get; internal set; }

        public IAVIMMessage LastMessage { get; internal set; }

        internal void Add(IAVIMMessage message)
        {
            Count++;
            LastMessage = message;
        }

        public void Reset()
        {
            Count = 0;
            LastMessage = null;
        }
    }
}
