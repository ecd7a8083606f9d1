/*
 * Tests every shipped page view in a hosted engine backed by a local `BackendServer`: each one
 * must load, its button paths must resolve, taps must reach actions, and a pop-up shown again
 * while it closes must stay open. The field initializers start the engine and create the backend.
 * The constructor hands whatever `Start` returns to `CopyShipped`, loads bundles, sets a user id
 * and feeds `Server` an `UpdateProfile` response before the pages are wired from the shipped
 * views. `Dispose` clears the page loader, stops the backend and stops the engine last. All tests
 * share `PageMgr.UIParent` and the engine collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using UIBinding;
using UnityEngine;
using Xunit;

/// <summary>
/// The shipped views: every page name the code shows opens through PageMgr on the ui/prefabs bundle.
/// </summary>
[Collection("Engine")]
public class ViewTests : IDisposable
{
    /// <summary>
    /// These are bundle names, not class names: "Poppage_LevelUp" opens `PopPage_LevelUp` and
    /// "Social_CreateTeamPage" opens `Social_CreatTeamPage`, as the first test asserts.
    /// </summary>
    private static readonly string[] PageNames =
    {
        "Activity_BigFight", "Activity_DailyCharge", "Activity_DailyConsume", "Activity_DailyFight", "Activity_DailyPeriod",
        "Activity_DailyShare", "Activity_FestivalExchange", "Activity_FestivalShare", "Activity_GiftCode", "Activity_Login",
        "Activity_Overview", "Activity_Register", "Activity_Sign", "Activity_SumCharge", "Activity_SumConsume",
        "Activity_SumFight", "BattleLoadingPage", "BattlePage", "BlockPage", "Daily_ActivityPage", "Daily_Noticepage",
        "DialogPage", "DialogPage_InGame", "Equip_PropPage", "Equip_WeaponPage", "GameOverPage", "GameOverSharePage",
        "Garage_EquipPage", "Garage_RefitPage", "Garage_SubassemblyPage", "Garage_TankPage", "MainPage", "Main_BattlePage",
        "Main_EventsPage", "Main_GaragePage", "Main_SocialPage", "Main_StorePage", "PausePage", "Personal_MedalPage",
        "Personal_ReputationPage", "Personal_TankInfo", "Personal_TankPage", "PopPage", "PopPage_Achievement",
        "PopPage_AvatarInfo", "PopPage_Bubble", "PopPage_BuyArmor", "PopPage_BuyAvatar", "PopPage_BuyBarrel",
        "PopPage_BuyPainting", "PopPage_BuyProp", "PopPage_BuyTank", "PopPage_BuyTurret", "PopPage_BuyWeapon",
        "PopPage_ChangeMission", "PopPage_ChangeName", "PopPage_Chest_Balance", "PopPage_Chest_Include",
        "PopPage_Chest_Open", "PopPage_ChooseAvatar", "PopPage_ConfirmAlias", "PopPage_CreditPage", "PopPage_Daily",
        "PopPage_DonationRequest", "PopPage_EventsInfo", "PopPage_ExitTeam", "PopPage_FCReward", "PopPage_FirstCharge",
        "PopPage_FreeDiamond", "PopPage_FriendlyBattle", "PopPage_GiftCodeReward", "PopPage_IAPInfo", "PopPage_Info",
        "PopPage_JoinAct", "PopPage_LackRes", "PopPage_LeagueAwardInfo", "PopPage_LegendInfo", "PopPage_LongInfo",
        "PopPage_MissionAchi", "PopPage_MissionLog", "PopPage_PaintingConfirm", "PopPage_PersonalData",
        "PopPage_PurchaseDailySelection", "PopPage_PurchaseGoldPackage", "PopPage_PurchaseLuckyGift",
        "PopPage_PurchaseTeamSupplyBox", "PopPage_PurchaseVIP", "PopPage_Ranking", "PopPage_Reputation", "PopPage_Request",
        "PopPage_ScorePage", "PopPage_SeasonReward", "PopPage_SetCoat", "PopPage_SettingsPage", "PopPage_SevenDaySignIn",
        "PopPage_SharePage", "PopPage_SharePage_InGame", "PopPage_Stamina", "PopPage_TankPackageInfo", "PopPage_TankUpgrade",
        "PopPage_TeamChest", "PopPage_TeamGift", "PopPage_UnableExchange", "PopPage_Unlock", "PopPage_UnlockAchievement",
        "PopPage_UnlockChest", "PopPage_UpgradeSubassembly", "PopPage_UpgradeTech", "PopPage_VersusPage", "PopPage_VipDes",
        "Poppage_LevelUp", "Ranking_LastTopPlayer", "Ranking_MyLeaguePage", "Ranking_TopPlayerPage", "Ranking_TopTeamPage",
        "Refit_PaintingPage", "Refit_TankEquipPage", "ReplaceAccountConfirmPage", "Settings_ChooseDevicePage",
        "Settings_LanguagePage", "Settings_MorePage", "Settings_NewDevicePage", "Settings_NewsPage",
        "Settings_NoAuthedOrBindingPage", "Settings_PlatformPage", "Settings_SameSystemPage", "Settings_SecurityCodePage",
        "Settings_SettingPage", "Settings_WrongAccountPage", "SharePage", "Social_ChatPage", "Social_CreateTeamPage",
        "Social_MailPage", "Social_SearchPage", "Social_TeamAvatarPage", "Social_TeamInfoPage", "Store_AllIAP",
        "Store_DiscountPage", "Store_GiftBagPage", "Store_IAPChest", "Store_SeniorPage", "TeamExtendDialogPage",
    };

    private readonly string _root = TestHost.StartEngine(Path.Combine(TestHost.RepoRoot(), "Assets"));
    private readonly BackendServer _backend = new BackendServer();
    public ViewTests()
    {
        TestHost.CopyShipped("Android", Application.persistentDataPath, _backend.Start());
        TestHost.LoadBundles();
        Identifys.UserId = "1001";
        // `OwnedTank` and `BattleRecord` are JSON held inside string values, hence the escaped
        // quotes, and the whole message goes through the same `HandResponse` path a server reply
        // would.
        MonoSingleton<Server>.Inst.HandResponse("{\"time\":1700000000,\"method\":\"UpdateProfile\",\"data\":{"
            + "\"id\":1001,\"UserAlias\":\"Tanker\",\"Review\":1,\"Gold\":500,\"Exp\":100000,\"OwnedTank\":\"[1]\","
            + "\"BattleRecord\":\"{\\\"TTR_BT\\\":1}\"}}");
        TestHost.ShowPagesFromShippedViews();
    }

    public void Dispose()
    {
        PageMgr.PageLoader = null;
        _backend.Stop();
        TestHost.StopEngine(_root);
    }

    [Fact]
    public void EveryPageTheCodeShowsLoadsWithItsClassAndModel()
    {
        var failures = new List<string>();
        foreach (string name in PageNames)
        {
            AbstractPage page = PageMgr.GetPage(name, PageMgr.UIParent);
            // Only pages that declare a `StandardModel` field get the model check; for the others
            // `model` stays null and only the page and its name are checked.
            System.Reflection.FieldInfo model = page == null ? null : page.GetType().GetField("StandardModel");
            // A name counts as a failure if no page loads, if the loaded object's name differs
            // from the requested one, or if a declared `StandardModel` was left null.
            if (page == null || page.name != name || (model != null && model.GetValue(page) == null))
            {
                // Failures are collected and asserted once, so a single run reports every bad page
                // instead of stopping at the first.
                failures.Add(name);
            }
        }
        Assert.Empty(failures);
        Assert.IsType<PopPage_LevelUp>(PageMgr.GetPage("Poppage_LevelUp"));
        Assert.IsType<Social_CreatTeamPage>(PageMgr.GetPage("Social_CreateTeamPage"));
        Assert.IsType<Social_Mail>(PageMgr.GetPage("Social_MailPage"));
        // `IsAssignableFrom` accepts `BattleControllerPage` or any subclass for "BattlePage".
        Assert.IsAssignableFrom<BattleControllerPage>(PageMgr.GetPage("BattlePage"));
    }

    // Each button of a page view, outside its rows, names an action of its page: a parameterless
    // one, or with Params one taking object[]; the mission log's panels once its OnCreate has made them.
    [Fact]
    public void EveryButtonOfAPageViewNamesAnActionOfItsPage()
    {
        var failures = new List<string>();
        foreach (string name in PageNames)
        {
            AbstractPage page = PageMgr.GetPage(name, PageMgr.UIParent);
            // The mission log builds its panels in `OnCreate`, so it is run here first; otherwise
            // their buttons would not exist to be checked.
            if (page is PopPage_MissionLog)
            {
                page.OnCreate();
            }
            // Passing true includes buttons on inactive objects, such as tabs that are not shown.
            foreach (UGUIButtonBinding button in page.GetComponentsInChildren<UGUIButtonBinding>(true))
            {
                ModelView view = button.GetComponentInParent<ModelView>();
                // Buttons under an `ItemModelView` belong to a row and bind to the row's item, so
                // they are skipped here.
                if (view is ItemModelView)
                {
                    continue;
                }
                // A non-empty `Params` means the action must take `object[]`, so
                // `FindParamsAction` is used; otherwise only a parameterless action counts.
                bool found = button.Params != null && button.Params.Length > 0
                    ? view.FindParamsAction(button.Path) != null
                    : view.FindAction(button.Path) != null;
                if (!found && button.Path.Contains("/"))
                {
                    // A sub-model the page makes when it opens (its bubble, its gift card): the
                    // member's declared type has the action.
                    string[] nodes = button.Path.Split('/');
                    // `Context` is a non-public field of `ModelView`, read by reflection; its
                    // runtime type is where the path walk starts.
                    Type type = typeof(ModelView).GetField("Context", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(view).GetType();
                    // Every node but the last is taken as a property, using its declared type so a
                    // sub-model that is still null resolves. For "A/B/Act" the walk goes through
                    // A, then B, then looks for a parameterless method Act.
                    for (int i = 0; i < nodes.Length - 1 && type != null; i++)
                    {
                        type = type.GetProperty(nodes[i]) == null ? null : type.GetProperty(nodes[i]).PropertyType;
                    }
                    // `Type.EmptyTypes` matches only parameterless methods, so on this fallback an
                    // `object[]` action is never found.
                    found = type != null && type.GetMethod(nodes[nodes.Length - 1], Type.EmptyTypes) != null;
                }
                if (!found)
                {
                    failures.Add(name + ": " + button.Path);
                }
            }
        }
        Assert.Empty(failures);
    }

    // A tap on a view's button calls the page's action that its path names, with the binding's
    // typed values for an action taking object[]; a path that names nothing is logged and calls
    // nothing.
    [Fact]
    public void ATappedButtonCallsTheActionItsPathNames()
    {
        var settings = (PopPage_SettingsPage)PageMgr.ShowPopPage("PopPage_SettingsPage", null);
        // Taps start only after the entry animation ends, since `IsFinishedBringIn` is what the
        // wait polls.
        TestHost.StepUntil(() => settings.IsFinishedBringIn);

        TestHost.Tap(settings, "Tabs/Tab_More");
        Assert.Equal("Settings_MorePage", settings.CurrentShownTabPage.name);

        var errors = new List<string>();
        // The handler records every logged message during the bad tap, and the `finally` detaches
        // it even if the tap throws.
        Application.LogCallback onLog = (condition, stackTrace, type) => errors.Add(condition);
        Application.logMessageReceived += onLog;
        try
        {
            // The binding is pointed at a name the page has no action for, and the same button is
            // then tapped.
            settings.transform.Find("Tabs/Tab_News").GetComponent<UGUIButtonBinding>().Path = "ClickNothing";
            TestHost.Tap(settings, "Tabs/Tab_News");
        }
        finally
        {
            Application.logMessageReceived -= onLog;
        }
        Assert.Contains("Failed to find Action ClickNothing", errors);
        // The tab still being "Settings_MorePage" shows that the failed lookup called nothing.
        Assert.Equal("Settings_MorePage", settings.CurrentShownTabPage.name);

        TestHost.Tap(settings, "Button_Close");
        // The wait runs until `Shown` turns false, so the pop-up is fully closed before the next
        // test.
        TestHost.StepUntil(() => !settings.Shown);
    }

    // A pop-up with an entry animation, closed and opened again before its exit animation ends,
    // plays its entry again and stays open.
    [Fact]
    public void APopUpShownAgainWhileItClosesStaysOpen()
    {
        AbstractPage settings = PageMgr.GetPage("PopPage_SettingsPage", PageMgr.UIParent, true);
        // The tweener is added before the first show, so both the entry and the exit are animated.
        settings.gameObject.AddComponent<PageScaleTweener>();
        PageMgr.ShowPopPage("PopPage_SettingsPage", null);
        TestHost.StepUntil(() => settings.IsFinishedBringIn);

        TestHost.Tap(settings, "Button_Close");
        // No engine step runs between the close and the new show, so the exit animation is still
        // under way when the page is shown again.
        PageMgr.ShowPopPage("PopPage_SettingsPage", null);
        // One simulated second lets the restarted entry animation finish before the asserts.
        TestHost.StepSeconds(1f);

        Assert.True(settings.Shown);
        Assert.True(settings.gameObject.activeSelf);
        Assert.True(settings.IsFinishedBringIn);
    }
}
