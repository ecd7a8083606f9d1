using System.Collections.Generic;
using System.Text;
using LeanCloud.Realtime;
using MiniJSON;

/// <summary>
/// Sorts the team's realtime messages by type: chat, team actions, friendly battle invites and
/// donation requests go to the chat list, mails to the mail list, commands and battle updates change
/// what is kept. The pages hear of a change through "UpdateTeamMsg" and "UpdateMailMsg".
/// </summary>
public class TeamMessageHandler : MonoSingletonAC<TeamMessageHandler>
{
    private readonly List<TextMessage> _displayMessages = new List<TextMessage>();
    private readonly List<MailTextMessage> _displayMailMessages = new List<MailTextMessage>();
    private readonly Dictionary<string, string> _battleProperties = new Dictionary<string, string>();
    private readonly Dictionary<string, List<SubCmdTextMessage>> _subCmds = new Dictionary<string, List<SubCmdTextMessage>>();
    private readonly HashSet<string> _handledIds = new HashSet<string>();

    public List<TextMessage> DisplayMessages
    {
        get { return _displayMessages; }
    }

    public List<MailTextMessage> DisplayMailMessages
    {
        get { return _displayMailMessages; }
    }

    public int UnreadMsgCount
    {
        get { return UnreadCount(ProfileMgr.TeamProfile.TeamConvId); }
    }

    public int UnreadMailMsgCount
    {
        get { return UnreadCount(UserProfile.Inst.MailConvId); }
    }

    protected override void Construct()
    {
        DontDestroyOnLoad(gameObject);
        AV.OnMessageReceived += OnMessageReceived;
    }

    protected override void Release()
    {
        AV.OnMessageReceived -= OnMessageReceived;
    }

    public static bool IsMe(string fromClientId)
    {
        return AV.IsMyself(fromClientId);
    }

    private void OnMessageReceived(IAVIMMessage message)
    {
        ProcessMessages(message);
    }

    /// <summary>
    /// A message whose id was handled before (a sent message comes back from the conversation too)
    /// is skipped.
    /// </summary>
    public void ProcessMessages(params IAVIMMessage[] messages)
    {
        bool chatChanged = false;
        bool mailChanged = false;
        foreach (IAVIMMessage message in messages)
        {
            if (message == null || (!string.IsNullOrEmpty(message.Id) && !_handledIds.Add(message.Id)))
            {
                continue;
            }
            if (message is MailTextMessage mail)
            {
                _displayMailMessages.Add(mail.Action == TEAM_OPERATION.INVITE.ToString() ? ToInviteMail(mail) : mail);
                mailChanged = true;
            }
            else if (message is SubCmdTextMessage subCmd)
            {
                CmdTextMessage joined = JoinSubCmd(subCmd);
                chatChanged |= joined != null && ProcessCmd(joined);
            }
            else if (message is CmdTextMessage cmd)
            {
                chatChanged |= ProcessCmd(cmd);
            }
            else if (message is BattleUpdateMessage update)
            {
                if (update.RoomName != null)
                {
                    _battleProperties[update.RoomName] = update.RoomProperty;
                }
            }
            else if (message is DonationMessage donation)
            {
                chatChanged |= AddDonationRequest(donation);
            }
            else if (message is BattleTextMessage battle)
            {
                // An invite that expired before it came is not shown.
                if (battle.ExpireAt > MonoSingleton<TimeManager>.Inst.ServerTimestamp_MS)
                {
                    _displayMessages.Add(battle);
                    chatChanged = true;
                }
            }
            else if (message is TextMessage text)
            {
                _displayMessages.Add(text);
                chatChanged = true;
            }
        }
        if (chatChanged)
        {
            Messenger.Broadcast("UpdateTeamMsg");
        }
        if (mailChanged)
        {
            Messenger.Broadcast("UpdateMailMsg");
        }
    }

    public void RemoveBattleMessage(string roomName)
    {
        if (RemoveBattle(roomName))
        {
            Messenger.Broadcast("UpdateTeamMsg");
        }
    }

    /// <summary>
    /// The room's "players/max" as the room's master last sent it, or null.
    /// </summary>
    public string GetBattleProperty(string roomName)
    {
        string property;
        return roomName != null && _battleProperties.TryGetValue(roomName, out property) ? property : null;
    }

    public void ClearTeamMessage()
    {
        _displayMessages.Clear();
        _battleProperties.Clear();
        _subCmds.Clear();
        Messenger.Broadcast("UpdateTeamMsg");
    }

    private static int UnreadCount(string convId)
    {
        return AV.IMClient == null || string.IsNullOrEmpty(convId) ? 0 : AV.GetConversation(convId).Unread.Count;
    }

    private bool RemoveBattle(string roomName)
    {
        if (roomName != null)
        {
            _battleProperties.Remove(roomName);
        }
        return _displayMessages.RemoveAll(m => m is BattleTextMessage battle && battle.RoomName == roomName) > 0;
    }

    private bool ProcessCmd(CmdTextMessage cmd)
    {
        if (cmd.Cmd == CMD.DELETE_BATTLEMSG.ToString())
        {
            return RemoveBattle(cmd.TextContent);
        }
        return false;
    }

    /// <summary>
    /// A long command comes in parts; once all Total parts of a CmdId are here, their texts joined in
    /// Sequence order make the command.
    /// </summary>
    private CmdTextMessage JoinSubCmd(SubCmdTextMessage part)
    {
        string key = part.CmdId ?? string.Empty;
        List<SubCmdTextMessage> parts;
        if (!_subCmds.TryGetValue(key, out parts))
        {
            parts = new List<SubCmdTextMessage>();
            _subCmds.Add(key, parts);
        }
        parts.Add(part);
        if (parts.Count < part.Total)
        {
            return null;
        }
        _subCmds.Remove(key);
        parts.Sort((a, b) => a.Sequence.CompareTo(b.Sequence));
        StringBuilder text = new StringBuilder();
        foreach (SubCmdTextMessage p in parts)
        {
            text.Append(p.TextContent);
        }
        return new CmdTextMessage(text.ToString(), part.Cmd);
    }

    /// <summary>
    /// A donation message carries the sender's request as its profile keeps it ("rt" request time in
    /// seconds, "lt" limit, "rn" received so far). A later state of the same request takes its place
    /// in the list; a new request of that member replaces the old one at the end.
    /// </summary>
    private bool AddDonationRequest(DonationMessage donation)
    {
        Dictionary<string, object> data = Json.Deserialize(donation.TextContent) as Dictionary<string, object>;
        string from = donation.FromClientId ?? string.Empty;
        int userId;
        if (data == null || !int.TryParse(from.Substring(from.LastIndexOf('_') + 1), out userId))
        {
            return false;
        }
        DonationRequestMessage request = new DonationRequestMessage(userId, donation.SendAlias, DataUtil.TryGetLong(data, "rt"), donation.TankId, DataUtil.TryGetInt(data, "lt"), DataUtil.TryGetInt(data, "rn"));
        request.IsVip = donation.IsVip;
        request.Title = donation.Title;
        int index = _displayMessages.FindIndex(m => m is DonationRequestMessage old && old.UserId == userId);
        if (index >= 0 && ((DonationRequestMessage)_displayMessages[index]).RequestTime == request.RequestTime)
        {
            _displayMessages[index] = request;
            return true;
        }
        if (index >= 0)
        {
            _displayMessages.RemoveAt(index);
        }
        _displayMessages.Add(request);
        return true;
    }

    /// <summary>
    /// Invitations come as mail messages with the INVITE action; the mailbox shows them as invite
    /// mails.
    /// </summary>
    private static InviteMailTextMessage ToInviteMail(MailTextMessage mail)
    {
        InviteMailTextMessage invite = new InviteMailTextMessage();
        invite.Deserialize(mail.Serialize());
        invite.Id = mail.Id;
        invite.ConversationId = mail.ConversationId;
        invite.FromClientId = mail.FromClientId;
        invite.ServerTimestamp = mail.ServerTimestamp;
        return invite;
    }
}
