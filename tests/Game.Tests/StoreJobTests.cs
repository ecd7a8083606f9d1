/*
 * Runs store and reward flows against a BackendServer and the shipped Android assets, checking
 * what the pages show and which backend calls go out. The constructor resets the IAP singleton and
 * writes a festival exchange config with one voucher. It then loads the configs the store reads,
 * sets user 1001 and a canvas for pages, and records every flushed call name into _sent.
 * ServerUpdates pushes profile data as if the server had sent it, and SentUpToMarker reads the
 * calls made since the last read, so a test can assert that a refused action sent nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using Prime31;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StoreJobTests : IDisposable
{
    private readonly string _root = TestHost.StartEngine(Path.Combine(TestHost.RepoRoot(), "Assets"));
    private readonly BackendServer _backend = new BackendServer();
    private readonly List<string> _sent = new List<string>();
    /// <summary>
    /// The current Unix time in whole seconds. It stamps the replies and is the base for day
    /// offsets of 86400 seconds.
    /// </summary>
    private readonly double _now = Math.Floor((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds);

    public StoreJobTests()
    {
        // Reset first so that purchase state from an earlier test cannot carry over.
        TestHost.ResetSingleton<IAPManager>();
        TestHost.CopyShipped("Android", Application.persistentDataPath, _backend.Start());
        TestHost.WriteAsset("encrypted/configfile", "festivalExchange.json",
            "[{\"id\":5,\"tag\":\"Sample\",\"s\":\"2020-01-01 00:00:00\",\"h\":876000,\"vc\":[{\"vid\":1,\"m\":1,\"f\":\"_R1:3\",\"t\":\"JB:100\"}]}]");
        TestHost.LoadBundles();
        CfgDataCollection.GetMiscCfgData(false).LoadConfig();
        CfgDataCollection.GetIapCfgData(false).LoadConfig();
        CfgDataCollection.GetSeniorAccountCfgData(false).LoadConfig();
        CfgDataCollection.GetDailyRechargeRwdCfgData(false).LoadConfig();
        CfgDataCollection.GetFestivalExchangeCfgData(false).LoadConfig();
        Identifys.UserId = "1001";
        PageMgr.UIParent = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        PageMgr.PageLoader = Loader.UIPrefabLoader;
        // Appends each flushed request's method name in send order; SentUpToMarker reads this list
        // and clears it.
        MonoSingleton<Request>.Inst.OnBeforeFlushEvent += _sent.Add;
    }

    public void Dispose()
    {
        // Clears the static loaders and UI parent set by the constructor and by some tests, so the
        // next test does not pick them up.
        PageMgr.PageLoader = null;
        UGUIItemCollectionBinding.PrefabLoader = null;
        PageMgr.UIParent = null;
        _backend.Stop();
        TestHost.StopEngine(_root);
    }

    [Fact]
    public void AnUnpaidPurchaseSendsNoReceiptAndOnlyAPaidOneReachesTheServer()
    {
        IAPManager iap = Singleton<IAPManager>.Inst;
        iap.RequestProductData(new List<string> { "diamond_1" });
        // The purchases below need IAP enabled; the finally block turns it off again even when an
        // assertion fails.
        iap.IAPEnable = true;
        try
        {
            TestHost.StepUntil(() => MonoSingletonAC<IAPManagerGooglePlay>.Inst.BillingSupported());
            var item = new IapItem { ProductId = "diamond_1" };

            item.Click();
            TestHost.StepUntil(() => iap.IAPPurchaseState == IAPPurchaseState.PurchaseFailed);
            Assert.Empty(SentUpToMarker());

            // Only the next purchase is paid, with order-1 and signature-1, so the second click
            // succeeds and sends InAppPurchase_GooglePlay.
            GoogleIAB.PayNextPurchaseForTest("order-1", "signature-1");
            item.Click();
            TestHost.StepUntil(() => iap.IAPPurchaseState == IAPPurchaseState.PurchaseSuccessful);
            Assert.Equal(new[] { "InAppPurchase_GooglePlay" }, SentUpToMarker());
            // The backend's verification answer for order-1 is handled, and one step lets its
            // processing run before the test ends.
            MonoSingleton<Server>.Inst.HandResponse(Json("{'method':'VerificationSuccess','data':{'ProductId':'diamond_1','ReceiptId':'order-1','Test':true}}"));
            EngineHost.Step();
        }
        finally
        {
            iap.IAPEnable = false;
        }
    }

    // The store's all-purchases, gift-bag and premium tabs list the IAP table's cards and packs; the
    // starter pack only within three days of the account's creation.
    [Fact]
    public void TheStoreTabsListTheWeeklyAndMonthlyCardsAndThePacks()
    {
        // CreateDate is the current UTC time and TTR_S is 4; the training-camp test below differs
        // only in TTR_S 1.
        ServerUpdates("{'id':1001,'OwnedTank':[1],'BattleRecord':{'TTR_S':4},'CreateDate':'" + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + "'}");
        AbstractPage store = PageMgr.GetPage("Main_StorePage", PageMgr.UIParent, true);

        var all = (Store_AllIAP)store.ShowTabPage("Store_AllIAP");
        Assert.Equal(new[] { "weekly_card", "monthly_card" }, all.StandardModel.MothlyCard.Items.Select(c => c.productId));
        Assert.Equal("starter_pack", all.StandardModel.NoviceGift.GetItem(0).ProductId);
        Assert.Equal("tank_pack_2", all.StandardModel.PushTank.GetItem(0).ProductID);
        Assert.Equal("league_pack_1", all.StandardModel.League.GetItem(0).ProductID);
        Assert.Equal("team_supply_1", all.StandardModel.TeamSupplyPackageList.GetItem(0).ProductId);
        Assert.Equal(new[] { "festival_pack_1", "festival_pack_2" }, all.StandardModel.HolidayPackage.Items.Select(p => p.ProductId));

        var gifts = (Store_GiftBagPage)store.ShowTabPage("Store_GiftBagPage");
        Assert.True(gifts.NoviceGiftOpen);
        Assert.Equal("starter_pack", gifts.NoviceGift.GetItem(0).ProductId);
        Assert.Equal("team_supply_1", gifts.TeamSupplyPackageList.GetItem(0).ProductId);
        // The gift-bag holiday list starts with an item whose ProductId is null, ahead of the two
        // festival packs.
        Assert.Equal(new[] { null, "festival_pack_1", "festival_pack_2" }, gifts.HolidayPackage.Items.Select(p => p.ProductId));

        var senior = (Store_SeniorPage)store.ShowTabPage("Store_SeniorPage");
        Assert.Equal(new[] { "weekly_card", "monthly_card" }, senior.MothlyCard.Items.Select(c => c.productId));
    }

    // A new player still in the training camp can open the gift-bag tab: the starter pack is not
    // offered yet and the other packs are listed.
    [Fact]
    public void TheGiftBagTabOpensWhileThePlayerIsInTheTrainingCamp()
    {
        ServerUpdates("{'id':1001,'OwnedTank':[1],'BattleRecord':{'TTR_S':1},'CreateDate':'" + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + "'}");
        AbstractPage store = PageMgr.GetPage("Main_StorePage", PageMgr.UIParent, true);

        var gifts = (Store_GiftBagPage)store.ShowTabPage("Store_GiftBagPage");

        Assert.False(gifts.NoviceGiftOpen);
        Assert.Equal("team_supply_1", gifts.TeamSupplyPackageList.GetItem(0).ProductId);
    }

    // From the start: billing connects after the garage has set the product ids, so it
    // counts as supported, and a diamond purchase reaches the billing service, which answers unpaid.
    [Fact]
    public void FromTheStartADiamondPurchaseReachesBillingAndComesBackUnpaid()
    {
        string repo = TestHost.RepoRoot();
        var backend = new BackendServer(File.ReadAllText(Path.Combine(repo, "stubs", "GameServer", "SamplePlayer.json")));
        // This test uses its own backend loaded with SamplePlayer.json and stops it in the finally
        // block; the class's backend is still stopped in Dispose.
        TestHost.UseBackend(backend.Start());
        EngineHost.SceneBuilder = Player.Program.BuildScene;
        AudioHelper.LoadAudioConfigData();
        UGUIItemCollectionBinding.PrefabLoader = Loader.UIPrefabLoader;
        try
        {
            // Loads level 1 through the scene builder, waits until MainPage exists and is shown,
            // then waits until billing is supported.
            LevelManager.LoadToLevel1();
            TestHost.StepUntil(() => PageMgr.GetPage("MainPage", null, false) is AbstractPage main && main.Shown);
            TestHost.StepUntil(() => MonoSingletonAC<IAPManagerGooglePlay>.Inst.BillingSupported());

            AbstractPage main = PageMgr.GetPage("MainPage");
            TestHost.Tap(main, "Grid_Toggles/Store");
            TestHost.Tap(main.CurrentShownTabPage, "Tabs/Tab_Discount");
            EngineHost.Step();
            // Taps the first child under the Diamond content of the discount tab's inner tab page,
            // one Step after the tab tap.
            TestHost.Tap(main.CurrentShownTabPage.CurrentShownTabPage.transform.Find("Scroll View/Viewport/Content/Diamond").GetChild(0), "");
            // The state is PurchaseStarted right after the tap and turns to PurchaseFailed once
            // billing answers unpaid.
            Assert.Equal(IAPPurchaseState.PurchaseStarted, Singleton<IAPManager>.Inst.IAPPurchaseState);
            TestHost.StepUntil(() => Singleton<IAPManager>.Inst.IAPPurchaseState == IAPPurchaseState.PurchaseFailed);
        }
        finally
        {
            EngineHost.SceneBuilder = null;
            backend.Stop();
        }
    }

    [Fact]
    public void ADailyDealIsPaidFromTheWalletAndSentOnlyWhileItIsAffordable()
    {
        ServerUpdates("{'Diamond':50,'DailySelection':{'day':'d1','goods':{'3':{'k1':'JB','amt':1000,'price':'ZS:30','p':0}}}}");

        // Goods 3 is bought twice. The wallet drops from 50 to 20, which is less than the 30 the
        // first purchase took, so the second call shows PopPage_LackRes and sends nothing.
        PageHepler.Workflow_PurchaseDailySelection(3);
        PageHepler.Workflow_PurchaseDailySelection(3);

        Assert.Equal(20, ProfileMgr.PlayerWallet.Diamond);
        Assert.True(PageMgr.GetPage("PopPage_LackRes", null, false).Shown);
        Assert.Equal(new[] { "DS_Purchase" }, SentUpToMarker());
    }

    [Fact]
    public void VipIsBoughtWithEnoughDiamondsAndTheReplyMakesThePlayerVip()
    {
        ServerUpdates("{'Diamond':300,'Vip':0}");
        var page = (PopPage_PurchaseVIP)PageMgr.ShowPopPage("PopPage_PurchaseVIP", PageParam.Hash("Index", 1));
        EngineHost.Step();
        // With 300 diamonds and Vip 0, the page reports enough money and no VIP after one Step.
        Assert.True(page.StandardModel.MoneyEnough);
        Assert.False(page.StandardModel.IsVip);

        page.StandardModel.Purchase();
        Assert.Equal(new[] { "PurchaseVip" }, SentUpToMarker());

        // The reply sets Vip to a time seven days (604800 seconds) after now, and a newly shown
        // page then reports VIP.
        ServerUpdates("{'Vip':" + (_now + 7 * 86400) + "}");
        page = (PopPage_PurchaseVIP)PageMgr.ShowPopPage("PopPage_PurchaseVIP", PageParam.Hash("Index", 1));
        EngineHost.Step();
        Assert.True(page.StandardModel.IsVip);
    }

    // The gold pack's buy button reaches its page's private OnTapPurchase, which sends the pack's
    // purchase while the diamonds cover its price.
    [Fact]
    public void AGoldPackIsBoughtByItsBuyButton()
    {
        ServerUpdates("{'Diamond':50}");
        // Diamond 50 covers the price of 30, and index 2 is the only argument PurchaseGold
        // receives.
        var page = PageMgr.ShowPopPage("PopPage_PurchaseGoldPackage", PageParam.Hash("Obj", new GoldItem { Index = 2, Price = 30 }));

        TestHost.Tap(page, "Button_Purchase");

        Assert.Equal(new object[] { 2 }, TestHost.QueuedArgs("PurchaseGold"));
        Assert.False(page.Shown);
    }

    [Fact]
    public void DailyRechargeRewardIsClaimedOnceAndOnlyForTodaysCharges()
    {
        ICommonActivityResRwdCfgData cfg = CfgDataCollection.GetDailyRechargeRwdCfgData();
        // A record from two days ago comes first, and claiming it sends nothing. Then a record
        // dated now: the first claim is sent and the second is refused once the task is Received,
        // so exactly one ReceiveDailyRechargeRwd goes out.
        ServerUpdates("{'Zoom':0,'DailyRechargeRwd':{'tm':" + (_now - 2 * 86400) + ",'id':1,'rcv':0,'amt':{'ZS':60}}}");
        PageHepler.Workflow_ReceiveCommonActivityResReward(cfg, ProfileMgr.DailyRechargeRwdProfile, 0);

        ServerUpdates("{'DailyRechargeRwd':{'tm':" + _now + ",'id':1,'rcv':0,'amt':{'ZS':60}}}");
        PageHepler.Workflow_ReceiveCommonActivityResReward(cfg, ProfileMgr.DailyRechargeRwdProfile, 0);
        PageHepler.Workflow_ReceiveCommonActivityResReward(cfg, ProfileMgr.DailyRechargeRwdProfile, 0);

        Assert.Equal(RewardTaskState.Received, ProfileMgr.DailyRechargeRwdProfile.GetActivePeriodTaskState(0));
        Assert.Equal(new[] { "ReceiveDailyRechargeRwd" }, SentUpToMarker());
    }

    [Fact]
    public void AFestivalVoucherIsExchangedOnlyUpToItsLimit()
    {
        // Exchanges voucher 1 of festival 5, written in the constructor. The second exchange is
        // refused, leaving one exchange and one FestivalExchange call.
        ServerUpdates("{'MiscRes':{'_R1':10},'FestivalExchange':{'id':5,'et':{}}}");

        PageHepler.Workflow_FestivalExchange(1);
        PageHepler.Workflow_FestivalExchange(1);

        Assert.Equal(1, ProfileMgr.FestivalExchangeProfile.GetExchangeTimes(1));
        Assert.Equal(new[] { "FestivalExchange" }, SentUpToMarker());
    }

    [Fact]
    public void ARedeemedGiftCodeIsRefusedAndANewOneShowsTheServersReward()
    {
        // USED-1 is already in GiftCodeExchange, so redeeming it queues nothing and only NEW-2
        // reaches ExchangeGiftCode.
        ServerUpdates("{'GiftCodeExchange':{'USED-1':1}}");
        UGUIItemCollectionBinding.PrefabLoader = Loader.UIPrefabLoader;
        var activities = (Daily_ActivityPage)PageMgr.ShowPopPage("PopPage_Daily").CurrentShownTabPage;
        // Selecting the gift-code activity makes it the current tab page, which gets one Step
        // before its InputField and ExchangeButton are looked up.
        activities.ActivityList.SelectedItem = activities.ActivityList.Items.First(a => a.type == ActivityType.GiftCode);
        var page = (Activity_GiftCode)activities.CurrentShownTabPage;
        EngineHost.Step();
        var code = page.transform.Find("InputField").GetComponent<UnityEngine.UI.InputField>();
        var redeem = page.transform.Find("ExchangeButton").GetComponent<UnityEngine.UI.Button>();

        code.text = "USED-1";
        redeem.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
        code.text = "NEW-2";
        redeem.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
        Assert.Equal("NEW-2", TestHost.QueuedArgs("ExchangeGiftCode")[0]);
        Assert.Equal(new[] { "ExchangeGiftCode" }, SentUpToMarker());

        // The result reply adds NEW-2 to the redeemed codes and opens the reward popup, whose
        // first two items show the reply's ZS 50 and JB 1000 as x50 and x1000.
        MonoSingleton<Server>.Inst.HandResponse(Json("{'method':'ExchangeGiftCodeResult','data':{'GiftCodeExchange':{'USED-1':1,'NEW-2':1},'gtID':3,'ZS':50,'JB':1000}}"));
        var reward = (PopPage_GiftCodeReward)PageMgr.GetPage("PopPage_GiftCodeReward", null, false);
        Assert.True(reward.Shown);
        Assert.Equal("x50", reward.GiftList.GetItem(0).RwdCount);
        Assert.Equal("x1000", reward.GiftList.GetItem(1).RwdCount);
    }

    [Fact]
    public void AFailedFacebookShareReportsNothingAndEarnsNoShareReward()
    {
        ServerUpdates("{'DailyShareRwd':{'tm':0,'rcv':0,'amt':0,'tc':0}}");
        var page = (PopPage_SharePage)PageMgr.ShowPopPage("PopPage_SharePage", PageParam.Hash("CaptureTexture", new Texture2D(4, 4)));

        // The click is recorded, but the share fails, so the daily share task stays Unfinish and
        // the claim right after it sends nothing.
        page.ClickShare();
        PageHepler.Workflow_ReceiveDailyShareReward();

        Assert.True(page.ClickedShare);
        Assert.Equal(RewardTaskState.Unfinish, ProfileMgr.DailyShareRwdProfile.GetActivePeriodTaskState());
        Assert.Empty(SentUpToMarker());
    }

    [Fact]
    public void FreeDiamondPageOffersNoAdWhenNoneIsReadyAndCountsNoShow()
    {
        ServerUpdates("{'id':1001}");
        // Both ad components are created and given a Step before Vungle is asked for an ad. With
        // no ad ready, both buttons report unavailable and no Vungle show is recorded.
        new GameObject("VungleAd").AddComponent<VungleAd>();
        new GameObject("TapjoyAd").AddComponent<TapjoyAd>();
        EngineHost.Step();
        UnityEngine.Object.FindObjectOfType<VungleAd>().RequestAd();

        var page = (PopPage_FreeDiamond)PageMgr.ShowPopPage("PopPage_FreeDiamond");
        TestHost.Tap(page, "Button_Video");
        TestHost.Tap(page, "Button_Offers");

        Assert.False(page.VideoAvailable);
        Assert.False(page.OffersAvailable);
        Assert.Equal(string.Empty, ProfileMgr.LocalUserProfile.VungleShowRecord);
    }

    /// <summary>
    /// The calls that went to the backend before a marker call queued now, in order; calls go out
    /// one at a time, oldest first.
    /// </summary>
    private string[] SentUpToMarker()
    {
        int marker = _sent.Count;
        // CheckOnline with an empty list serves as the marker and is queued behind anything
        // already waiting.
        MonoSingleton<Server>.Inst.HandRequest("CheckOnline", new object[] { new List<object>() });
        // Waits until the marker has been sent, is the last entry and no request is running, so
        // every earlier call has gone out.
        TestHost.StepUntil(() => _sent.Count > marker && _sent[_sent.Count - 1] == "CheckOnline" && !MonoSingleton<Request>.Inst.Running);
        // Returns everything except the trailing marker, including calls sent before marker was
        // taken: [DS_Purchase, CheckOnline] returns [DS_Purchase]. Clearing lets the next read
        // start empty.
        string[] sent = _sent.GetRange(0, _sent.Count - 1).ToArray();
        _sent.Clear();
        return sent;
    }

    private void ServerUpdates(string data)
    {
        // Wraps data in an UpdateProfile reply stamped with _now and hands it to Server as if the
        // backend had answered.
        MonoSingleton<Server>.Inst.HandResponse(Json("{'time':" + _now + ",'method':'UpdateProfile','data':" + data + "}"));
    }

    private static string Json(string singleQuoted)
    {
        // Lets tests write JSON with single quotes. Every apostrophe becomes a double quote, so no
        // value may contain one.
        return singleQuoted.Replace('\'', '"');
    }
}
