/// <summary>
/// Byte codes that tag a chat message as text or voice.
/// </summary>
public class TankChatMsgType
{
    public const byte Text = 1;     // 文本
    public const byte Voice = 2;    // 语音
}
