/*
 * Runs battle, room and tutorial flows through the engine host, a local backend and a Photon
 * server on the local machine: prop events, rejoining a saved room, the game-over page, firing,
 * the battle view and the tutorials' guides. The constructor saves the battle record's three
 * tutorial flags and training-camp stage before loading bundles and adding a TankPhotonPlugin
 * object. Dispose disconnects Photon, clears the static scene builder, page loader and UI parent,
 * stops the tutorial and restores the record, so a test that changes these leaves the next one
 * unaffected. Private helpers seed a ready player, build the garage canvas, enter rooms, swipe and
 * raise events. Tests pick a scene builder, step the engine until a condition holds and assert on
 * pages, singletons and network state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using Messegers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class BattleJobTests : IDisposable
{
    private readonly string _root = TestHost.StartEngine(Path.Combine(TestHost.RepoRoot(), "Assets"));
    private readonly BackendServer _backend = new BackendServer();

    /// <summary>
    /// Held as BattleRecordProfile so Dispose can set its flags and stage back; the profile
    /// outlives the test.
    /// </summary>
    private readonly BattleRecordProfile _record = (BattleRecordProfile)ProfileMgr.BattleRecordProfile;
    private readonly bool[] _tutorialFlags;
    private readonly int _trainingCampStage;

    public BattleJobTests()
    {
        // Read before any test body runs; Dispose writes index 0, 1 and 2 back to the same three
        // flags.
        _tutorialFlags = new[] { _record.IsFinishBattleTutorial, _record.IsFinishGarageTutorial, _record.TTR_Rename };
        _trainingCampStage = _record.TrainingCampStage;
        TestHost.CopyShipped("Android", Application.persistentDataPath, _backend.Start());
        TestHost.WriteAsset("ui/font", "Arial.txt", "");
        TestHost.LoadBundles();
        // Every test gets this object; PrepareOnlineBattle finds it and adds a PhotonConnect to
        // it.
        new GameObject("TankPhotonPlugin").AddComponent<TankPhotonPlugin>();
    }

    public void Dispose()
    {
        TestHost.DisconnectPhoton();
        EngineHost.SceneBuilder = null;
        PageMgr.PageLoader = null;
        PageMgr.UIParent = null;
        // The rejoin test expects this flag to be set; resetting it keeps the next test from
        // starting as a mid-battle join.
        SGData.Put("joinBattleHalfway", false, SGData.DataScope.Game);
        // Stops whichever tutorial a test started, battle or garage.
        TutorialMgr.Inst.StopWork();
        _record.IsFinishBattleTutorial = _tutorialFlags[0];
        _record.IsFinishGarageTutorial = _tutorialFlags[1];
        _record.TTR_Rename = _tutorialFlags[2];
        _record.TrainingCampStage = _trainingCampStage;
        // Undoes the tests' PrepareBattle calls by going back to an unknown mode with no act mode.
        BattleSetting.PrepareBattle(GameMode.Unknown, ActMode.None, false);
        _backend.Stop();
        TestHost.StopEngine(_root);
    }

    [Fact]
    public void AThrowInReplacesThePropsAndARejectedPropIsTakenAway()
    {
        // PropsMgr clones this prefab; the test wires its collider and renderer onto PropObj and
        // gives it a Standard material whose _Color the last assertion reads.
        GameObject prefab = new GameObject("Prop", typeof(BoxCollider), typeof(MeshRenderer), typeof(PropObj));
        prefab.GetComponent<PropObj>().Collider = prefab.GetComponent<BoxCollider>();
        prefab.GetComponent<PropObj>().Renderer = prefab.GetComponent<MeshRenderer>();
        prefab.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        PropsMgr props = MonoSingleton<PropsMgr>.Inst;
        props.Prefab = prefab;
        // The raised events go to all receivers, so a client in the room gets its own events back.
        EnterRoom("1001", "TK_PROPS", true);

        // The first throw-in brings props 1 and 2; the second brings 2, moved and of type 3, and
        // 3. Only one Prop_2 is expected afterwards, so a throw-in replaces the props rather than
        // adding to them: prop 1 goes and 2 is updated. DestroyProp with value 3 then removes prop
        // 3, leaving Prop_2 alone at (4, 0, 2) in cyan.
        RaiseToAll(TankEventCode.PropThrowIn, new object[] { new Prop { Id = 1, Type = 1 }, new Prop { Id = 2, Type = 2 } });
        RaiseToAll(TankEventCode.PropThrowIn, new object[] { new Prop { Id = 2, Type = 3, Position = new Vector3(4, 0, 2) }, new Prop { Id = 3, Type = 4 } });
        RaiseToAll(TankEventCode.DestroyProp, new Dictionary<byte, object> { { 1, (byte)3 } });
        // Three frames give the events time to arrive and the manager time to rebuild its
        // children.
        EngineHost.Run(3);

        Transform only = Assert.Single(props.transform.Cast<Transform>());
        Assert.Equal("Prop_2", only.name);
        Assert.Equal(new Vector3(4, 0, 2), only.position);
        Assert.Equal(Color.cyan, only.GetComponent<MeshRenderer>().material.GetColor("_Color"));
    }

    [Fact]
    public void TheGarageRejoinsTheSavedRoomWithinItsTimeAndDropsAnExpiredOne()
    {
        // User 1001 creates TK_LAST and leaves, keeping its slot because EnterRoom creates rooms
        // with PlayerTtl int.MaxValue. User 1002 then joins, so the room stays up while it is
        // saved as the last room with a time of 180000.
        BattleSetting.PrepareBattle(GameMode.TeamBattle_3V3, ActMode.None, true);
        Identifys.UserId = "1001";
        EnterRoom("1001", "TK_LAST", true);
        PhotonNetwork.Disconnect();
        EnterRoom("1002", "TK_LAST", false);
        GameRoomMgr.SaveLastRoom(180000);
        PhotonNetwork.Disconnect();
        TestHost.StepUntil(() => PhotonNetwork.connectionStateDetailed == ClientState.Disconnected);

        // A new Level2 is the garage; it must rejoin the saved room on its own, as actor 1 with
        // RejoinOnly set, and flag the join as halfway.
        var garage = new GameObject("Level2").AddComponent<Level2>();
        TestHost.StepUntil(() => PhotonNetwork.inRoom);
        Assert.Equal("TK_LAST", PhotonNetwork.room.Name);
        Assert.Equal(1, PhotonNetwork.player.ID);
        Assert.True(PhotonNetwork.networkingPeer.enterRoomParamsCache.RejoinOnly);
        Assert.True((bool)SGData.Get("joinBattleHalfway", SGData.DataScope.Game));

        // A time of 1, then a 20 ms sleep, lets the saved room expire before a fresh garage looks
        // at it. The old garage is destroyed first so that only the new one acts; the new one must
        // clear the pref, stay disconnected and load CK instead.
        GameRoomMgr.SaveLastRoom(1);
        PhotonNetwork.Disconnect();
        TestHost.StepUntil(() => PhotonNetwork.connectionStateDetailed == ClientState.Disconnected);
        System.Threading.Thread.Sleep(20);
        UnityEngine.Object.DestroyImmediate(garage.gameObject);
        new GameObject("Level2").AddComponent<Level2>();
        EngineHost.Run(5);

        Assert.Equal(string.Empty, PlayerPrefs.GetString("LastPhotonRoom", string.Empty));
        Assert.Equal(ClientState.Disconnected, PhotonNetwork.connectionStateDetailed);
        Assert.False((bool)SGData.Get("joinBattleHalfway", SGData.DataScope.Game));
        Assert.True(SceneManager.GetSceneByName("CK").isLoaded);
    }

    [Fact]
    public void ALossWithBonusKillsStillShowsSpoils()
    {
        // Stage 4 goes with the 3v3 mode below; Dispose restores the original stage.
        _record.TrainingCampStage = 4;
        BattleSetting.PrepareBattle(GameMode.TeamBattle_3V3, ActMode.None, true);
        PageMgr.PageLoader = Loader.UIPrefabLoader;
        PageMgr.UIParent = new GameObject("UIParent", typeof(RectTransform)).transform;
        // A defeat losing 3 medals but with 2 bonus kills and 40 gold; the page must still show
        // the medal spoils as -3 and hide the chest and gold.
        var result = new BattleResultStatus { gameResult = -1, rewardMedal = -3, teamPvpBonusKills = 2, rewardGold = 40, actMode = ActMode.None };
        PageMgr.ShowBasePage("GameOverPage", PageParam.Hash("GameResult", result));
        var page = (GameOverPage)PageMgr.GetPage("GameOverPage");
        // 45 frames let the page run its display before its flags are read.
        EngineHost.Run(45);

        Assert.False(page.IsWin);
        Assert.True(page.DisplaySpoils);
        Assert.Equal(LanguageManager.GetValue("Trophy"), page.SpoilsText);
        Assert.Equal(LanguageManager.GetValue("Defeated"), page.Result);
        Assert.True(page.DisplayMedal);
        Assert.False(page.DisplayChest);
        Assert.False(page.DisplayGold);
        Assert.Equal("-3", page.Medal);
    }

    [Fact]
    public void TheRoomEndsTheBattleAtItsTimeWithItsResultAndBackGoesThroughLevel5ToTheGarageWhichAsksForTheProfileWithNoBattleSingletonLeft()
    {
        PhotonConnect connect = PrepareOnlineBattle();
        EngineHost.SceneBuilder = Player.Program.BuildScene;
        var sent = new List<string>();
        MonoSingleton<Request>.Inst.OnBeforeFlushEvent += sent.Add;
        BattleEntrance.EnterCommonMode();
        // MaxGameTime is shortened after the battle entrance has started, so the room ends the
        // battle soon after the five other tanks are in.
        connect.MaxGameTime = 5;
        TestHost.StepUntil(() => MonoSingleton<BattlefieldMgr>.Exist() && MonoSingleton<BattlefieldMgr>.Inst.OtherTanks.Count == 5);

        PhotonTank mine = MonoSingleton<BattlefieldMgr>.Inst.PlayerTank;
        PhotonTank enemy = MonoSingleton<BattlefieldMgr>.Inst.OtherTanks.First(tank => tank.Camp != mine.Camp);
        // Shoots until the enemy's HP reaches zero; key 4 of each shot names the enemy's actor,
        // and three frames after each shot let the hit land.
        while (enemy.HP > 0)
        {
            mine.Fire(Vector3.zero, Quaternion.identity, Vector3.forward, new Dictionary<byte, object> { { 4, enemy.ActorNr }, { 11, 0f } });
            EngineHost.Run(3);
        }
        Assert.Equal(1, MonoSingleton<BattlefieldMgr>.Inst.MyTeamScore);
        TestHost.StepUntil(() => PageMgr.IsPageActice("GameOverPage"));
        var page = (GameOverPage)PageMgr.GetPage("GameOverPage");
        Assert.True(page.IsWin);
        // The score reads left : right; the text before " : " is this player's side and must hold
        // the 1 inside its color tag.
        Assert.Contains(">1</color>", page.Score.Substring(0, page.Score.IndexOf(" : ")));
        Assert.False(PhotonNetwork.inRoom);

        // After 45 frames Back is tapped; Level5 must be loaded by the time UpdateUserProfile is
        // flushed, and the route then ends at CK.
        EngineHost.Run(45);
        TestHost.Tap(page, "Button_Back");
        TestHost.StepUntil(() => sent.Contains("UpdateUserProfile"));
        Assert.True(SceneManager.GetSceneByName("Level5").isLoaded);
        TestHost.StepUntil(() => SceneManager.GetSceneByName("CK").isLoaded);

        // Over 30 more frames in the garage, no exception may be logged and none of the battle
        // singletons may remain.
        int exceptions = 0;
        Application.LogCallback onLog = (condition, stackTrace, type) => exceptions += type == LogType.Exception ? 1 : 0;
        Application.logMessageReceived += onLog;
        EngineHost.Run(30);
        Application.logMessageReceived -= onLog;
        Assert.Equal(0, exceptions);
        Assert.False(MonoSingleton<BattlefieldMgr>.Exist() || MonoSingleton<BattlefieldUnitsMgr>.Exist() || MonoSingleton<TankConsole>.Exist()
            || MonoSingleton<SightRadarMgr>.Exist() || MonoSingletonAC<AIMgr>.Exist());
    }

    [Fact]
    public void ThePlayersTankFiresAShellFromTheShippedPrefabAndSendsTheShotToTheRoom()
    {
        PrepareOnlineBattle();
        // The room's field comes once the terrain is in, before Level4, so the rig stands in the terrain.
        EngineHost.SceneBuilder = name => (name.StartsWith("Level") || TestHost.BuildConsoleRig()) && Player.Program.BuildScene(name);
        BattleEntrance.EnterCommonMode();
        // SystemsBooted makes sure FireControlSystem is ready before the shot.
        TestHost.StepUntil(() => MonoSingleton<TankConsole>.Exist() && MonoSingleton<TankConsole>.Inst.SystemsBooted);
        var warnings = new List<string>();
        // Every message other than a plain Log during the shot is collected, and the test requires
        // none.
        Application.LogCallback onLog = (condition, stackTrace, type) => warnings.AddRange(type != LogType.Log ? new[] { condition } : new string[0]);
        Application.logMessageReceived += onLog;

        MonoSingleton<TankConsole>.Inst.FireControlSystem.Fire();

        Application.logMessageReceived -= onLog;
        Assert.Empty(warnings);
        // The shell is a clone of the shipped CannonBallForce prefab; it must have a trigger
        // collider and a velocity, and the client must still be in the room.
        CannonBallForce shell = GameObject.Find("CannonBallForce(Clone)").GetComponent<CannonBallForce>();
        Assert.True(shell.Collider.isTrigger);
        Assert.NotEqual(Vector3.zero, shell.Rigidbody.velocity);
        Assert.True(PhotonNetwork.inRoom);
    }

    [Fact]
    public void ThePlayersViewFollowsItsTankOutlinesAnEnemyUnderTheCrosshairAndTheFireButtonsShotHitsItWithinTheTanksReloadAndTheTankPropButtonShowsEachSpriteForItsInterval()
    {
        PrepareOnlineBattle();
        // Gives the player prop 1 with a value of 2 and equips it, so the TankProp button has
        // something to play.
        MonoSingleton<Server>.Inst.HandResponse("{\"method\":\"UpdateProfile\",\"data\":{\"Prop\":\"{\\\"1\\\":2}\"}}");
        ProfileMgr.PropProfile.EquipProp(1);
        EngineHost.SceneBuilder = name => (name.StartsWith("Level") || TestHost.BuildConsoleRig()) && Player.Program.BuildScene(name);
        BattleEntrance.EnterCommonMode();
        // Waits for the console, all five other tanks, the battle page and every AI tank's entity,
        // so that the shutdown below reaches each AI.
        TestHost.StepUntil(() => MonoSingleton<TankConsole>.Exist() && MonoSingleton<TankConsole>.Inst.SystemsBooted
            && MonoSingleton<BattlefieldMgr>.Inst.OtherTanks.Count == 5 && PageMgr.IsPageActice("BattlePage")
            && MonoSingleton<BattlefieldMgr>.Inst.OtherTanks.All(tank => tank.TankGameObject.GetComponent<AITankControl>().AiEntity != null));
        TankConsole console = MonoSingleton<TankConsole>.Inst;
        PhotonTank mine = MonoSingleton<BattlefieldMgr>.Inst.PlayerTank;
        PhotonTank enemy = MonoSingleton<BattlefieldMgr>.Inst.OtherTanks.First(tank => tank.Camp != mine.Camp);
        // The AI's paths are not what this test checks: the AI tanks stand still and hold their fire.
        MonoSingleton<BattlefieldUnitsMgr>.Inst.ShutdownAllAI();
        Transform camera = console.TankCamera.transform;
        // Puts the enemy 40 units straight ahead of the camera, under the crosshair.
        enemy.TankGameObject.transform.position = camera.position + camera.forward * 40f;
        TestHost.StepSeconds(1f);

        Assert.True(console.ViewSystem.FollowPlayer);
        Assert.True(console.ViewSystem.IsOutlineTank);
        // The reload interval is 60 over the final rate of fire; a rate of 12, for example, gives
        // 5. It must lie between 1 and 10.
        Assert.Equal(60f / TankAttrMgr.Inst.CalcTankFinalAttr(mine.TankId).RateOfFire, mine.ReloadInterval, 3);
        Assert.InRange(mine.ReloadInterval, 1f, 10f);
        // Three shots, each after a full reload: the HP the enemy loses must equal the damage the
        // player's tank counted, to 3 decimals.
        for (int shot = 0; shot < 3; shot++)
        {
            float hp = enemy.HP;
            float dealt = mine.TotalDamage;
            TestHost.StepSeconds(mine.ReloadInterval);
            Assert.True(console.ViewSystem.IsOutlineTank);
            TestHost.Tap(PageMgr.GetPage("BattlePage"), "BulletLoading");
            TestHost.StepUntil(() => mine.TotalDamage > dealt);
            Assert.Equal(hp - (mine.TotalDamage - dealt), enemy.HP, 3);
        }

        var page = (BattleControllerPage)PageMgr.GetPage("BattlePage");
        List<string> sprites = UIDataUtils.GetPropAnimIcons(1);
        TestHost.Tap(page, "TankProp");
        // Each sprite shows for one interval. Half an interval in, sprite 0 is up; one interval
        // later, sprite 1; after Count-1 more intervals the animation is hidden. With 3 sprites
        // that is 0.5, 1.5 and 3.5 intervals.
        TestHost.StepSeconds(page.PropAnimInterval / 2);
        Assert.True(page.PropAnimVisible);
        Assert.Equal(sprites[0], page.PropAnimIcon);
        TestHost.StepSeconds(page.PropAnimInterval);
        Assert.Equal(sprites[1], page.PropAnimIcon);
        TestHost.StepSeconds(page.PropAnimInterval * (sprites.Count - 1));
        Assert.False(page.PropAnimVisible);
    }

    [Fact]
    public void OnTheTutorialPathTheBattlefieldAndItsSightRadarOutliveTheLoadingScenesUnload()
    {
        PageMgr.PageLoader = Loader.UIPrefabLoader;
        // Only Level4 is built with the console rig; every other scene builds as usual.
        EngineHost.SceneBuilder = name => (name != "Level4" || TestHost.BuildConsoleRig()) && Player.Program.BuildScene(name);
        MonoSingleton<TutorialMgr>.Inst.StartBattleTutorial();
        // Level3 is the loading scene; the battlefield and its sight radar must still be there, in
        // Level4, once Level3 has unloaded.
        TestHost.StepUntil(() => SceneManager.GetSceneByName("Level4").isLoaded && !SceneManager.GetSceneByName("Level3").isLoaded);
        EngineHost.Run(3);

        Assert.NotNull(MonoSingleton<BattlefieldMgr>.Inst.PlayerTank.TankGameObject);
        Assert.Equal("Level4", MonoSingleton<BattlefieldUnitsMgr>.Inst.gameObject.scene.name);
        Assert.True(MonoSingleton<SightRadarMgr>.Exist());
    }

    [Fact]
    public void TheTutorialsGuideUIGoesOnLevel4sCanvasAfterLevel3sUnloadAndThumbsSwipesAndMovesShowTheJoystickAndBringTheFirstEnemyInItsTutorialState()
    {
        AudioHelper.LoadAudioConfigData();
        PageMgr.PageLoader = Loader.UIPrefabLoader;
        EngineHost.SceneBuilder = name => (name != "Level4" || TestHost.BuildConsoleRig()) && Player.Program.BuildScene(name);
        MonoSingleton<TutorialMgr>.Inst.StartBattleTutorial();
        // The guide is looked up under the canvas, and its scene must be Level4 after Level3 has
        // gone.
        TestHost.StepUntil(() => GameObject.Find("Canvas/UIParent/BattlefiledGuideUI(Clone)") != null);
        Transform guideUI = GameObject.Find("Canvas/UIParent/BattlefiledGuideUI(Clone)").transform;
        Assert.Equal("Level4", guideUI.gameObject.scene.name);
        Assert.False(SceneManager.GetSceneByName("Level3").isLoaded);

        // After 3.5 seconds, one ended tap lasts a single frame before touches are cleared; the
        // hold-device hint must then show.
        TestHost.StepSeconds(3.5f);
        EngineHost.SetTouches(new Touch { fingerId = 1, tapCount = 1, phase = TouchPhase.Ended });
        EngineHost.Step();
        EngineHost.SetTouches();
        Assert.True(guideUI.Find("HoldDevice").gameObject.activeSelf);
        // Touching both thumbs hides the hint and the left thumb.
        TestHost.Tap(guideUI, "ThumbLeft/Touch");
        TestHost.Tap(guideUI, "ThumbRight/Touch");

        Assert.False(guideUI.Find("HoldDevice").gameObject.activeSelf);
        Assert.False(guideUI.Find("ThumbLeft").gameObject.activeSelf);

        GameObject slipArrow = guideUI.Find("SlipArrow").gameObject;
        TestHost.StepUntil(() => slipArrow.activeSelf);
        // The arrow hides after the first swipe and shows again before the second; the second
        // swipe brings in the battle page's joystick.
        Swipe();
        TestHost.StepUntil(() => !slipArrow.activeSelf);
        TestHost.StepUntil(() => slipArrow.activeSelf);
        Swipe();
        TestHost.StepUntil(() => GameObject.Find("Canvas/UIParent/BattlePage/Joystick") != null);
        // No wheel turns here, so the tank is put where the joystick would drive it: spot A, then B.
        ITankActionBridge tank = MonoSingleton<BattlefieldMgr>.Inst.PlayerTank.ActionBridge;
        tank.SetTankPositionAndRotation(new Vector3(122, 21.5f, 92), Quaternion.identity);
        TestHost.StepSeconds(2.5f);
        tank.SetTankPositionAndRotation(new Vector3(129, 21.5f, 30), Quaternion.identity);
        // Once the first AI tank exists, 0.2 seconds let its state machine reach the tutorial
        // state.
        TestHost.StepUntil(() => UnityEngine.Object.FindObjectOfType<AITankControl>() != null);
        TestHost.StepSeconds(0.2f);

        AITankControl enemy = UnityEngine.Object.FindObjectOfType<AITankControl>();
        Assert.IsType<AITankState_TutorialNpc1>(enemy.AiEntity.MajorStateMachine.CurrentState);
    }

    [Fact]
    public void TheGarageGuideOfATraineeSkipsToTheBattleStepAndFinishesWhenTheMatchIsShown()
    {
        // A trainee with no gold or metal, owning tank 1, whose record sets TTR_BT, TTR_RN and
        // TTR_S but not the TTR_GA that PrepareOnlineBattle sets.
        MonoSingleton<Server>.Inst.HandResponse("{\"method\":\"UpdateProfile\",\"data\":{\"id\":1001,\"UserAlias\":\"Tanker\",\"Gold\":0,\"Metal\":0,\"UserAvatar\":\"101\","
            + "\"OwnedTank\":\"[1]\",\"BattleRecord\":\"{\\\"TTR_BT\\\":1,\\\"TTR_RN\\\":1,\\\"TTR_S\\\":1}\"}}");
        Identifys.UserId = "1001";
        AudioHelper.LoadAudioConfigData();
        BuildGarageCanvas();

        TutorialMgr.Inst.EnterGarage();
        Assert.True(TutorialMgr.Inst.IsInTrainingCamp());
        Assert.True(TutorialMgr.Inst.IsWork);
        TestHost.StepSeconds(1f);
        // This first VersusPage bring-in comes too early to finish the guide; the one 2.5 seconds
        // later does, clearing the guide object and stopping the tutorial.
        Messenger<string>.Broadcast("PageFinishBringInEvt", "PopPage_VersusPage");
        TestHost.StepSeconds(1f);
        Assert.False(ProfileMgr.BattleRecordProfile.IsFinishGarageTutorial);

        TestHost.StepSeconds(2.5f);
        Messenger<string>.Broadcast("PageFinishBringInEvt", "PopPage_VersusPage");
        TestHost.StepSeconds(1f);
        Assert.True(ProfileMgr.BattleRecordProfile.IsFinishGarageTutorial);
        Assert.False(TutorialMgr.Inst.IsWork);
        Assert.Null(GameObject.Find("GarageGuide"));
    }

    /// <summary>
    /// A player past the tutorials with tank 1, Lua loaded, the garage's PhotonConnect and a
    /// canvas for the pages, ready for a battle from the start.
    /// </summary>
    private static PhotonConnect PrepareOnlineBattle()
    {
        MonoSingleton<Server>.Inst.HandResponse("{\"method\":\"UpdateProfile\",\"data\":{\"id\":1001,\"UserAlias\":\"Tanker\","
            + "\"OwnedTank\":\"[1]\",\"BattleRecord\":\"{\\\"TTR_BT\\\":1,\\\"TTR_GA\\\":1,\\\"TTR_S\\\":4}\"}}");
        Identifys.UserId = "1001";
        AudioHelper.LoadAudioConfigData();
        MonoSingleton<XLuaEnvManager>.Inst.LoadMainSctipt();
        // Needs the TankPhotonPlugin the constructor adds; the PhotonConnect is returned so a test
        // can shorten MaxGameTime.
        var connect = UnityEngine.Object.FindObjectOfType<TankPhotonPlugin>().gameObject.AddComponent<PhotonConnect>();
        PageMgr.PageLoader = Loader.UIPrefabLoader;
        // Pages are parented under a bare RectTransform named Canvas.
        PageMgr.UIParent = new GameObject("Canvas", typeof(RectTransform)).transform;
        return connect;
    }

    /// <summary>
    /// The garage scene's canvas with its tutorial and UI parents, and the main page on its battle
    /// tab, whose button the guide highlights.
    /// </summary>
    private static void BuildGarageCanvas()
    {
        Transform canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        // UIParentTutorial sits beside UIParent under the canvas; only UIParent becomes the page
        // parent.
        Child(canvas, "UIParentTutorial");
        PageMgr.UIParent = Child(canvas, "UIParent");
        PageMgr.PageLoader = Loader.UIPrefabLoader;
        PageMgr.ShowBaseTabPage("MainPage", "Main_BattlePage");
    }

    private static Transform Child(Transform parent, string name)
    {
        Transform child = new GameObject(name, typeof(RectTransform)).transform;
        // With worldPositionStays false, the child keeps its local values under the parent.
        child.SetParent(parent, false);
        return child;
    }

    private static void EnterRoom(string userId, string roomName, bool create)
    {
        // Waits for a disconnected or newly created peer, then connects as userId, creates or
        // joins roomName and waits until it is in the room.
        TestHost.StepUntil(() => PhotonNetwork.connectionStateDetailed == ClientState.Disconnected
            || PhotonNetwork.connectionStateDetailed == ClientState.PeerCreated);
        PhotonNetwork.AuthValues = new AuthenticationValues { UserId = userId };
        PhotonNetwork.ConnectToMaster("127.0.0.1", 5055, string.Empty, string.Empty);
        TestHost.StepUntil(() => PhotonNetwork.connectionStateDetailed == ClientState.ConnectedToMaster);
        if (create)
        {
            // PlayerTtl int.MaxValue keeps a leaving player's slot for a rejoin and EmptyRoomTtl
            // 60000 keeps the room after it empties; two players fit the rejoin test's users.
            PhotonNetwork.CreateRoom(roomName, new RoomOptions { MaxPlayers = 2, PlayerTtl = int.MaxValue, EmptyRoomTtl = 60000 }, null);
        }
        else
        {
            PhotonNetwork.JoinRoom(roomName);
        }
        TestHost.StepUntil(() => PhotonNetwork.inRoom);
    }

    /// <summary>
    /// A finger on the right half of the screen goes back and forth for four seconds; the view
    /// turns only once a stroke has gone LerpScaleGrowDistance (10 inches).
    /// </summary>
    private static void Swipe()
    {
        var position = new Vector2(950, 400);
        EngineHost.SetTouches(new Touch { fingerId = 2, position = position, phase = TouchPhase.Began });
        EngineHost.Step();
        // From x 950, each move shifts x by 50, and i / 10 % 2 flips the direction every ten
        // moves: 950 to 450, then back to 950, making twelve strokes of 500 pixels over 120
        // frames.
        for (int i = 0; i < 120; i++)
        {
            position.x += i / 10 % 2 == 0 ? -50 : 50;
            EngineHost.SetTouches(new Touch { fingerId = 2, position = position, phase = TouchPhase.Moved });
            EngineHost.Step();
        }
        // Clearing the touches and stepping once more ends the stroke.
        EngineHost.SetTouches();
        EngineHost.Step();
    }

    private static void RaiseToAll(byte code, object content)
    {
        // ReceiverGroup.All includes the sender, so this client's own managers handle the event;
        // it is sent reliably.
        PhotonNetwork.RaiseEvent(code, content, true, new RaiseEventOptions { Receivers = ReceiverGroup.All });
    }
}
