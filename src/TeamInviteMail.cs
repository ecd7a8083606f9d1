/*
 * Shows a team invitation mail and sends the player's answer. SetUp copies the sender, team and
 * time, and the buttons pass the stored team id and sender to TeamProcessor.ProcessInvite, with
 * true to accept and false to refuse.
 */
using System;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class TeamInviteMail : MailItem
{
    private int _teamId;
    
    public void SetUp(MailTextMessage msg)
    {
        SenderName = msg.SendAlias;
        // Only INVITE actions set a title here. For other actions MailTitle keeps whatever value
        // it had before.
        if (msg.Action == TEAM_OPERATION.INVITE.ToString())
        {
            MailTitle = LanguageManager.GetValue("InviteTitle");
        }
        TeamName = msg.TeamName;
        TeamAvatar = msg.TeamAvatar;
        _sentTime = msg.ServerTimestamp;
        _teamId = msg.TeamId;
        Visible = true;
    }

    public void ClickInfo()
    {
        Singleton<TeamInfoPool>.Inst.ShowInfo(_teamId, "PopPage");
    }

    public void ClickRefuse()
    {
        TeamProcessor.ProcessInvite(_teamId, SenderName, false);
    }

    public void ClickAgree()
    {
        TeamProcessor.ProcessInvite(_teamId, SenderName, true);
    }
}
