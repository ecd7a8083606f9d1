/*
 * Typed chat messages sent through LeanCloud Realtime. Each class pairs a class name with an
 * integer type through attributes, and each property maps to a named message field, so the library
 * can write and rebuild the right subtype. TextMessage adds the alias, VIP flag, title, expiry and
 * sent flag. Its subclasses add fields for actions, mail, commands, battles, donations and
 * sub-commands.
 */
using LeanCloud.Realtime;

[AVIMMessageClassName("TextMessage")]
[AVIMTypedMessageTypeIntAttribute(10)]
public class TextMessage : AVIMTypedMessage
{
    /// <summary>
    /// Every constructor path sets Sent to true. This includes the subclasses' empty constructors,
    /// which call this one implicitly.
    /// </summary>
    public TextMessage()
    {
        Sent = true;
    }

    public TextMessage(string textContent, string sendAlias = null) : this()
    {
        TextContent = textContent;
        SendAlias = sendAlias;
        Sent = true;
    }

	/// <summary>
	/// Maps to the "_expire" field; nothing in these classes reads or sets it.
	/// </summary>
	[AVIMMessageFieldName("_expire")]
    public long ExpireAt { get; set; }

    [AVIMMessageFieldName("_alias")]
    public string SendAlias { get; set; }


    [AVIMMessageFieldName("_isvip")]
    public bool IsVip { get; set; }

    [AVIMMessageFieldName("_title")]
    public int Title { get; set; }

    [AVIMMessageFieldName("_sent")]
    public bool Sent { get; set; }
}

/// <summary>
/// Each subclass uses its own integer type here (10 for TextMessage, then 11, 12, 14 to 18). A
/// reused number would make two classes share one type.
/// </summary>
[AVIMTypedMessageTypeIntAttribute(11)]
[AVIMMessageClassName("ActionTextMessage")]
public class ActionTextMessage : TextMessage
{
    public ActionTextMessage() { }
    /// <summary>
    /// ActionTextMessage and MailTextMessage each declare Action with the same "_action" field
    /// name; neither inherits it from the other.
    /// </summary>
    [AVIMMessageFieldName("_action")]
    public string Action { get; set; }
}

[AVIMMessageClassName("MailTextMessage")]
[AVIMTypedMessageTypeIntAttribute(16)]
public class MailTextMessage : TextMessage
{
    public MailTextMessage() { }
    [AVIMMessageFieldName("_action")]
    public string Action { get; set; }
    [AVIMMessageFieldName("_teamName")]
    public string TeamName { get; set; }
    [AVIMMessageFieldName("_teamAvatar")]
    public string TeamAvatar { get; set; }
    /// <summary>
    /// 发送id
    /// </summary>
    [AVIMMessageFieldName("_sendId")]
    public int SendId { get; set; }
    /// <summary>
    /// 队伍id
    /// </summary>
    [AVIMMessageFieldName("_teamId")]
    public int TeamId { get; set; }
}

/// <summary>
/// Declares no class-name or type attributes and no members of its own.
/// </summary>
public class InviteMailTextMessage : MailTextMessage
{
    public InviteMailTextMessage() { }
}

[AVIMMessageClassName("CmdTextMessage")]
[AVIMTypedMessageTypeIntAttribute(12)]
public class CmdTextMessage : TextMessage
{
    public CmdTextMessage() { }
    /// <summary>
    /// Text and alias go to the TextMessage constructor, which also sets Sent, before the command
    /// is stored.
    /// </summary>
    public CmdTextMessage(string textContent, string cmd, string sendAlias = null)
        : base(textContent, sendAlias)
    {
        Cmd = cmd;
    }

    [AVIMMessageFieldName("_cmd")]
    public string Cmd { get; set; }

    /// <summary>
    /// Nothing in these classes compresses the content or reads this flag.
    /// </summary>
    [AVIMMessageFieldName("_compressed")]
    public bool Compressed { get; set; }
}

[AVIMMessageClassName("BattleTextMessage")]
[AVIMTypedMessageTypeIntAttribute(14)]
public class BattleTextMessage : TextMessage
{
    public BattleTextMessage() { }
    /// <summary>
    /// Unlike CmdTextMessage, this constructor requires sendAlias.
    /// </summary>
    public BattleTextMessage(string textContent, string serverAddress, int gameMode, string roomName, int matchVersion, string sendAlias)
        : base(textContent, sendAlias)
    {
        ServerAddress = serverAddress;
        GameMode = gameMode;
        RoomName = roomName;
        MatchVersion = matchVersion;
    }

    [AVIMMessageFieldName("_serverAddr")]
    public string ServerAddress { get; set; }

    [AVIMMessageFieldName("_gameMode")]
    public int GameMode { get; set; }

    [AVIMMessageFieldName("_roomName")]
    public string RoomName { get; set; }

    [AVIMMessageFieldName("_matchVersion")]
    public int MatchVersion { get; set; }
}

[AVIMMessageClassName("DonationMessage")]
[AVIMTypedMessageTypeIntAttribute(15)]
public class DonationMessage : TextMessage
{
    public DonationMessage() { }

    [AVIMMessageFieldName("_tankId")]
    public int TankId { get; set; }

}

[AVIMMessageClassName("BattleUpdateMessage")]
[AVIMTypedMessageTypeIntAttribute(17)]
public class BattleUpdateMessage : TextMessage
{
    public BattleUpdateMessage() { }

    [AVIMMessageFieldName("_roomName")]
    public string RoomName { get; set; }

    [AVIMMessageFieldName("_roomProperty")]
    public string RoomProperty { get; set; }
}

/// <summary>
/// Inherits Cmd and Compressed from CmdTextMessage and adds an id, a sequence number and a total.
/// </summary>
[AVIMMessageClassName("SubCmdTextMessage")]
[AVIMTypedMessageTypeIntAttribute(18)]
public class SubCmdTextMessage : CmdTextMessage
{
    public SubCmdTextMessage() { }

    [AVIMMessageFieldName("_cmdid")]
    public string CmdId { get; set; }

    [AVIMMessageFieldName("_sequence")]
    public int Sequence { get; set; }

    [AVIMMessageFieldName("_total")]
    public int Total { get; set; }
}
