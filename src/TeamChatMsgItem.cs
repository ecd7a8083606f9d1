/*
 * Team chat text entry. SetUp fills the message, sender, title and VIP flag and fixes the row
 * height. Update rewrites a localized relative send time every MsgUpdateIntertval seconds.
 */
using LeanCloud.Realtime;
using UIBinding;
using UnityEngine;

public sealed class TeamChatMsgItem : ChatTextMsgItem
{
    public const float MsgUpdateIntertval = 0.5f;
    private float _lastUpdateTime;
    /// <summary>
    /// Server timestamp in milliseconds taken from the message.
    /// </summary>
    private long _sentTime;
    private Vector2 _sizeDelta;
    private float _cachedMsgHeigh;

    private readonly Property<string> _privateSendTimeProperty = new Property<string>();

    public string SendTime
    {
        get { return _privateSendTimeProperty.GetValue(); }
        set { _privateSendTimeProperty.SetValue(value); }
    }

    public void SetUp(TextMessage msg, float height)
    {
        Visible = true;

        // 避免post text message变成浏览时重复加载
        if (!string.IsNullOrEmpty(msg.Id) && MsgId == msg.Id) return;

        MsgId = msg.Id;
        Msg = msg.TextContent;
        IsMe = TeamMessageHandler.IsMe(msg.FromClientId);
        Alias = IsMe ? LanguageManager.GetValue("YOU") : msg.SendAlias;
        TeamTitle = LocalizeUtils.GetTeamTitle(msg.Title);
        IsVip = msg.IsVip;

        _sentTime = msg.ServerTimestamp;
        // The width is kept from the current RectTransform and only the height is replaced. A
        // repeated message id returns earlier, so its height is not reapplied.
        _sizeDelta.x = RectTransform.sizeDelta.x;
        _sizeDelta.y = height;
        RectTransform.sizeDelta = _sizeDelta;
    }

    public void Update()
    {
        if (UnityEngine.Time.time - _lastUpdateTime > MsgUpdateIntertval)
        {
            _lastUpdateTime = UnityEngine.Time.time;
            // Same buckets as MailItem: for example, 7,250 s falls in hours and shows 7250 / 3600
            // = 2. Anything under 60 s, including a send time ahead of the server, shows JustNow.
            var sentTime = System.Math.Round((MonoSingleton<TimeManager>.Inst.ServerTimestamp_MS - _sentTime) / 1000d);
            var sentTimeInt = (int)sentTime;
            if (sentTimeInt < 60)
            {
                SendTime = LanguageManager.GetValue("JustNow");
            }
            else if (sentTimeInt < 3600)
            {
                SendTime = LanguageManager.GetValue("MinutesAgo", sentTimeInt / 60);
            }
            else if (sentTimeInt < 86400)
            {
                SendTime = LanguageManager.GetValue("HoursAgo", sentTimeInt / 3600);
            }
            else
            {
                SendTime = LanguageManager.GetValue("DaysAgo", sentTimeInt / 86400);
            }
        }
    }
}
