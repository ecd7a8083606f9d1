using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GameServer;
using Messegers;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SocialJobTests : IDisposable
{
    private readonly string _root = TestHost.StartEngine(Path.Combine(TestHost.RepoRoot(), "Assets"));
    private readonly BackendServer _backend = new BackendServer();
    private readonly List<string> _sent = new List<string>();

    public SocialJobTests()
    {
        TestHost.CopyShipped("Android", Application.persistentDataPath, _backend.Start());
        TestHost.LoadBundles();
        CfgDataCollection.GetMiscCfgData(false).LoadConfig();
        CfgDataCollection.GetTankEtcInfoCfgData(false).LoadConfig();
        CfgDataCollection.GetLeagueCfgData(false).LoadConfig();
        CfgDataCollection.GetSupplyBoxCfgData(false).LoadConfig();
        CfgDataCollection.GetAvatarCfgData(false).LoadConfig();
        CfgDataCollection.GetActModeCfgData(false).LoadConfig();
        Identifys.UserId = "1001";
        MonoSingleton<TimeManager>.Inst.ServerTimestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Profile("{'id':1001,'UserAlias':'Tanker','UserAvatar':'101','OwnedTank':[1],'Gold':500,'Diamond':150,'TeamId':0,'Team':''}");
        MonoSingleton<Request>.Inst.OnBeforeFlushEvent += _sent.Add;
        TestHost.ShowPagesFromShippedViews();
        UGUIItemCollectionBinding.PrefabLoader = Loader.UIPrefabLoader;
    }

    public void Dispose()
    {
        TestHost.DisconnectPhoton();
        BattleSetting.PrepareBattle(GameMode.Unknown, ActMode.None, false);
        TeamProcessor.CurrentBattleId = null;
        Social_ChatPage.LastClickJoinOrCreateTime = 0f;
        Social_ChatPage.LastClickCancelTime = 0f;
        Profile("{'TeamId':0,'Team':''}");
        PageMgr.PageLoader = null;
        PageMgr.UIParent = null;
        UGUIItemCollectionBinding.PrefabLoader = null;
        _backend.Stop();
        TestHost.StopEngine(_root);
    }

    // The events hub's join button opens the join popup at the record's price (the first
    // entry of a period is free) and the popup's join sends JoinActMode.
    [Fact]
    public void JoiningAnActModeIsFreeOnlyForTheFirstEntryOfAPeriod()
    {
        string month = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime.ToString("yyyy-MM");
        Profile("{'ActMode':{'Classic3v3':{'prd':1,'rpt':0,'mth':'" + month + "'}}}");
        var events = PageMgr.ShowBaseTabPage("MainPage", "Main_EventsPage");
        EngineHost.Step();

        TestHost.Tap(events.transform.Find("Challenge").GetChild(0), "Button_Join");
        var page = (PopPage_JoinAct)PageMgr.GetPage("PopPage_JoinAct");
        Assert.Equal(0, page.CostValue);
        page.OnTapJoin();
        Assert.Equal(new[] { "JoinActMode" }, Sent());

        Profile("{'ActMode':{'Classic3v3':{'prd':1,'rpt':1,'mth':'" + month + "'}}}");
        PageMgr.ShowPopPage("PopPage_JoinAct", PageParam.Hash("actMode", ActMode.Classic3v3));
        Assert.Equal(100, page.CostValue);
    }

    // A daily task can be swapped once a day; the second swap of the day sends nothing.
    [Fact]
    public void ADailyTaskIsReplacedAtMostOnceADay()
    {
        Profile("{'CommonTask':{'slot':{'s1':{'id':1,'cur':0}},'replace':'2000-01-01'}}");

        ProfileMgr.CommonTaskProfile.ManualReplaceCommonTask("s1");
        ProfileMgr.CommonTaskProfile.ManualReplaceCommonTask("s1");

        Assert.False(ProfileMgr.CommonTaskProfile.CanReplaceToday());
        Assert.Equal(new[] { "ManualReplaceCommonTask" }, Sent());
    }

    // Only one battle chest counts down at a time; a player without VIP waits the full time.
    [Fact]
    public void OnlyOneBattleChestUnlocksAtATime()
    {
        Profile("{'Vip':0,'BattleChest':{'slots':{'s1':{'st':1,'q':1},'s2':{'st':1,'q':2}}}}");

        Assert.True(ProfileMgr.BattleChestProfile.UnlockChest("s1"));
        Assert.False(ProfileMgr.BattleChestProfile.UnlockChest("s2"));

        BattleChest chest = ProfileMgr.BattleChestProfile.GetBattleChest("s1");
        Assert.True(chest.IsCountingDown);
        Assert.Equal(10800, chest.sustain);
        Assert.Equal(BattleChestState.Got, ProfileMgr.BattleChestProfile.GetBattleChest("s2").chestState);
        Assert.Equal(new[] { "UnlockBattleChestSlot" }, Sent());
    }

    // Buying a priced avatar charges the wallet once, owns it and wears it; a second buy
    // of an owned avatar charges nothing.
    [Fact]
    public void BuyingAnAvatarChargesItsPriceOnceAndWearsIt()
    {
        Profile("{'OwnAvatar':[]}");
        RPCModelClient client = MonoSingleton<RPCModelClient>.Inst;

        Assert.False(ProfileMgr.AvatarProfile.IsOwn("201"));
        Assert.True(client.PurchaseAvatar("201"));
        Assert.False(client.PurchaseAvatar("201"));

        Assert.True(ProfileMgr.AvatarProfile.IsOwn("201"));
        Assert.Equal("201", UserProfile.Inst.UserAvatar);
        Assert.Equal(50, ProfileMgr.PlayerWallet.Diamond);
    }

    // A player without VIP who taps the VIP avatar is told it needs VIP: the avatar is not
    // worn, the buy page stays shut and nothing is sent.
    [Fact]
    public void TappingTheVipAvatarWithoutVipGivesTheVipTip()
    {
        Profile("{'OwnAvatar':[],'Diamond':500,'Vip':0}");
        new GameObject("TextTip", typeof(RectTransform)).AddComponent<UIComponent.TextTip>().transform.SetParent(PageMgr.UIParent, false);
        var page = (PopPage_ChooseAvatar)PageMgr.ShowPopPage("PopPage_ChooseAvatar");
        TestHost.StepUntil(() => page.VipList.Count > 0);
        _sent.Clear();

        TestHost.Tap(page.transform.Find("Vip").GetChild(page.VipList.Items.ToList().FindIndex(avatar => avatar.Id == "301")), "");
        page.OnTapBuy();

        Assert.False(page.IsOwn);
        Assert.Equal(LanguageManager.GetValue("RequireVipTip"), UIComponent.TextTip.Inst.textTipDatat.text.text);
        Assert.Null(PageMgr.GetPage("PopPage_BuyAvatar", null, false));
        Assert.Empty(Sent());
    }

    // A deputy commander may change the title of members below him, but may neither make
    // a deputy nor touch the commander.
    [Fact]
    public void ADeputyChangesOnlyTitlesBelowHisOwn()
    {
        Profile("{'TeamId':7,'Team':{'id':7,'Members':{'1001':{'t':3},'1002':{'t':2},'1003':{'t':4}}}}");

        TeamProcessor.ChangeTitle(1002, 3);
        TeamProcessor.ChangeTitle(1003, 1);
        TeamProcessor.ChangeTitle(1002, 1);

        Assert.Equal(new[] { "ChangeTeamMemberTitle" }, Sent());
    }

    // Of the teams the server offers, the list keeps those the player's medals meet that
    // are not full.
    [Fact]
    public void JoinableTeamsLeaveOutFullTeamsAndTeamsAskingMoreMedals()
    {
        Profile("{'Medal':100}");

        Reply("UpdateCanJoinedTeamsResult", "{'Teams':["
            + "{'id':1,'TeamCount':30,'TeamRequire':50,'Members':{'2001':{}}},"
            + "{'id':2,'TeamCount':30,'TeamRequire':500,'Members':{'2002':{}}},"
            + "{'id':3,'TeamCount':1,'TeamRequire':0,'Members':{'2003':{}}}]}");

        List<ITeamProfile> teams = Singleton<TeamSearchManager>.Inst.CanJoinedTeamList;
        Assert.Equal(1, Assert.Single(teams).id);
    }

    // A member may ask for blueprints only once the new-member wait and the cooldown of
    // his last request have both passed.
    [Fact]
    public void BlueprintsCanBeRequestedOnlyAfterTheNewMemberWaitAndTheCooldown()
    {
        long now = (long)MonoSingleton<TimeManager>.Inst.ServerTimestamp;
        int reason;

        Profile("{'TeamEtc':{'jt':" + (now - 60) + "},'DonationRequest':{'rt':0}}");
        Assert.False(ProfileMgr.DonationRequestProfile.CanRequest(out reason));
        Assert.Equal(1, reason);

        Profile("{'TeamEtc':{'jt':" + (now - 4000) + "},'DonationRequest':{'rt':" + (now - 60) + "}}");
        Assert.False(ProfileMgr.DonationRequestProfile.CanRequest(out reason));
        Assert.Equal(2, reason);

        Profile("{'DonationRequest':{'rt':" + (now - 30000) + "}}");
        Assert.True(ProfileMgr.DonationRequestProfile.CanRequest(out reason));
    }

    // The team gift page offers a gift to claim only while copies are left and the player
    // has not claimed it (a sold-out gift's claim button can't be tapped); its claim button sends
    // ReceiveTeamGift.
    [Fact]
    public void TeamGiftPageOffersOnlyGiftsLeftToClaim()
    {
        var page = (PopPage_TeamGift)PageMgr.ShowPopPage("PopPage_TeamGift");
        long now = (long)MonoSingleton<TimeManager>.Inst.ServerTimestamp;

        Profile("{'Team':{'id':7,'Gifts':["
            + "{'id':1,'q':5,'lc':3,'tid':1002,'t':" + now + "},"
            + "{'id':2,'q':5,'lc':3,'tid':1002,'t':" + now + ",'rcv':[1001]},"
            + "{'id':3,'q':5,'lc':0,'tid':1002,'t':" + now + "}]}}");

        Assert.Equal(3, page.GiftList.Count);
        Assert.True(page.GiftList.GetItem(0).ReceiveButtonVisible);
        Assert.True(page.GiftList.GetItem(1).YouReceivedVisible);
        Assert.False(page.GiftList.GetItem(1).ReceiveButtonVisible);
        Assert.True(page.GiftList.GetItem(2).GiftOverVisible);
        EngineHost.Step();
        Assert.False(TestHost.CanTap(page.transform.Find("Gifts").GetChild(2), "Button_Receive"));
        TestHost.Tap(page.transform.Find("Gifts").GetChild(0), "Button_Receive");
        Assert.Equal(new[] { "ReceiveTeamGift" }, Sent());
    }

    // A tap on a tank of the donation pop-up picks it: the selection mark moves onto its row and
    // the request goes out for that tank.
    [Fact]
    public void ATankTappedInTheDonationPopUpIsPickedAndRequested()
    {
        // At level 3 both sample tanks are unlocked; the player owns both, with no blueprints.
        CfgDataCollection.GetExpCfgData(false).LoadConfig();
        Profile("{'Exp':100000,'OwnedTank':[1,2],'Medal':0}");
        var page = (PopPage_DonationRequest)PageMgr.ShowPopPage("PopPage_DonationRequest");
        TestHost.StepUntil(() => page.PickList.Count + page.BanList.Count == 2);
        Assert.Equal(2, page.PickList.Count);

        Transform row = page.pickTrans.GetChild(1);
        TestHost.Tap(row, "");

        Assert.Equal(1, page.SelectIndex);
        Assert.True(page.BtnShow);
        Assert.Same(row, page.selectMark.parent);
        page.ClickRequest();
        Assert.Equal(new[] { "DonationRequest" }, Sent());
    }

    // In the team tab a commander's tap on a member's row opens that member's bubble, whose
    // confirmed promote sends the new title.
    [Fact]
    public void TappingAMemberRowOpensItsBubbleAndItsPromoteSendsTheTitle()
    {
        Profile("{'TeamId':7,'Team':{'id':7,'TeamCount':10,'Members':{'1001':{'t':4,'md':500},'1002':{'t':1,'n':'Mate','md':100}}}}");
        var social = (Main_SocialPage)PageMgr.GetPage("Main_SocialPage", PageMgr.UIParent);
        social.ClickTab(2);
        var page = (Social_TeamInfoPage)social.CurrentShownTabPage;
        EngineHost.Step();
        Assert.Equal(2, page.StandardModel.TeamMembers.Count);

        Transform row = page.transform.Find("Members").GetChild(1);
        TestHost.Tap(row, "");

        TeamMemberBubble bubble = page.StandardModel.Bubble;
        Assert.True(bubble.Visible);
        Assert.Equal("Mate", bubble.Alias);
        Assert.True(bubble.CanPromote);
        Assert.Same(row.gameObject, page.StandardModel.lastClickItem);
        TestHost.Tap(page, "bubbleRect/Button_Promote");
        TestHost.Tap(PageMgr.GetPage("DialogPage", null, false), "Button_RightBtn");
        Assert.Equal(new[] { "ChangeTeamMemberTitle" }, Sent());
    }

    // The chat tab's team chest opens once the team's PvP bonus is ready for a member who fought
    // for it, and the opened chest claims the bonus.
    [Fact]
    public void TheTeamChestInTheChatTabOpensAndClaimsTheTeamPvpBonus()
    {
        Profile("{'TeamId':7,'Team':{'id':7,'Members':{'1001':{'t':4,'jt':0}}},'TeamEtc':{'bId':1},"
            + "'TeamPvpBonus':{'tag':2,'bonus':'BX1','bId':2,'players':{'1001':5}}}");
        var chat = ((Main_SocialPage)PageMgr.ShowPopPage("Main_SocialPage")).CurrentShownTabPage;
        var chest = chat.GetComponentInChildren<TeamChestUIArea>();
        EngineHost.Step();
        Assert.Equal(3, chest.ChestState);

        TestHost.Tap(chat, "TeamChest/Button_OpenChest");

        Assert.True(PageMgr.GetPage("PopPage_Chest_Open", null, false).Shown);
        Assert.Equal(new[] { "ReceiveTeamPvpBonus" }, Sent());
    }

    // The opened chest's summary closes on a tap once its rewards have played, and its close
    // action runs.
    [Fact]
    public void TheChestSummaryClosesOnATapOnceItsRewardsHavePlayed()
    {
        bool closed = false;
        var rewards = new List<RewardContentItem> { new RewardContentItem { k1 = "JB", amount = 10 } };
        var page = PageMgr.ShowPopPage("PopPage_Chest_Balance", PageParam.Hash("rewardContent", rewards, "handle", (Action)(() => closed = true)));
        TestHost.StepSeconds(2f);

        TestHost.Tap(page, "Button_Close");

        Assert.False(page.Shown);
        Assert.True(closed);
    }

    // The chat tab's gift card claims the team's newest gift and its More opens the gift list.
    [Fact]
    public void TheChatTabsGiftCardClaimsTheGiftAndOpensTheGiftList()
    {
        long now = (long)MonoSingleton<TimeManager>.Inst.ServerTimestamp;
        Profile("{'TeamId':7,'Team':{'id':7,'Members':{'1001':{'t':1}},'Gifts':[{'id':1,'q':5,'lc':3,'tid':1002,'t':" + now + "}]}}");
        var chat = ((Main_SocialPage)PageMgr.ShowPopPage("Main_SocialPage")).CurrentShownTabPage;
        EngineHost.Step();

        TestHost.Tap(chat, "Gift/Button_Receive");
        TestHost.Tap(chat, "Gift/Button_More");

        Assert.Equal(new[] { "ReceiveTeamGift" }, Sent());
        Assert.True(PageMgr.GetPage("PopPage_TeamGift", null, false).Shown);
    }

    // A teammate's blueprint request in the chat takes a blueprint of the player's through its
    // donate button.
    [Fact]
    public void ATeammatesRequestInTheChatIsAnsweredByItsDonateButton()
    {
        CfgDataCollection.GetTankBlueprintCfgData(false).LoadConfig();
        Profile("{'TeamId':7,'Team':{'id':7,'Members':{'1001':{'t':1},'1002':{'t':1}}},'TeamEtc':{'jt':0},'Blueprint':'{\\'1\\':3}'}");
        var chat = (Social_ChatPage)((Main_SocialPage)PageMgr.ShowPopPage("Main_SocialPage")).CurrentShownTabPage;
        MonoSingletonAC<TeamMessageHandler>.Inst.ProcessMessages(new DonationRequestMessage(1002, "Mate", 1, 1, 5, 0) { Id = "d1" });
        TestHost.StepSeconds(1f);

        TestHost.Tap(chat.FakeChatItemMgr.FakeChatItems[0].TeamDonationRequestItem, "Button_Donation");

        Assert.Equal(new[] { "Donation" }, Sent());
        Assert.Equal(2, ProfileMgr.BlueprintProfile.GetOwnBlueprint(1));
    }

    // The chat tab's cancel leaves the friendly battle that the player made: its invite is taken
    // back from the team and Photon is left.
    [Fact]
    public void TheChatTabsCancelLeavesTheFriendlyBattle()
    {
        new GameObject("TankPhotonPlugin").AddComponent<TankPhotonPlugin>();
        TestHost.ConnectChatClient(1001);
        Profile("{'TeamId':7,'Team':{'id':7,'TeamConvId':'team-conv','Members':{'1001':{'t':4}}}}");
        var chat = ((Main_SocialPage)PageMgr.ShowPopPage("Main_SocialPage")).CurrentShownTabPage;
        TeamProcessor.CreatFriendlyBattle((int)GameMode.Melee);
        TestHost.StepUntil(() => !TeamProcessor.IsCreating);
        Social_ChatPage.LastClickJoinOrCreateTime = -10f;
        EngineHost.Step();

        TestHost.Tap(chat, "Button_CancelFriendlyBattle");

        TestHost.StepUntil(() => PhotonNetwork.connectionState == ConnectionState.Disconnected);
        Assert.Null(TeamProcessor.CurrentBattleId);
        Assert.Empty(MonoSingletonAC<TeamMessageHandler>.Inst.DisplayMessages);
    }

    // A teammate's battle invite in the chat joins his room through its button; no such room is
    // on this machine, so the join fails and the invite is taken down.
    [Fact]
    public void ATeammatesBattleInviteInTheChatJoinsHisRoom()
    {
        new GameObject("TankPhotonPlugin").AddComponent<TankPhotonPlugin>();
        Profile("{'TeamId':7,'Team':{'id':7,'Members':{'1001':{'t':1},'1002':{'t':1}}}}");
        var chat = (Social_ChatPage)((Main_SocialPage)PageMgr.ShowPopPage("Main_SocialPage")).CurrentShownTabPage;
        long expireAt = MonoSingleton<TimeManager>.Inst.ServerTimestamp_MS + 60000;
        MonoSingletonAC<TeamMessageHandler>.Inst.ProcessMessages(new BattleTextMessage { Id = "b1", FromClientId = AV.GetClientId(1002), RoomName = "TK_1", ExpireAt = expireAt });
        Social_ChatPage.LastClickCancelTime = -10f;
        TestHost.StepSeconds(1f);

        TestHost.Tap(chat.FakeChatItemMgr.FakeChatItems[0].TeamBattleMsgItem, "Button_Join");

        Assert.True(TeamProcessor.IsJoining);
        TestHost.StepUntil(() => PhotonNetwork.connectionState == ConnectionState.Disconnected);
        Assert.False(TeamProcessor.IsJoining);
        Assert.Empty(MonoSingletonAC<TeamMessageHandler>.Inst.DisplayMessages);
    }

    // Only the player's own client id makes an invite his: his own shows as YOU, while a
    // teammate whose id contains his (11001 holds 1001) is joined through its button.
    [Fact]
    public void AnInviteIsThePlayersOwnOnlyWhenItComesFromHisClientId()
    {
        new GameObject("TankPhotonPlugin").AddComponent<TankPhotonPlugin>();
        Profile("{'TeamId':7,'Team':{'id':7,'Members':{'1001':{'t':1},'11001':{'t':1}}}}");
        var chat = (Social_ChatPage)((Main_SocialPage)PageMgr.ShowPopPage("Main_SocialPage")).CurrentShownTabPage;
        long expireAt = MonoSingleton<TimeManager>.Inst.ServerTimestamp_MS + 60000;
        MonoSingletonAC<TeamMessageHandler>.Inst.ProcessMessages(new BattleTextMessage { Id = "b0", FromClientId = AV.GetClientId(1001), RoomName = "TK_0", ExpireAt = expireAt });
        MonoSingletonAC<TeamMessageHandler>.Inst.ProcessMessages(new BattleTextMessage { Id = "b1", FromClientId = AV.GetClientId(11001), RoomName = "TK_1", ExpireAt = expireAt });
        Social_ChatPage.LastClickCancelTime = -10f;
        TestHost.StepSeconds(1f);

        Assert.True(chat.FakeChatItemMgr.FakeChatItems[0].TeamBattleMsgItem.IsMe);
        TestHost.Tap(chat.FakeChatItemMgr.FakeChatItems[1].TeamBattleMsgItem, "Button_Join");

        Assert.True(TeamProcessor.IsJoining);
        TestHost.StepUntil(() => PhotonNetwork.connectionState == ConnectionState.Disconnected);
    }

    // A row of the search results asks for that team's info.
    [Fact]
    public void ASearchResultRowAsksForThatTeamsInfo()
    {
        var page = (Social_SearchPage)PageMgr.ShowPopPage("Main_SocialPage").CurrentShownTabPage;
        Reply("UpdateSearchTeamResult", "{'Teams':[{'id':5,'TeamName':'Tigers','TeamCount':30,'Members':{'2001':{}}}]}");
        EngineHost.Step();
        _sent.Clear();

        TestHost.Tap(page.transform.Find("SearchResults").GetChild(0), "");

        Assert.Equal(new object[] { 5 }, TestHost.QueuedArgs("GetTeamInfo"));
    }

    // The top players come in rank order and the "near you" list keeps only ranks 101 to
    // 1000.
    [Fact]
    public void TopPlayersAreSortedByRankAndNearbyPlayersLieBetween101And1000()
    {
        List<Leaderboard> top = null;
        List<Leaderboard> near = null;
        Callback<List<Leaderboard>, List<Leaderboard>, List<Leaderboard>> listener = (t, last, r) => { top = t; near = r; };
        Messenger<List<Leaderboard>, List<Leaderboard>, List<Leaderboard>>.AddListener("UpdateLeaderboard", listener);
        try
        {
            Reply("UpdateTopPlayersLeaderboardResult", "{'TopPlayers':[" + Player(2, 2) + "," + Player(1, 1) + "],"
                + "'RelatePlayers':[" + Player(3, 100) + "," + Player(4, 1000) + "," + Player(5, 101) + "," + Player(6, 1001) + "]}");
        }
        finally
        {
            Messenger<List<Leaderboard>, List<Leaderboard>, List<Leaderboard>>.RemoveListener("UpdateLeaderboard", listener);
        }

        Assert.Equal(new[] { 1, 2 }, top.ConvertAll(p => p.id));
        Assert.Equal(new[] { 5, 4 }, near.ConvertAll(p => p.id));
    }

    // A player's info is fetched from the server once and then shown from the cache for
    // five minutes.
    [Fact]
    public void PlayerInfoIsFetchedOnceAndThenServedFromTheCache()
    {
        PlayerInfoPool pool = Singleton<PlayerInfoPool>.Inst;

        pool.ShowInfo(4242, "PopPage_PersonalData");
        Assert.Equal(new[] { "GetPlayerInfo" }, Sent());
        Reply("GetPlayerInfoSuccess", "{'id':4242,'UserAlias':'Rival','Medal':300,'Reputation':{'time':0,'value':80}}");
        pool.ShowInfo(4242, "PopPage_PersonalData");
        pool.ShowInfo(4243, "PopPage_PersonalData");

        Assert.Equal(new[] { "GetPlayerInfo", "GetPlayerInfo" }, Sent());
    }

    // Creating a friendly battle opens a friendly room on Photon, ignores repeat clicks
    // while it is being made, and once the server seats the player posts the room's invite to the
    // team chat.
    [Fact]
    public void AFriendlyBattleOpensAFriendlyRoomAndPostsItsInviteToTheTeam()
    {
        new GameObject("TankPhotonPlugin").AddComponent<TankPhotonPlugin>();
        Profile("{'TeamId':7,'Team':{'id':7,'TeamConvId':'team-conv','Members':{'1001':{'t':4}}}}");

        TeamProcessor.CreatFriendlyBattle((int)GameMode.Melee);
        TestHost.StepUntil(() => PhotonNetwork.inRoom);
        TeamProcessor.CreatFriendlyBattle((int)GameMode.Melee);
        Assert.True(TeamProcessor.IsCreating);
        Assert.Equal((byte)1, PhotonNetwork.room.CustomProperties["FB"]);
        Assert.Equal(GameMode.Melee, PhotonNetwork.room.CustomProperties["M"]);

        TestHost.StepUntil(() => !TeamProcessor.IsCreating);

        var invite = Assert.IsType<BattleTextMessage>(Assert.Single(MonoSingletonAC<TeamMessageHandler>.Inst.DisplayMessages));
        Assert.Equal(PhotonNetwork.room.Name, invite.RoomName);
        Assert.Equal(PhotonNetwork.room.Name, TeamProcessor.CurrentBattleId);
    }

    // Text typed into the search page's field enables its search, which sends that text.
    [Fact]
    public void TheSearchPageSearchesForTheTextTypedIntoItsField()
    {
        var page = (Social_SearchPage)PageMgr.ShowPopPage("Main_SocialPage").CurrentShownTabPage;
        EngineHost.Step();

        page.transform.Find("InputField").GetComponent<UnityEngine.UI.InputField>().text = "Tigers";
        Assert.True(page.StandardModel.CanSearch);
        page.StandardModel.ClickSearch();

        Assert.Equal(new object[] { "Name", "Tigers", 0, 1, 30, 0 }, TestHost.QueuedArgs("SearchTeam"));
    }

    // A name typed into create-team's field is the name CreateTeam sends once the price is
    // accepted.
    [Fact]
    public void ATeamIsCreatedUnderTheNameTypedIntoItsField()
    {
        TestHost.ConnectChatClient(1001);
        var social = (Main_SocialPage)PageMgr.ShowPopPage("Main_SocialPage");
        social.ClickTab(4);
        var page = (Social_CreatTeamPage)social.CurrentShownTabPage;
        EngineHost.Step();

        page.NameInputField.text = "Tigers";
        page.StandardModel.ClickConfirm();
        ((DialogPage)PageMgr.GetPage("DialogPage", null, false)).OnTapRightBtn();

        Assert.Equal("Tigers", TestHost.QueuedArgs("CreateTeam")[0]);
    }

    private static string Player(int id, int rank)
    {
        return "{'id':" + id + ",'UserAlias':'P" + id + "','Medal':0,'Exp':0,'Rank':" + rank + "}";
    }

    private static void Reply(string method, string json)
    {
        MonoSingleton<Server>.Inst.HandResponse("{\"method\":\"" + method + "\",\"data\":" + json.Replace('\'', '"') + "}");
    }

    private static void Profile(string json)
    {
        Reply("UpdateProfile", json);
    }

    /// <summary>The methods sent to the backend stand-in, once every queued call has been answered.</summary>
    private List<string> Sent()
    {
        var clock = Stopwatch.StartNew();
        for (int idle = 0; idle < 3; idle = MonoSingleton<Request>.Inst.Running ? 0 : idle + 1)
        {
            Assert.True(clock.Elapsed < TimeSpan.FromSeconds(10), "no reply within 10 s");
            EngineHost.Step();
            System.Threading.Thread.Sleep(5);
        }
        return _sent;
    }
}
