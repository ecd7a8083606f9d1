/*
 * Tests that drive the game's hub inside an in-process engine, against a stub backend. Field
 * initializers boot the engine from Assets and seed the backend with a sample player who
 * registered yesterday. The constructor then copies the shipped Android data, writes a live
 * bulletin, loads bundles and configs, and signs in as user 7007. Each test feeds server messages
 * through Server.HandResponse, steps frames, taps UI and checks pages, profiles and queued
 * requests. Dispose clears the static hooks and state the tests change, stopping the backend and
 * then the engine.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The tests share static engine state, and xUnit runs tests in one collection one at a time, so
/// they never overlap.
/// </summary>
[Collection("Engine")]
public class HubJobTests : IDisposable
{
    /// <summary>
    /// Field initializers run in order before the constructor body, so the engine is up before the
    /// backend is built. _root is handed back to StopEngine in Dispose.
    /// </summary>
    private readonly string _root = TestHost.StartEngine(Path.Combine(TestHost.RepoRoot(), "Assets"));
    /// <summary>
    /// The backend serves the sample player with RegisterReward rewritten by InsideTheRegisterDays,
    /// so every test starts with a registration from yesterday.
    /// </summary>
    private readonly BackendServer _backend = new BackendServer(InsideTheRegisterDays(File.ReadAllText(Path.Combine(TestHost.RepoRoot(), "stubs", "GameServer", "SamplePlayer.json"))));
    /// <summary>
    /// This is read before the constructor sets "7007", so Dispose can put back whatever id was
    /// there before.
    /// </summary>
    private readonly string _previousUserId = Identifys.UserId;

    public HubJobTests()
    {
        // The value that _backend.Start() returns goes to CopyShipped together with
        // persistentDataPath.
        TestHost.CopyShipped("Android", Application.persistentDataPath, _backend.Start());
        // The start time is one hour before now in UTC, in the same "yyyy-MM-dd HH:mm:ss" form the
        // config uses, so bulletin 1 is already running when a test reads it.
        string start = DateTime.UtcNow.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss");
        TestHost.WriteAsset("encrypted/configfile", "bulletin.json",
            "[{\"id\":1,\"tag\":\"Update\",\"s\":\"" + start + "\",\"h\":48,\"hideAfterCheck\":1}]");
        // The bulletin asset is written before the bundles load and the configs are read.
        TestHost.LoadBundles();
        CfgDataCollection.GetExpCfgData(false).LoadConfig();
        CfgDataCollection.GetMiscCfgData(false).LoadConfig();
        CfgDataCollection.GetRegisterRewardCfgData(false).LoadConfig();
        CfgDataCollection.GetBulletinCfgData(false).LoadConfig();
        // This matches the "id":7007 that the tests send in UpdateProfile.
        Identifys.UserId = "7007";
    }

    public void Dispose()
    {
        // The music test turns music off and stores that for the user, so it is switched back on
        // here.
        ProfileMgr.LocalSettings.MusicOn = true;
        ProfileMgr.BulletinProfile.LoadProfile("[]");
        // The store test puts a "Store" entry here and expects no "Events" entry, so both are
        // removed for the next test.
        CommandProcessor.ParamCollections.Remove("Store");
        CommandProcessor.ParamCollections.Remove("Events");
        PageMgr.PageLoader = null;
        UGUIItemCollectionBinding.PrefabLoader = null;
        EngineHost.SceneBuilder = null;
        GameFuncMgr.Reset();
        Identifys.UserId = _previousUserId;
        // The backend is stopped before the engine, which goes last because the steps above still
        // use its objects.
        _backend.Stop();
        TestHost.StopEngine(_root);
    }

    // Jobs 2, 4 and 17: a returning player, registered yesterday, logs in, the garage opens the main
    // page on its battle tab, the tabs show their red dots and the entry pop-ups follow, each once
    // the one before is closed: the sign-in page with the register rewards, then the daily page.
    [Fact]
    public void AReturningPlayerLogsInToTheMainPageOnItsBattleTab()
    {
        // Real prefabs and the real scene builder are hooked in, so the full login flow can run.
        PageMgr.PageLoader = Loader.UIPrefabLoader;
        EngineHost.SceneBuilder = Player.Program.BuildScene;
        AudioHelper.LoadAudioConfigData();

        // The login runs over many frames; StepUntil pumps frames until MainPage exists and is
        // shown.
        LevelManager.LoadToLevel1();
        TestHost.StepUntil(() => PageMgr.GetPage("MainPage", null, false) is AbstractPage main && main.Shown);

        // The active scene is now the garage, CK.
        Assert.Equal("CK", SceneManager.GetActiveScene().name);
        Assert.True(GameFuncMgr.IsSocialOpened());
        Assert.Equal("Main_BattlePage", PageMgr.GetPage("MainPage").CurrentShownTabPage.name);
        // The pop-ups are awaited in this order. Each must be fully brought in before its close
        // button is tapped, and gone before the next one is awaited.
        foreach (string popPage in new[] { "PopPage_SevenDaySignIn", "PopPage_Daily" })
        {
            TestHost.StepUntil(() => PageMgr.GetPage(popPage, null, false) is AbstractPage page && page.Shown && page.IsFinishedBringIn);
            if (PageMgr.GetPage(popPage) is PopPage_SevenDaySignIn signIn)
            {
                // This holds because the backend's player registered yesterday, which puts them
                // inside the register days with five reward tiles.
                Assert.True(signIn.StandardModel.IsRegister);
                Assert.Equal(5, signIn.StandardModel.SignInItemList.Count);
            }
            TestHost.Tap(PageMgr.GetPage(popPage), "Button_Close");
            TestHost.StepUntil(() => !PageMgr.GetPage(popPage, null, false).Shown);
        }
        // The hub's start computes the red dots: the day's new selection marks the store tab.
        Assert.True(GameObject.Find("Canvas/UIParent/MainPage/Grid_Toggles/Store/StoreMark").activeSelf);

        // Level1 unloads once the garage is in; its page cache and music go on, so each tab
        // page, preloaded or not, is made once.
        TestHost.StepUntil(() => !SceneManager.GetSceneByName("Level1").isLoaded);
        Assert.True(MonoSingleton<BGMController>.Inst.GetComponent<AudioSource>().clip != null);
        // Store and Battle are each visited twice, so the single-instance checks below show that a
        // revisit reuses the cached page rather than making a new one.
        foreach (string tab in new[] { "Store", "Events", "Social", "Battle", "Store", "Battle" })
        {
            TestHost.Tap(PageMgr.GetPage("MainPage"), "Grid_Toggles/" + tab);
            EngineHost.Step();
        }
        foreach (string page in new[] { "Main_StorePage", "Main_EventsPage", "Main_SocialPage", "Main_BattlePage" })
        {
            // FindObjectsOfType(true) also finds inactive objects, so hidden tab pages are counted
            // too.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<AbstractPage>(true), p => p.name == page);
        }
    }

    // The battle tab hides its ranking, mission, daily and medal buttons in the training
    // camp and shows them again when it is brought in after the camp's last stage.
    [Fact]
    public void TheBattleTabShowsItsButtonsAgainOnceTheTrainingCampIsOver()
    {
        TestHost.ShowPagesFromShippedViews();
        AudioHelper.LoadAudioConfigData();
        // With TTR_S at 3, the player still counts as in the training camp, so the battle tab
        // hides its buttons.
        MonoSingleton<Server>.Inst.HandResponse("{\"method\":\"UpdateProfile\",\"data\":{\"id\":7007,\"UserAvatar\":\"101\",\"BattleRecord\":\"{\\\"TTR_BT\\\":1,\\\"TTR_S\\\":3}\"}}");
        var battle = PageMgr.ShowBaseTabPage("MainPage", "Main_BattlePage");
        EngineHost.Step();
        Assert.False(battle.transform.Find("Buttons/Button_Mission").gameObject.activeSelf);

        // TTR_S at 4 is past the camp's last stage. The buttons only come back when the tab is
        // brought in again, so the test leaves to Events and returns to Battle.
        MonoSingleton<Server>.Inst.HandResponse("{\"method\":\"UpdateProfile\",\"data\":{\"BattleRecord\":\"{\\\"TTR_BT\\\":1,\\\"TTR_S\\\":4}\"}}");
        TestHost.Tap(PageMgr.GetPage("MainPage"), "Grid_Toggles/Events");
        EngineHost.Step();
        TestHost.Tap(PageMgr.GetPage("MainPage"), "Grid_Toggles/Battle");
        EngineHost.Step();

        Assert.True(battle.transform.Find("Buttons/Button_Mission").gameObject.activeSelf);
        Assert.True(battle.transform.Find("Buttons/Button_Ranking").gameObject.activeSelf);
    }

    // The server's answer to ReplaceAccount moves this device to the other account.
    [Fact]
    public void ReplacingTheAccountSwitchesTheUserAndReloadsLevel1()
    {
        // Level is set to a non-zero value so that the reset to 0 can be seen.
        GameFuncMgr.level = 5;

        MonoSingleton<Server>.Inst.HandResponse("{\"method\":\"ReplaceAccountSuccess\",\"data\":{\"UserId\":\"8008\"}}");

        // The user id and level change as soon as the message is handled, while the scene reload
        // takes several frames.
        Assert.Equal("8008", Identifys.UserId);
        Assert.Equal(0, GameFuncMgr.level);
        TestHost.StepUntil(() => SceneManager.GetActiveScene().name == "Level1");
    }

    // The store tab opens at the configured level, and the level-up lights its red dot.
    [Fact]
    public void ReachingTheStoreLevelOpensTheStoreAndMarksItsTab()
    {
        PageMgr.PageLoader = Loader.UIPrefabLoader;
        // Reset clears the opened flags, so they are worked out again from this profile. Exp 0
        // keeps the store closed.
        GameFuncMgr.Reset();
        MonoSingleton<Server>.Inst.HandResponse("{\"method\":\"UpdateProfile\",\"data\":{\"id\":7007,\"Review\":0,\"Exp\":0,\"BattleRecord\":\"{\\\"TTR_S\\\":4}\"}}");
        Assert.False(GameFuncMgr.IsStoreOpened());
        TestHost.ShowPagesFromShippedViews();
        Transform storeTab = PageMgr.GetPage("MainPage", PageMgr.UIParent).transform.Find("Grid_Toggles/Store");
        EngineHost.Step();
        // No child under the Store tab means no red dot has been made yet.
        Assert.Equal(0, storeTab.childCount);

        // Exp 100 reaches the store's level but not the events level, so only Store opens and only
        // Store gets an entry in ParamCollections.
        MonoSingleton<Server>.Inst.HandResponse("{\"method\":\"UpdateProfile\",\"data\":{\"Exp\":100}}");

        Assert.True(GameFuncMgr.IsStoreOpened());
        Assert.False(GameFuncMgr.IsEventsOpened());
        Assert.Equal(true, CommandProcessor.ParamCollections["Store"]["Load"]);
        Assert.True(storeTab.Find("StoreMark").gameObject.activeSelf);
        Assert.False(CommandProcessor.ParamCollections.ContainsKey("Events"));
        // The lower-case "Poppage_LevelUp" is the page name the level-up shows under.
        Assert.IsType<PopPage_LevelUp>(PageMgr.GetPage("Poppage_LevelUp", null, false));
    }

    // Today's tile of the sign-in pop-up claims the new-player reward, which closes the day.
    [Fact]
    public void ClaimingTheRegisterRewardMovesToTheNextDayAfterMidnight()
    {
        // reg and rcv are both yesterday with day 1, so day 1 is claimed and today's reward is
        // still open.
        long yesterday = (long)TimeManager.GetUnixTimeStamp(DateTime.UtcNow.AddDays(-1));
        MonoSingleton<Server>.Inst.HandResponse("{\"method\":\"UpdateProfile\",\"data\":{\"Zoom\":0,"
            + "\"RegisterReward\":\"{\\\"reg\\\":" + yesterday + ",\\\"rcv\\\":" + yesterday + ",\\\"day\\\":1}\"}}");
        Assert.False(ProfileMgr.RegisterRewardProfile.HasReceivedToday());
        TestHost.ShowPagesFromShippedViews();
        UGUIItemCollectionBinding.PrefabLoader = Loader.UIPrefabLoader;
        AbstractPage signIn = PageMgr.ShowPopPage("PopPage_SevenDaySignIn");
        EngineHost.Step();

        // The second tile, child index 1, queues ReceiveRegisterReward with day 2.
        TestHost.Tap(signIn.transform.Find("SignInItemList").GetChild(1), "");
        Assert.Equal(new object[] { 2 }, TestHost.QueuedArgs("ReceiveRegisterReward"));
        // The test waits until the request has finished, so the backend's answer has reached the
        // profile.
        TestHost.StepUntil(() => !MonoSingleton<Request>.Inst.Running);

        double wait;
        // Once day 2 is claimed, the next reward is day 3, and the positive wait shows it stays
        // locked until after midnight.
        Assert.Equal(3, ProfileMgr.RegisterRewardProfile.GetNextRewardDayIdx(out wait));
        Assert.True(wait > 0);
        Assert.True(ProfileMgr.RegisterRewardProfile.HasReceivedToday());
    }

    // A read bulletin with a hide time stays listed until that time has passed.
    [Fact]
    public void ACheckedBulletinIsHiddenOnceItsHideTimeHasPassed()
    {
        // Server time is set to now, which is one hour after the bulletin's start, so the bulletin
        // is running.
        MonoSingleton<TimeManager>.Inst.ServerTimestamp = TimeManager.GetUnixTimeStamp(DateTime.UtcNow);
        // An empty profile means no bulletin has been checked yet.
        ProfileMgr.BulletinProfile.LoadProfile("[]");
        Assert.Single(ProfileMgr.BulletinProfile.GetAllNeedDisplayBulletin());

        ProfileMgr.BulletinProfile.CheckBulletin(1);
        TestHost.StepUntil(() => !MonoSingleton<Request>.Inst.Running);

        Assert.True(ProfileMgr.BulletinProfile.IsBulletinChecked(1));
        // Checking the bulletin does not remove it from the list straight away.
        Assert.Single(ProfileMgr.BulletinProfile.GetAllNeedDisplayBulletin());
        // Two hours later, the checked bulletin is no longer listed.
        MonoSingleton<TimeManager>.Inst.ServerTimestamp += 2 * 3600;
        Assert.Empty(ProfileMgr.BulletinProfile.GetAllNeedDisplayBulletin());
    }

    // The music toggle is kept for this user and mutes the background music.
    [Fact]
    public void TappingMusicOffIsStoredForTheUserAndMutesTheBgm()
    {
        // The controller is built by hand, and an AudioSource is added only if it does not already
        // have one. The Step lets it start before the tap.
        var bgm = new GameObject("BGM").AddComponent<BGMController>();
        var source = bgm.GetComponent<AudioSource>() ?? bgm.gameObject.AddComponent<AudioSource>();
        EngineHost.Step();
        var settings = new Settings_SettingPageModel(null);

        settings.OnTapMusic();

        Assert.False(settings.MusicOn);
        Assert.True(source.mute);
        // A fresh LocalSettings reads the stored value for user 7007. Switching to 8008 reads that
        // user's own value, which shows the setting is kept per user.
        Assert.False(new LocalSettings().MusicOn);
        Identifys.UserId = "8008";
        Assert.True(new LocalSettings().MusicOn);
    }

    // The name typed into the rename pop-up is the one its confirm sends.
    [Fact]
    public void ANameTypedInTheRenamePopUpIsTheOneSentOnceConfirmed()
    {
        // The UserAlias "Tanker" should appear in the rename field.
        MonoSingleton<Server>.Inst.HandResponse("{\"method\":\"UpdateProfile\",\"data\":{\"id\":7007,\"UserAlias\":\"Tanker\",\"BattleRecord\":\"{\\\"TTR_RN\\\":1}\"}}");
        TestHost.ShowPagesFromShippedViews();
        AbstractPage rename = PageMgr.ShowPopPage("PopPage_ChangeName");
        EngineHost.Step();
        var field = rename.transform.Find("NameInputField").GetComponent<UnityEngine.UI.InputField>();
        Assert.Equal("Tanker", field.text);

        field.text = "Panzer";
        TestHost.Tap(rename, "Button_UseNewName");
        // The name is only sent after the confirm dialog's button is tapped.
        TestHost.Tap(PageMgr.GetPage("PopPage_ConfirmAlias", null, false), "Button_Confirm");

        Assert.Equal(new object[] { "Panzer" }, TestHost.QueuedArgs("ChangeAlias"));
    }

    /// <summary>
    /// This parses the sample player, which must be a JSON object or the cast throws. It replaces
    /// RegisterReward with a registration and claim from yesterday on day 1 and returns the JSON
    /// text. It is static because a field initializer calls it.
    /// </summary>
    private static string InsideTheRegisterDays(string record)
    {
        var player = (JsonObject)JsonNode.Parse(record);
        long yesterday = DateTimeOffset.UtcNow.AddDays(-1).ToUnixTimeSeconds();
        player["RegisterReward"] = new JsonObject { ["reg"] = yesterday, ["rcv"] = yesterday, ["day"] = 1 };
        return player.ToJsonString();
    }

    // Choosing German in the language list, once confirmed, reloads the game in German.
    [Fact]
    public void ChoosingGermanShowsTheSettingsInGerman()
    {
        TestHost.ShowPagesFromShippedViews();
        UGUIItemCollectionBinding.PrefabLoader = Loader.UIPrefabLoader;
        // The current language is loaded first, so the title starts in English as "Settings".
        MonoSingleton<LanguageManager>.Inst.LoadLanguage();
        var settings = (PopPage_SettingsPage)PageMgr.ShowPopPage("PopPage_SettingsPage");
        EngineHost.Step();
        Assert.Equal("Settings", settings.StandardModel.Title);
        try
        {
            ((Settings_SettingPage)settings.CurrentShownTabPage).StandardModel.OnTapLanguage();
            EngineHost.Step();
            var languages = (Settings_LanguagePage)settings.CurrentShownTabPage;
            // The index found in the list model is also used as the child index under Content, so
            // the two orders must match.
            int german = 0;
            while (languages.LanguageList.GetItem(german).SystemLanguage != SystemLanguage.German)
            {
                german++;
            }
            TestHost.Tap(languages.transform.Find("ScrollRect/Viewport/Content").GetChild(german), "");
            EngineHost.Step();
            var confirm = (DialogPage)PageMgr.GetPage("DialogPage", null, false);
            Assert.Equal("Change language", confirm.Title);
            // The right button confirms, and the game reloads into Level1.
            confirm.OnTapRightBtn();
            TestHost.StepUntil(() => SceneManager.GetActiveScene().name == "Level1");

            // After the reload the pages are set up again and the title is in German.
            TestHost.ShowPagesFromShippedViews();
            settings = (PopPage_SettingsPage)PageMgr.ShowPopPage("PopPage_SettingsPage");
            Assert.Equal("Einstellungen", settings.StandardModel.Title);
            EngineHost.Step();
            // Showing the page again returns the instance that is already shown.
            Assert.Same(settings, PageMgr.ShowPopPage("PopPage_SettingsPage"));
            PageMgr.Hide("PopPage_SettingsPage");
            EngineHost.Run(30);
            // After it is hidden and 30 frames have run, the page still sits once under UIParent
            // but is no longer active.
            Assert.Single(PageMgr.UIParent.Cast<Transform>(), page => page.name == "PopPage_SettingsPage");
            Assert.False(PageMgr.IsPageActice("PopPage_SettingsPage"));
        }
        finally
        {
            UGUIItemCollectionBinding.PrefabLoader = null;
            // English is restored even if an assert fails, so later tests read English titles.
            MonoSingleton<LanguageManager>.Inst.SetLanguage(SystemLanguage.English);
        }
    }

    // With a local player set for the sign-in service, Login signs in and checks the
    // account, the device page then shows the player signed in but not bound, and the binding
    // confirm sends BindingAccount; the backend's BindingSuccess opens the device choice.
    [Fact]
    public void ALocalPlayerSignsInFromTheDevicePageAndBindsThisAccount()
    {
        // A fresh SocialManager is needed so no sign-in from an earlier test carries over.
        TestHost.ResetSingleton<SocialManager>();
        TestHost.ShowPagesFromShippedViews();
        // An empty SocialUserId makes the account unbound.
        MonoSingleton<Server>.Inst.HandResponse("{\"method\":\"UpdateProfile\",\"data\":{\"id\":7007,\"SocialUserId\":\"\"}}");
        // This sets the local player id that the sign-in reads.
        Environment.SetEnvironmentVariable("PLAY_GAMES_PLAYER_ID", "g-42");
        try
        {
            var settings = (PopPage_SettingsPage)PageMgr.ShowPopPage("PopPage_SettingsPage");
            EngineHost.Step();
            ((Settings_SettingPage)settings.CurrentShownTabPage).StandardModel.OnTapDevice();
            var device = (Settings_NoAuthedOrBindingPage)settings.CurrentShownTabPage;
            Assert.True(device.ButtonVisible);

            device.OnTapLogin();
            // The account is checked with the MD5 of the player id, not the raw id.
            Assert.Equal(new object[] { EncryptUtils.Md5("g-42") }, TestHost.QueuedArgs("CheckAccount"));
            // Leaving and reopening the device page refreshes it to show the player signed in but
            // not bound.
            settings.StandardModel.ClickReturn();
            ((Settings_SettingPage)settings.CurrentShownTabPage).StandardModel.OnTapDevice();
            Assert.False(device.ButtonVisible);
            Assert.StartsWith("NotBinding", device.LinkSameSystemTitle);

            device.OnTapLogin();
            var confirm = (DialogPage)PageMgr.GetPage("DialogPage", null, false);
            Assert.Equal("BindingAccount", confirm.Title);
            confirm.OnTapRightBtn();
            Assert.Equal(new object[] { EncryptUtils.Md5("g-42") }, TestHost.QueuedArgs("BindingAccount"));

            // The backend's BindingSuccess carries the same hashed id and switches the tab to the
            // device choice.
            MonoSingleton<Server>.Inst.HandResponse("{\"method\":\"BindingSuccess\",\"data\":{\"SocialUserId\":\"" + EncryptUtils.Md5("g-42") + "\"}}");
            Assert.Equal("Settings_ChooseDevicePage", settings.CurrentShownTabPage.name);
        }
        finally
        {
            // The player id is cleared and the player logged out even on failure, so the signed-in
            // state does not leak into other tests.
            Environment.SetEnvironmentVariable("PLAY_GAMES_PLAYER_ID", null);
            Singleton<SocialManager>.Inst.Logout();
        }
    }
}
