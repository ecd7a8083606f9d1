/*
 * Base for mail list entries. It holds the title, team name and avatar, sender name, visibility
 * and a relative send time as UIBinding properties. Each is exposed both as its Property object
 * and as a plain accessor that reads and writes that same instance. Subclasses fill the fields and
 * set _sentTime in milliseconds of server time. Update then turns the gap between server time and
 * _sentTime into a localized "ago" text about twice a second.
 */
using UIBinding;

public abstract class MailItem : MonoBehaviourContext
{
    private float _lastUpdateTime;
    /// <summary>
    /// Server timestamp in milliseconds, set by subclasses when they load a message; Update
    /// measures elapsed time from it.
    /// </summary>
    protected long _sentTime;

    private readonly BoolProperty _privateVisibleProperty = new BoolProperty();

    public BoolProperty VisibleProperty
    {
        get { return _privateVisibleProperty; }
    }

    public bool Visible
    {
        get { return VisibleProperty.GetValue(); }
        set { VisibleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateSendTimeProperty = new Property<string>();

    public Property<string> SendTimeProperty
    {
        get { return _privateSendTimeProperty; }
    }

    public string SendTime
    {
        get { return SendTimeProperty.GetValue(); }
        set { SendTimeProperty.SetValue(value); }
    }

    /// <summary>
    /// Does work only when more than 0.5 s of game time has passed since the last refresh, so the
    /// text is rebuilt about twice a second instead of every frame.
    /// </summary>
    private void Update()
    {
        if (UnityEngine.Time.time - _lastUpdateTime > 0.5f)
        {
            _lastUpdateTime = UnityEngine.Time.time;
            // Elapsed milliseconds are rounded to whole seconds. For example, 125,400 ms gives 125
            // s, which falls in the minutes bucket and shows 125 / 60 = 2.
            var sentTime = System.Math.Round((MonoSingleton<TimeManager>.Inst.ServerTimestamp_MS - _sentTime) / 1000d);
            var sentTimeInt = (int)sentTime;
            // A sent time ahead of server time gives a negative count, which also lands in this
            // first bucket.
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

    private readonly Property<string> _privateMailTitleProperty = new Property<string>();

    public Property<string> MailTitleProperty
    {
        get { return _privateMailTitleProperty; }
    }

    public string MailTitle
    {
        get { return MailTitleProperty.GetValue(); }
        set { MailTitleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTeamNameProperty = new Property<string>();

    public Property<string> TeamNameProperty
    {
        get { return _privateTeamNameProperty; }
    }

    public string TeamName
    {
        get { return TeamNameProperty.GetValue(); }
        set { TeamNameProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTeamAvatarProperty = new Property<string>();

    public Property<string> TeamAvatarProperty
    {
        get { return _privateTeamAvatarProperty; }
    }

    public string TeamAvatar
    {
        get { return TeamAvatarProperty.GetValue(); }
        set { TeamAvatarProperty.SetValue(value); }
    }

    private readonly Property<string> _privateSenderNameProperty = new Property<string>();

    public Property<string> SenderNameProperty
    {
        get { return _privateSenderNameProperty; }
    }

    public string SenderName
    {
        get { return SenderNameProperty.GetValue(); }
        set { SenderNameProperty.SetValue(value); }
    }
}
