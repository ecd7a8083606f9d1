/*
 * Exercises the garage pages against a local BackendServer that starts from a trainee player's
 * record. Tests feed profile data with Reply, open pages through PageMgr, tap them or call their
 * handlers, and wait in StepUntilAnswered for the request those actions send. The constructor
 * loads the bundles, the audio and several config tables, sets the user id and shows pages from
 * the shipped views. It also hooks the Request singleton so _answered lists each method whose
 * flush completed, and counts OccurError broadcasts in _errors. Dispose empties and reloads the
 * turret and painting tables, clears the static loaders and parent, then stops the backend and the
 * engine.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using GameServer;
using Messegers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class GarageJobTests : IDisposable
{
    /// <summary>
    /// Read once, in Unix seconds, and sent as the server time in every Reply, so the times left
    /// that the pages compute are relative to it.
    /// </summary>
    private static readonly long Now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    private readonly string _root = TestHost.StartEngine(Path.Combine(TestHost.RepoRoot(), "Assets"));
    private readonly BackendServer _backend = new BackendServer(File.ReadAllText(Path.Combine(TestHost.RepoRoot(), "stubs", "GameServer", "TraineePlayer.json")));
    private readonly List<string> _answered = new List<string>();
    /// <summary>
    /// The method of the flush under way; the completion hook copies it into _answered.
    /// </summary>
    private string _flushing;
    private int _errors;

    public GarageJobTests()
    {
        TestHost.CopyShipped("Android", Application.persistentDataPath, _backend.Start());
        TestHost.LoadBundles();
        AudioHelper.LoadAudioConfigData();
        CfgDataCollection.GetExpCfgData(false).LoadConfig();
        CfgDataCollection.GetMiscCfgData(false).LoadConfig();
        CfgDataCollection.GetTankEtcInfoCfgData(false).LoadConfig();
        Identifys.UserId = "1001";
        TestHost.ShowPagesFromShippedViews();
        UGUIItemCollectionBinding.PrefabLoader = Loader.UIPrefabLoader;
        MonoSingleton<Request>.Inst.OnBeforeFlushEvent += method => _flushing = method;
        MonoSingleton<Request>.Inst.OnCompleteFlushEvent += () => _answered.Add(_flushing);
        // A method group rather than a lambda, so Dispose can remove the same handler again.
        Messenger.AddListener("OccurError", OnError);
    }

    public void Dispose()
    {
        Messenger.RemoveListener("OccurError", OnError);
        // The turret and painting tables some tests write are emptied again for later tests.
        foreach (string table in new[] { "turretTree", "turretPrice", "coatPrice", "coatAttr", "coatEtc" })
        {
            TestHost.WriteAsset("encrypted/configfile", table + ".json", "{}");
        }
        // Reloading after the tables are emptied puts the config singletons back in step with the
        // emptied files.
        CfgDataCollection.GetTurretCfgData(false).LoadConfig();
        CfgDataCollection.GetCoatCfgData(false).LoadConfig();
        PageMgr.PageLoader = null;
        UGUIItemCollectionBinding.PrefabLoader = null;
        PageMgr.UIParent = null;
        _backend.Stop();
        TestHost.StopEngine(_root);
    }

    [Fact]
    public void StaminaPageShowsPointsAndPriceAndItsConfirmedRefillChargesDiamonds()
    {
        // Tank 1 refills a point each 600 s up to 5; 1300 s after its last refill it has 2 points and
        // 1700 s to go, which costs ceil(1700 / 600) = 3 diamonds.
        Reply("\"Diamond\":10,\"OwnedTank\":\"[1]\",\"TankStamina\":\"{\\\"1\\\":" + (Now - 1300) + "}\"");

        // Param turns name and value pairs into page parameters, here tankId 1.
        var page = (PopPage_Stamina)PageMgr.ShowPopPage("PopPage_Stamina", Param("tankId", 1));
        Assert.Equal("2/5", page.ProgressLabel);
        Assert.Equal(3, page.CostValue);
        Assert.True(page.MoneyEnough);

        // Recover opens a DialogPage, and its right button confirms the refill.
        TestHost.Tap(page, "Button_Recover");
        TestHost.Tap(PageMgr.GetPage("DialogPage", null, false), "Button_RightBtn");
        StepUntilAnswered("RecoverStamina");

        // The refill costs 3, so 10 - 3 = 7 diamonds are left and the stamina is full.
        Assert.Equal(7, ProfileMgr.PlayerWallet.Diamond);
        Assert.True(page.IsFull);
    }

    [Fact]
    public void ALockedTankAfterAnOwnedOneIsBoughtAheadForDiamondsAndBecomesTheActiveTank()
    {
        // Tank 2 unlocks at level 3 for 5000 gold; a level 1 player who owns tank 1 may buy it
        // ahead at its advance cost of 200 diamonds.
        Reply("\"Exp\":0,\"Gold\":6000,\"Diamond\":300,\"OwnedTank\":\"[1]\"");
        // Tank 1 is loaded into the garage, so the buy page sees an owned tank ahead of tank 2.
        TankGarage.Inst.LoadTank(1);
        int switched = 0;
        Callback<int> listener = tankId => switched = tankId;
        Messenger<int>.AddListener("SwitchBattleTank", listener);
        // The listener sits on the static messenger only during the buy and is removed in finally,
        // even if an assert fails.
        try
        {
            var page = (PopPage_BuyTank)PageMgr.ShowPopPage("PopPage_BuyTank", Param("tankId", 2));
            // The page shows the gold price of 5000, although the buy ahead below is charged in
            // diamonds.
            Assert.Equal(5000, page.CostValue);
            page.OnTapBuy();
            // The page closes at once on the tap, before the server answers.
            Assert.False(page.Shown);
        }
        finally
        {
            Messenger<int>.RemoveListener("SwitchBattleTank", listener);
        }
        StepUntilAnswered("PurchaseTank");

        // Gold stays at 6000 and diamonds fall by 300 - 200 = 100, so the advance cost was charged
        // instead of the gold price.
        Assert.Equal(6000, ProfileMgr.PlayerWallet.Gold);
        Assert.Equal(100, ProfileMgr.PlayerWallet.Diamond);
        Assert.Equal(2, ProfileMgr.LocalUserProfile.ActiveTank);
        Assert.Equal(2, switched);
    }

    [Fact]
    public void ATankPickedInTheGarageListGetsTheButtonsAndItsBuyOffersThatTank()
    {
        // At level 3 tank 2 is unlocked and sells for 5000 gold; the player owns tank 1 only.
        Reply("\"Exp\":100000,\"Gold\":6000,\"OwnedTank\":\"[1]\"");
        TankGarage.Inst.LoadTank(1);
        var garage = PageMgr.GetPage("Main_GaragePage", PageMgr.UIParent, true);
        var page = (Garage_TankPage)garage.ShowTabPage("Garage_TankPage");
        // The list fills in over frames, and IsFinishInit tells when every row is made.
        TestHost.StepUntil(() => page.IsFinishInit);
        Transform content = page.transform.Find("Scroll View/Viewport/Content");
        // There is one row under Content for each TankList item, in the same order, so a list
        // index is also a row's child index.
        Assert.Equal(page.TankList.Count, content.childCount);

        int index = 0;
        while (page.TankList.GetItem(index).tankId != 2)
        {
            index++;
        }
        // An empty path taps the row object itself.
        TestHost.Tap(content.GetChild(index), "");
        Assert.True(page.BtnShow);
        // The shared button group moves under the picked row's Selected node.
        Assert.Same(content.GetChild(index).Find("PlaceHold/Selected"), page.btns.parent);

        // Buy on the list page opens PopPage_BuyTank for the picked tank, at its gold price of
        // 5000.
        page.OnTapBuy();
        var buy = (PopPage_BuyTank)PageMgr.GetPage("PopPage_BuyTank", null, false);
        Assert.True(buy.Shown);
        Assert.Equal(5000, buy.CostValue);
    }

    // Use is shown only for an owned tank: it can't be tapped for tank 2 until the player owns it,
    // and then it makes tank 2 the active tank.
    [Fact]
    public void UseCanBeTappedOnlyForAnOwnedTank()
    {
        Reply("\"Exp\":100000,\"OwnedTank\":\"[1]\"");
        TankGarage.Inst.LoadTank(1);
        var page = (Garage_TankPage)PageMgr.GetPage("Main_GaragePage", PageMgr.UIParent, true).ShowTabPage("Garage_TankPage");
        TestHost.StepUntil(() => page.IsFinishInit);
        // Kept as a function so each call finds tank 2's row from the current list.
        Func<Transform> tankTwo = () => page.transform.Find("Scroll View/Viewport/Content")
            .GetChild(Enumerable.Range(0, page.TankList.Count).First(i => page.TankList.GetItem(i).tankId == 2));

        TestHost.Tap(tankTwo(), "");
        // One frame lets the buttons update before CanTap checks Use.
        EngineHost.Step();
        Assert.False(TestHost.CanTap(page, "Button_Use"));

        // Tank 2 is now owned, and tapping its row again refreshes the buttons so Use can be
        // tapped.
        Reply("\"OwnedTank\":\"[1,2]\"");
        TestHost.Tap(tankTwo(), "");
        TestHost.Tap(page, "Button_Use");
        Assert.Equal(2, ProfileMgr.LocalUserProfile.ActiveTank);
    }

    [Fact]
    public void TankUpgradeTakesGoldAndBlueprintsOnlyOnceItsAnimationEndsAndRaisesTheLevel()
    {
        // An ordinary tank at level 1 needs 10 blueprints and 100 gold for level 2.
        Reply("\"Gold\":150,\"OwnedTank\":\"[1]\",\"TankLevel\":\"{\\\"1\\\":1}\",\"Blueprint\":\"{\\\"1\\\":12}\"");
        var page = (PopPage_TankUpgrade)PageMgr.ShowPopPage("PopPage_TankUpgrade", Param("tankId", 1));
        // The player owns 12 of the 10 blueprints needed.
        Assert.Equal("12/10", page.ProgressLabel);
        Assert.Equal(100, page.CostValue);
        Assert.Equal(1, page.BpStateId);

        page.OnTapUpgrade();
        // Nothing is charged at the tap, so gold is still 150 while the animation runs.
        Assert.Equal(150, ProfileMgr.PlayerWallet.Gold);
        // Steps through the page's animation time plus 0.2 s so its end has run.
        TestHost.StepSeconds(page.animDuration + 0.2f);

        // After the upgrade, 150 - 100 = 50 gold and 12 - 10 = 2 blueprints are left.
        Assert.Equal(50, ProfileMgr.PlayerWallet.Gold);
        Assert.Equal(2, ProfileMgr.BlueprintProfile.GetOwnBlueprint(1));
        Assert.Equal(2, ProfileMgr.TankLevelProfile.GetTankLevel(1));
    }

    [Fact]
    public void ABoughtTurretIsOwnedAndEquippedForTheTankInTheGarage()
    {
        GarageWithTankOneAndItsSecondTurretForSale();

        var page = (PopPage_BuyTurret)PageMgr.ShowPopPage("PopPage_BuyTurret", Param("turretId", 2));
        Assert.Equal(300, page.CostValue);
        // Turret 2 is open to buy for tank 1 but not yet owned.
        Assert.False(page.IsOwn);
        Assert.True(ProfileMgr.TurretProfile.IsOpenTurret(1, 2));

        page.OnTapBuy();
        StepUntilAnswered("PurchaseTurret");

        Assert.True(ProfileMgr.TurretProfile.IsOwnTurret(1, 2));
        // The bought turret also becomes tank 1's active turret.
        Assert.Equal(2, ProfileMgr.TurretProfile.GetActiveTurret(1));
    }

    [Fact]
    public void ConfirmingATimedPaintingExtendsTheTimeLeftAndPutsItOnTheTank()
    {
        // Painting 5 sells 3 days for 20 diamonds; tank 1 still has it for 1 day.
        TestHost.WriteAsset("encrypted/configfile", "coatPrice.json", "{\"5\":{\"r\":\"ZS\",\"f\":\"ZS:500\",\"t\":[3,7],\"p\":[20,40]}}");
        TestHost.WriteAsset("encrypted/configfile", "coatAttr.json", "{}");
        TestHost.WriteAsset("encrypted/configfile", "coatEtc.json", "{}");
        CfgDataCollection.GetCoatCfgData(false).LoadConfig();
        Reply("\"Diamond\":100,\"OwnedTank\":\"[1]\",\"Coat\":\"{\\\"1\\\":{\\\"5\\\":" + (Now + 86400) + "}}\"");
        TankGarage.Inst.LoadTank(1);
        // Holding the painting does not equip it, so no painting is active on tank 1 before the
        // confirm.
        Assert.Equal(0, ProfileMgr.CoatProfile.GetTankActiveCoat(1));

        // goodIndex 0 picks the first offer, 3 days for 20 diamonds.
        var page = (PopPage_PaintingConfirm)PageMgr.ShowPopPage("PopPage_PaintingConfirm", Param("coatId", 5, "goodIndex", 0));
        page.OnTapConfirm();
        StepUntilAnswered("PurchaseCoatCommon");

        // One day left plus 3 bought gives 4 days, 345600 s; up to 60 s may pass before the check.
        Assert.InRange(ProfileMgr.CoatProfile.GetCoatLeftTime(1, 5), 4 * 86400 - 60, 4 * 86400);
        Assert.Equal(5, ProfileMgr.CoatProfile.GetTankActiveCoat(1));
    }

    [Fact]
    public void APaintingPickedInTheRefitListGetsTheButtonsAndItsBuyOffersThatPainting()
    {
        // Painting 5 sells 3 days for 20 diamonds, 7 days for 40, or for good for 500.
        TestHost.WriteAsset("encrypted/configfile", "coatPrice.json", "{\"5\":{\"r\":\"ZS\",\"f\":\"ZS:500\",\"t\":[3,7],\"p\":[20,40]}}");
        TestHost.WriteAsset("encrypted/configfile", "coatAttr.json", "{}");
        TestHost.WriteAsset("encrypted/configfile", "coatEtc.json", "{\"5\":{\"ord\":1}}");
        CfgDataCollection.GetCoatCfgData(false).LoadConfig();
        Reply("\"Diamond\":100,\"OwnedTank\":\"[1]\"");
        TankGarage.Inst.LoadTank(1);
        var garage = PageMgr.GetPage("Main_GaragePage", PageMgr.UIParent, true);
        AbstractPage refit = garage.ShowTabPage("Garage_RefitPage");
        // Showing the refit tab also shows this painting sub page, which is taken from PageMgr
        // here.
        var page = (Refit_PaintingPage)PageMgr.GetPage("Refit_PaintingPage", null, false);
        Assert.True(page.Shown);
        EngineHost.Step();

        // Finds painting 5's index in CommonList, which is also its child index under
        // commonLayout.
        int index = 0;
        while (page.CommonList.GetItem(index).ID != 5)
        {
            index++;
        }
        Transform item = page.commonLayout.transform.GetChild(index);
        TestHost.Tap(item, "");
        Assert.True(page.BtnShow);
        Assert.Equal(5, page.CurSelectCoatId);
        Assert.Same(item, page.btns.parent);

        page.OnTapBuy();
        var buy = (PopPage_BuyPainting)PageMgr.GetPage("PopPage_BuyPainting", null, false);
        Assert.True(buy.Shown);
        // The offers come in order: the 3 and 7 day prices, then the lasting price of 500.
        Assert.Equal(new[] { 20, 40, 500 }, buy.GoodList.Items.Select(good => good.CostValue));
        // The tab is left as a player leaves it, which also ends the page's profile listening.
        refit.Hide();
        Assert.False(page.Shown);
    }

    [Fact]
    public void ATurretRowTappedInTheRefitListIsMarkedAndItsBuyOffersThatTurret()
    {
        GarageWithTankOneAndItsSecondTurretForSale();
        var garage = PageMgr.GetPage("Main_GaragePage", PageMgr.UIParent, true);
        var refit = (Garage_RefitPage)garage.ShowTabPage("Garage_RefitPage");
        // Tab 2 of the refit page shows the tank equip page, read back through
        // CurrentShownTabPage.
        refit.OnTapTab(new object[] { 2 });
        var page = (Refit_TankEquipPage)refit.CurrentShownTabPage;
        EngineHost.Step();

        int index = 0;
        // Both type and id are checked, because nodes of other types sit in the same list.
        while (page.StandardModel.EquipList.GetItem(index).Type != TurretTreeNodeType.Turret || page.StandardModel.EquipList.GetItem(index).Id != 2)
        {
            index++;
        }
        TankEquipItem item = page.StandardModel.EquipList.GetItem(index);
        var thrown = new List<string>();
        // The blank FreeCamera (scene content) throws each frame; only the page's own faults count.
        Application.LogCallback onLog = (message, stack, type) =>
        {
            if (type == LogType.Exception && message.Contains(nameof(Refit_TankEquipPage)))
            {
                thrown.Add(message);
            }
        };
        Application.logMessageReceived += onLog;
        // Three frames after the tap let the page mark the row and price it.
        TestHost.Tap(page.layoutGroup.transform.GetChild(index), "");
        EngineHost.Run(3);
        Application.logMessageReceived -= onLog;
        Assert.Empty(thrown);
        // The mark is held as the item's Sibling value, not as its list index.
        Assert.Equal(item.Sibling, page.StandardModel.MarkIndex);
        // The 300 is turret 2's gold price from the turret price table.
        Assert.Equal(300, page.StandardModel.CurrencyAmount);

        page.StandardModel.OnTap();
        var buy = (PopPage_BuyTurret)PageMgr.GetPage("PopPage_BuyTurret", null, false);
        Assert.True(buy.Shown);
        Assert.Equal(300, buy.CostValue);
        refit.Hide();
    }

    [Fact]
    public void UpgradingASubassemblyChargesItsNextLevelPriceAndRaisesItsLevel()
    {
        // The weapon's level 1 costs 100 parts and its level 2 200; the tank has none of it yet.
        Reply("\"Metal\":350,\"OwnedTank\":\"[1]\",\"TankSubassembly\":\"{}\"");
        foreach (var (level, price) in new[] { (1, 100), (2, 200) })
        {
            // A page left from the previous round is hidden first, so ShowPopPage opens it anew
            // with the next level's price.
            PageMgr.Hide("PopPage_UpgradeSubassembly");
            var page = (PopPage_UpgradeSubassembly)PageMgr.ShowPopPage("PopPage_UpgradeSubassembly",
                Param("tankId", 1, "type", TankSubassemblyType.Weapon));
            Assert.Equal(price, page.Price);
            Assert.True(page.MoneyEnough);
            int metal = ProfileMgr.PlayerWallet.Metal;
            // Clearing _answered makes the wait below end only on this round's UpgradeSubassembly,
            // not on the previous round's answer.
            _answered.Clear();

            TestHost.Tap(page, "Button");
            StepUntilAnswered("UpgradeSubassembly");

            // Metal goes 350 - 100 = 250 after level 1, then 250 - 200 = 50 after level 2.
            Assert.Equal(metal - price, ProfileMgr.PlayerWallet.Metal);
            Assert.Equal(level, ProfileMgr.TankSubassemblyProfile.GetSubassemblyLevel(1, TankSubassemblyType.Weapon));
        }
    }

    [Fact]
    public void ATechUpgradePastLevel1AsksItsLevelsPriceAndGoesThroughOnlyWhenAfforded()
    {
        // The weapon's second tech slot (module A2) is at level 1; its level 2 costs 400 gold.
        Reply("\"Gold\":399,\"OwnedTank\":\"[1]\",\"TankSubassembly\":\"{\\\"1\\\":{\\\"100\\\":2}}\",\"TankTechnology\":\"{\\\"1\\\":{\\\"102\\\":1}}\"");
        var page = (PopPage_UpgradeTech)PageMgr.ShowPopPage("PopPage_UpgradeTech", Param("tankId", 1, "slotId", 2));
        Assert.Equal(400, page.Price);
        // 399 gold is one short of the 400 price.
        Assert.False(page.MoneyEnough);
        page.OnTapUpgrade();
        // Without enough gold the tap sends nothing, and the level stays at 1.
        Assert.Equal(1, ProfileMgr.TankTechnologyProfile.GetTechnologyLevel(1, TankSubassemblyType.Weapon, 2));

        // The page is hidden and reopened after the gold reply, so it reads the new balance.
        page.Hide();
        Reply("\"Gold\":400");
        page = (PopPage_UpgradeTech)PageMgr.ShowPopPage("PopPage_UpgradeTech", Param("tankId", 1, "slotId", 2));
        Assert.True(page.MoneyEnough);
        page.OnTapUpgrade();
        StepUntilAnswered("UpgradeTechnology");
        Assert.Equal(2, ProfileMgr.TankTechnologyProfile.GetTechnologyLevel(1, TankSubassemblyType.Weapon, 2));
    }

    [Fact]
    public void TheSubassemblyTabListsTheTanksFivePartsAndItsWeaponOpensTheWeaponUpgrade()
    {
        // Tank 1 has its turret at level 1 and the other parts at level 0.
        Reply("\"Metal\":0,\"OwnedTank\":\"[1]\",\"TankSubassembly\":\"{\\\"1\\\":{\\\"200\\\":1}}\"");
        TankGarage.Inst.LoadTank(1);
        var garage = PageMgr.GetPage("Main_GaragePage", PageMgr.UIParent, true);
        var page = (Garage_SubassemblyPage)garage.ShowTabPage("Garage_SubassemblyPage");

        // Weapon comes first and turret second among the five parts.
        Assert.Equal(5, page.SubassemblyList.Count);
        GarageSubassemblyModel weapon = page.SubassemblyList.GetItem(0);
        GarageSubassemblyModel turret = page.SubassemblyList.GetItem(1);
        Assert.Equal(TankSubassemblyType.Weapon, weapon.SAType);
        Assert.Equal(0, weapon.SALevel);
        Assert.Equal(TankSubassemblyType.Turret, turret.SAType);
        Assert.Equal(1, turret.SALevel);

        // One frame builds the five rows under Content.
        EngineHost.Step();
        Transform rows = page.transform.Find("Scroll View/Viewport/Content");
        Assert.Equal(5, rows.childCount);
        // Tapping the weapon row's MainModule opens the weapon upgrade at level 1's price of 100.
        TestHost.Tap(rows.GetChild(0), "MainModule");
        var upgrade = (PopPage_UpgradeSubassembly)PageMgr.GetPage("PopPage_UpgradeSubassembly", null, false);
        Assert.True(upgrade.Shown);
        Assert.Equal(100, upgrade.Price);
    }

    [Fact]
    public void ABoughtPropAddsItsUsesAndTakesTheSlotOfTheEquippedPropOfItsType()
    {
        // Props 1 and 2 are both tank props; prop 2 gives 2 uses for 300 gold.
        CfgDataCollection.GetPropCfgData(false).LoadConfig();
        Reply("\"Gold\":500,\"Prop\":\"{\\\"1\\\":1}\"");
        // Prop 1 is equipped before the buy, so the slot for its type is taken.
        ProfileMgr.PropProfile.EquipProp(1);

        var page = (PopPage_BuyProp)PageMgr.ShowPopPage("PopPage_BuyProp", Param("propId", 2));
        Assert.Equal(300, page.CostValue);
        Assert.True(page.MoneyEnough);
        page.OnTapBuy();
        StepUntilAnswered("PurchaseProp");

        Assert.Equal(2, ProfileMgr.PropProfile.GetPropAmount(2));
        // Prop 2 takes over that slot, leaving it as the only equipped prop.
        Assert.Equal(new List<int> { 2 }, ProfileMgr.PropProfile.GetEquipedProp());
    }

    [Fact]
    public void APropEquippedFromItsRowIsShownEquippedAndCanBeUnwieldedAtOnce()
    {
        CfgDataCollection.GetPropCfgData(false).LoadConfig();
        Reply("\"Prop\":\"{\\\"1\\\":1}\"");
        var page = (Equip_PropPage)PageMgr.ShowBasePage("Equip_PropPage");
        // One frame builds the rows under Props; row 0 goes with PropList item 0.
        EngineHost.Step();
        Transform row = page.transform.Find("Props").GetChild(0);

        TestHost.Tap(row, "Button_Equip");
        Assert.True(page.PropList.GetItem(0).IsEquiped);
        // Unwield is tapped right after Equip, with no frame between them.
        TestHost.Tap(row, "Button_Unwield");

        Assert.Empty(ProfileMgr.PropProfile.GetEquipedProp());
        Assert.False(page.PropList.GetItem(0).IsEquiped);
    }

    // From the start, a trainee back from the battle tutorial with its first chest (TraineePlayer.json):
    // the garage guide goes on Level2's canvas over the main page, and a tap on each button it
    // highlights, the chest's row and then the unlock, passes its step.
    [Fact]
    public void FromTheStartTheGarageGuidesTapsOnTheChestAndItsUnlockPassTheirSteps()
    {
        // Builds the real scenes for this test only; the finally resets the builder for later
        // tests.
        EngineHost.SceneBuilder = Player.Program.BuildScene;
        try
        {
            LevelManager.LoadToLevel1();
            // Waits until the main page exists and is shown.
            TestHost.StepUntil(() => PageMgr.GetPage("MainPage", null, false) is AbstractPage main && main.Shown);
            GameObject tutorial = GameObject.Find("Canvas/UIParentTutorial");
            Assert.Equal("Level2", tutorial.scene.name);
            // The guide's arrow under the first child of the tutorial parent is checked before
            // each tap.
            GameObject arrow = tutorial.transform.GetChild(0).Find("ArrowParent").gameObject;

            // Each tap waits for both the step and the arrow, so the highlight is in place.
            TestHost.StepUntil(() => GuideStep() == GarageGuideStep.g03_TapChest && arrow.activeSelf);
            TestHost.Tap(Highlighted("MainPage/SubPage/Main_BattlePage/Anchor_Right/BattleChest_0/Contain/Image_Highlight"), "");
            TestHost.StepUntil(() => GuideStep() == GarageGuideStep.g04_UnlockChest && arrow.activeSelf);
            TestHost.Tap(Highlighted("PopPage_UnlockChest/Lock/Button_Ready"), "");
            TestHost.StepUntil(() => GuideStep() == GarageGuideStep.g05_IntroChestTiming);
        }
        finally
        {
            EngineHost.SceneBuilder = null;
        }
    }

    // From the start, a new player (the backend's record for an account it has none of) back from the
    // battle tutorial and named: the garage guide goes to g20, and a tap on the battle tab's button
    // it highlights starts the battle, whose versus page ends the guide with FinishGarageTutorial.
    [Fact]
    public void FromTheStartANewPlayersTapOnTheBattleButtonTheGarageGuideHighlightsStartsTheBattleAndEndsTheGuide()
    {
        var backend = new BackendServer();
        // A fresh backend has no record for this user, so the start gets a new player.
        TestHost.UseBackend(backend.Start());
        // A fresh install past Level0 (its Lua loaded): every profile store is made anew; the
        // tutorial's end and the rename set their flags.
        MonoSingleton<XLuaEnvManager>.Inst.LoadMainSctipt();
        // The saved values go back in the finally, field by field in the same order.
        FieldInfo[] stores = typeof(ProfileMgr).GetFields(BindingFlags.NonPublic | BindingFlags.Static);
        object[] kept = stores.Select(store => store.GetValue(null)).ToArray();
        Array.ForEach(stores, store => store.SetValue(null, null));
        ProfileMgr.BattleRecordProfile.IsFinishBattleTutorial = true;
        ((BattleRecordProfile)ProfileMgr.BattleRecordProfile).TTR_Rename = true;
        EngineHost.SceneBuilder = Player.Program.BuildScene;
        try
        {
            LevelManager.LoadToLevel1();
            TestHost.StepUntil(() => PageMgr.GetPage("MainPage", null, false) is AbstractPage main && main.Shown);
            GameObject arrow = GameObject.Find("Canvas/UIParentTutorial").transform.GetChild(0).Find("ArrowParent").gameObject;
            TestHost.StepUntil(() => GuideStep() == GarageGuideStep.g20_StartBattle && arrow.activeSelf);

            TestHost.Tap(Highlighted("MainPage/SubPage/Main_BattlePage/Button_Battle"), "");
            // The tap opens the versus page at once.
            Assert.True(PageMgr.IsPageActice("PopPage_VersusPage"));
            StepUntilAnswered("FinishGarageTutorial");
            // The GarageGuide object is gone once FinishGarageTutorial has been answered.
            Assert.Null(UnityEngine.Object.FindObjectOfType<GarageGuide>());
            // The battle loads; Photon's message queue, paused for the load, runs again.
            TestHost.StepUntil(() => SceneManager.GetSceneByName("Level4").isLoaded);
        }
        finally
        {
            EngineHost.SceneBuilder = null;
            // The connection is closed and the battle setting reset to an unknown mode, so later
            // tests do not start inside a prepared battle.
            TestHost.DisconnectPhoton();
            BattleSetting.PrepareBattle(GameMode.Unknown, ActMode.None, false);
            for (int i = 0; i < stores.Length; i++)
            {
                stores[i].SetValue(null, kept[i]);
            }
            backend.Stop();
        }
    }

    /// <summary>The button at or above the node under Canvas/UIParent that the garage guide highlights.</summary>
    private static UnityEngine.UI.Button Highlighted(string path)
    {
        // GetComponentInParent checks the node itself first, then its parents.
        return GameObject.Find("Canvas/UIParent/" + path).GetComponentInParent<UnityEngine.UI.Button>();
    }

    private static GarageGuideStep GuideStep()
    {
        // Reads the private curStep of the scene's GarageGuide by reflection; GetValue throws when
        // no GarageGuide is found.
        return (GarageGuideStep)typeof(GarageGuide).GetField("curStep", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .GetValue(UnityEngine.Object.FindObjectOfType<GarageGuide>());
    }

    /// <summary>
    /// Tank 1 in the garage with 500 gold and no turret bought; it has turrets 1 and 2, and
    /// turret 2 costs 300 gold and takes barrels 1 and 2.
    /// </summary>
    private static void GarageWithTankOneAndItsSecondTurretForSale()
    {
        TestHost.WriteAsset("encrypted/configfile", "turretTree.json", "{\"1\":{\"t\":[1,2],\"b\":{\"1\":[1],\"2\":[1,2]}}}");
        TestHost.WriteAsset("encrypted/configfile", "turretPrice.json", "{\"102\":\"JB:300\"}");
        CfgDataCollection.GetTurretCfgData(false).LoadConfig();
        Reply("\"Gold\":500,\"OwnedTank\":\"[1]\",\"Turret\":\"{}\"");
        TankGarage.Inst.LoadTank(1);
    }

    private static void Reply(string data)
    {
        // Builds an UpdateProfile response for id 1001 at time Now around the given fields and
        // hands it straight to the Server singleton, with no request sent.
        MonoSingleton<Server>.Inst.HandResponse("{\"time\":" + Now + ",\"method\":\"UpdateProfile\",\"data\":{\"id\":1001," + data + "}}");
    }

    private static PageParam Param(params object[] pairs)
    {
        var param = new PageParam();
        // Arguments are read as name and value pairs; an odd count runs pairs[i + 1] past the end
        // and throws.
        for (int i = 0; i < pairs.Length; i += 2)
        {
            param[(string)pairs[i]] = pairs[i + 1];
        }
        return param;
    }

    private void OnError()
    {
        _errors++;
    }

    /// <summary>
    /// Steps frames with 2 ms sleeps until a flush of the named method has completed, failing after
    /// 10 s, then requires that no OccurError was seen since the instance was made. _answered keeps
    /// earlier methods, so a method already answered returns at once unless the list was cleared.
    /// </summary>
    private void StepUntilAnswered(string method)
    {
        var clock = Stopwatch.StartNew();
        while (!_answered.Contains(method))
        {
            Assert.True(clock.Elapsed < TimeSpan.FromSeconds(10), method + " not answered within 10 s");
            EngineHost.Step();
            System.Threading.Thread.Sleep(2);
        }
        Assert.Equal(0, _errors);
    }
}
