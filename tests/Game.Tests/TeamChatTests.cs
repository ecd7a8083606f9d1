/*
 * Tests for team chat and team mail in a hosted engine that is seeded with shipped Android data
 * and a few config assets written by the test. The field initializer starts the engine. The
 * constructor then copies data, writes the config assets, loads the bundles and reads the misc and
 * animation configs, in that order. The tests share process-wide state: `UserProfile.Inst`, the
 * `PageMgr` statics, the `Messenger` listeners and the `TeamMessageHandler` singleton. `Dispose`
 * puts back what the tests change before it stops the engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Messegers;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in one xUnit collection run one after another, never in parallel, so the single engine and
/// its singletons are never driven by two tests at once.
/// </summary>
[Collection("Engine")]
public class TeamChatTests : IDisposable
{
    /// <summary>
    /// Field initializers run before the constructor body, so the engine is up before
    /// `Application.persistentDataPath` is read; the returned root is kept for `StopEngine`.
    /// </summary>
    private readonly string _root = TestHost.StartEngine(Path.Combine(TestHost.RepoRoot(), "Assets"));

    public TeamChatTests()
    {
        TestHost.CopyShipped("Android", Application.persistentDataPath);
        // The config assets are written before `LoadBundles` and `LoadConfig` run; the
        // 10-character message sent later is well under the `MaxChatMsgLength` of 80 set here.
        TestHost.WriteAsset("encrypted/scriptableconfig", "AVParams.json", "{\"HeatbeatingInterval\":10000}");
        TestHost.WriteAsset("encrypted/scriptableconfig", "AnimationParams.json", "{}");
        TestHost.WriteAsset("encrypted/configfile", "miscData.json", "{\"SendMsgInterval\":0,\"MaxChatMsgLength\":80}");
        TestHost.LoadBundles();
        CfgDataCollection.GetMiscCfgData(false).LoadConfig();
        CfgDataCollection.GetAnimationCfgData(false).LoadConfig();
    }

    public void Dispose()
    {
        // The chat test sets `TeamId` to 7 on the shared profile, and two tests set the page
        // loader and UI parent, so all three are reset for whichever test runs next.
        UserProfile.Inst.TeamId = 0;
        PageMgr.PageLoader = null;
        PageMgr.UIParent = null;
        TestHost.StopEngine(_root);
    }

    [Fact]
    public void TextSentFromTheChatPageComesBackOnceIntoTheChatList()
    {
        UserProfile.Inst.id = 1001;
        UserProfile.Inst.UserAlias = "Tanker";
        UserProfile.Inst.TeamId = 7;
        // Members are keyed by the user id as a string, so "1001" matches `UserProfile.Inst.id`
        // 1001 set above.
        ProfileMgr.TeamProfile.LoadProfile(new Dictionary<string, object>
        {
            { "TeamConvId", "team-conv" },
            { "Members", new Dictionary<string, object> { { "1001", new Dictionary<string, object> { { "n", "Tanker" } } } } }
        }, -1);
        // The chat client is connected for user 1001 before the page opens, so the page has a live
        // client to send through.
        TestHost.ConnectChatClient(UserProfile.Inst.id);

        PageMgr.PageLoader = Loader.UIPrefabLoader;
        PageMgr.UIParent = new GameObject("UIParent", typeof(RectTransform)).transform;
        // The cast relies on the social page opening with its chat tab as the current tab.
        var page = (Social_ChatPage)PageMgr.ShowPopPage("Main_SocialPage").CurrentShownTabPage;
        EngineHost.Step();
        // Invoking `onEndEdit` stands in for the user finishing typing; the step before it lets
        // the page finish opening, and the two after it let the message go out and come back.
        page.InputField.onEndEdit.Invoke("hello team");
        EngineHost.Step();
        EngineHost.Step();

        Assert.Equal(AV.GetClientId(1001), AV.ClientId);
        // Exactly one item shows that the sent text appears once and is not also added a second
        // time when it returns.
        Assert.Equal(1, page.FakeChatItemMgr.Length);
        FakeChatItem item = page.FakeChatItemMgr.FakeChatItems[0];
        Assert.True(item.IsChatMsg);
        Assert.Equal(Alignment.Right, item.Alignment);
        Assert.Equal("hello team", item.TeamChatMsgItem.Msg);
    }

    // An invite in the mail tab is accepted by its agree button, which answers the inviter's team.
    [Fact]
    public void AnInviteMailIsAcceptedByItsAgreeButton()
    {
        PageMgr.PageLoader = Loader.UIPrefabLoader;
        PageMgr.UIParent = new GameObject("UIParent", typeof(RectTransform)).transform;
        // The invite is processed before the social page opens, so the mail tab finds it already
        // in the handler's list.
        MonoSingletonAC<TeamMessageHandler>.Inst.ProcessMessages(new MailTextMessage { Id = "m1", Action = TEAM_OPERATION.INVITE.ToString(), TeamId = 7, SendAlias = "Boss" });
        var social = (Main_SocialPage)PageMgr.ShowPopPage("Main_SocialPage");
        // Tab index 5 is the one the next line casts to `Social_Mail`.
        social.ClickTab(5);
        var mail = (Social_Mail)social.CurrentShownTabPage;
        EngineHost.Step();
        EngineHost.Step();

        TestHost.Tap(mail.InviteMailItems[0], "Button_Agree");

        // The queued call carries the invite's team id 7 and sender alias "Boss", followed by 1.
        Assert.Equal(new object[] { 7, "Boss", 1 }, TestHost.QueuedArgs("ProcessInvite"));
    }

    [Fact]
    public void MailGoesToTheMailListAndAnInviteBecomesAnInviteMail()
    {
        TeamMessageHandler handler = MonoSingletonAC<TeamMessageHandler>.Inst;
        int chatUpdates = 0;
        int mailUpdates = 0;
        // Each counter counts one `Messenger` broadcast; the `finally` removes both listeners so
        // later tests on the shared `Messenger` never touch these locals.
        Callback onChat = () => chatUpdates++;
        Callback onMail = () => mailUpdates++;
        Messenger.AddListener("UpdateTeamMsg", onChat);
        Messenger.AddListener("UpdateMailMsg", onMail);
        try
        {
            handler.ProcessMessages(
                new MailTextMessage { Id = "m1", Action = TEAM_OPERATION.INVITE.ToString(), TeamId = 7, TeamName = "Wolves" },
                new MailTextMessage { Id = "m2", Action = TEAM_OPERATION.KICK.ToString(), TextContent = "[]" });
        }
        finally
        {
            Messenger.RemoveListener("UpdateTeamMsg", onChat);
            Messenger.RemoveListener("UpdateMailMsg", onMail);
        }

        Assert.Empty(handler.DisplayMessages);
        Assert.Equal(0, chatUpdates);
        // Two mails in one call give one `UpdateMailMsg`, so the handler broadcasts once per
        // batch; neither mail reaches the chat list or fires `UpdateTeamMsg`.
        Assert.Equal(1, mailUpdates);
        // The INVITE mail is turned into an `InviteMailTextMessage` carrying its team id, team
        // name and id, while the KICK mail stays a plain `MailTextMessage`, and the input order is
        // kept.
        InviteMailTextMessage invite = Assert.IsType<InviteMailTextMessage>(handler.DisplayMailMessages[0]);
        Assert.Equal(7, invite.TeamId);
        Assert.Equal("Wolves", invite.TeamName);
        Assert.Equal("m1", invite.Id);
        Assert.IsType<MailTextMessage>(handler.DisplayMailMessages[1]);
    }
}
