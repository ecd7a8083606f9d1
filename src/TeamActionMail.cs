/*
 * Mail entry for a team action. SetUp fills sender, team and send time. For KICK and REFUSE it
 * also sets a localized title and a body formatted from the JSON argument array in TextContent.
 */
using LeanCloud.Realtime;
using UIBinding;

public class TeamActionMail : MailItem
{
    private readonly Property<string> _privateMailMsgProperty = new Property<string>();

    public string MailMsg
    {
        get { return _privateMailMsgProperty.GetValue(); }
        set { _privateMailMsgProperty.SetValue(value); }
    }

    public void SetUp(MailTextMessage msg)
    {
        SenderName = msg.SendAlias;
        // Any other action leaves MailTitle and MailMsg at whatever values they already held.
        if (msg.Action == TEAM_OPERATION.KICK.ToString())
        {
            MailTitle = LanguageManager.GetValue("KickoutTitle");
            MailMsg = LocalizeUtils.GetTeamMail(msg.Action, ((System.Collections.Generic.List<object>)MiniJSON.Json.Deserialize(msg.TextContent)).ToArray());
        }
        else if (msg.Action == TEAM_OPERATION.REFUSE.ToString())
        {
            MailTitle = LanguageManager.GetValue("RefuseTitle");
            MailMsg = LocalizeUtils.GetTeamMail(msg.Action, ((System.Collections.Generic.List<object>)MiniJSON.Json.Deserialize(msg.TextContent)).ToArray());
        }
        TeamName = msg.TeamName;
        TeamAvatar = msg.TeamAvatar;
        // Feeds the relative send time that MailItem.Update recomputes.
        _sentTime = msg.ServerTimestamp;
        Visible = true;
    }
}
