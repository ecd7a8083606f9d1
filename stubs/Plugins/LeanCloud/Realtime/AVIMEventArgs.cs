// Stands in for LeanCloud realtime's event argument classes (messages, members, kicks, session and connection changes).
using System;
using System.Collections.Generic;

namespace LeanCloud.Realtime
{
    public class AVIMMessageEventArgs : EventArgs
    {
        public AVIMMessageEventArgs(IAVIMMessage message)
        {
            Message = message;
        }

        public IAVIMMessage Message { get; private set; }
    }

    public class AVIMMessagePatchEventArgs : EventArgs
    {
        public IAVIMMessage Message { get; internal set; }

        public IEnumerable<IAVIMMessage> PatchedMessages { get; internal set; }
    }

    public class AVIMOnInvitedEventArgs : EventArgs
    {
        public string ConversationId { get; internal set; }

        public string InvitedBy { get; internal set; }
    }

    public class AVIMOnKickedEventArgs : EventArgs
    {
        public string ConversationId { get; internal set; }

        public string KickedBy { get; internal set; }

        public IList<string> KickedClientIds { get; internal set; }
    }

    public class AVIMOnMembersJoinedEventArgs : EventArgs
    {
        public string ConversationId { get; internal set; }

        public string InvitedBy { get; internal set; }

        public IList<string> Members { get; internal set; }
    }

    public class AVIMOnMembersLeftEventArgs : EventArgs
    {
        public string ConversationId { get; internal set; }

        public string KickedBy { get; internal set; }

        public IList<string> Members { get; internal set; }
    }

    public class AVIMSessionClosedEventArgs : EventArgs
    {
        public int Code { get; internal set; }

        public string ClientId { get; internal set; }

        public string Reason { get; internal set; }
    }

    public class AVIMDisconnectEventArgs : EventArgs
    {
        public int Code { get; internal set; }

        public string Reason { get; internal set; }
    }

    public class AVIMNoticeEventArgs : EventArgs
    {
        public string CommandName { get; internal set; }

        public string RawData { get; internal set; }
    }
}
