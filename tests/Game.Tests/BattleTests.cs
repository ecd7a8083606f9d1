/*
 * Drives the battle scene in a hosted engine. Each test builds the canvas, the HUD page and the
 * console rig through BuildBattleScene, has a BattleGuide create the local player, then steps
 * frames and checks the UI, the tank and the battlefield singletons. The constructor copies the
 * shipped Android data into the persistent data path and loads the bundles and the audio config.
 * Dispose stops the engine that the _root initializer started. All tests share the "Engine"
 * collection, so xUnit never runs them in parallel with other tests of that collection.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class BattleTests : IDisposable
{
    /// <summary>
    /// A field initializer runs before the constructor body, so the engine is started on the
    /// repository's Assets folder before any data is copied into it.
    /// </summary>
    private readonly string _root = TestHost.StartEngine(Path.Combine(TestHost.RepoRoot(), "Assets"));

    /// <summary>
    /// xUnit makes a new instance for each test, so this set-up and Dispose run around every single
    /// test.
    /// </summary>
    public BattleTests()
    {
        TestHost.CopyShipped("Android", Application.persistentDataPath);
        TestHost.LoadBundles();
        AudioHelper.LoadAudioConfigData();
    }

    public void Dispose()
    {
        TestHost.StopEngine(_root);
    }

    [Fact]
    public void TheTutorialGuideShowsItsUIAndCreatesThePlayersTankAndBootsItsConsole()
    {
        TankConsole console = BuildBattleScene();
        int exceptions = 0;
        // Only log entries of type Exception are counted; errors and warnings don't fail the test.
        Application.LogCallback onLog = (condition, stackTrace, type) => exceptions += type == LogType.Exception ? 1 : 0;
        // The hook is added after BuildBattleScene, so exceptions logged while the scene is built
        // are not counted.
        Application.logMessageReceived += onLog;

        BattleGuide guide = new GameObject("BattleGuide").AddComponent<BattleGuide>();
        guide.InitUICtrl();
        guide.CreatePlayer();
        // Sixty frames let the guide and the console start up; SystemsBooted is checked below.
        for (int i = 0; i < 60; i++)
        {
            EngineHost.Step();
        }

        // The handler is removed before the asserts, so this static event does not keep counting
        // into the lambda afterwards.
        Application.logMessageReceived -= onLog;
        Assert.Equal(0, exceptions);
        Transform uiParent = GameObject.Find("Canvas/UIParent").transform;
        Assert.False(uiParent.Find("BattlePage/Joystick").gameObject.activeSelf);
        // Child 1 is taken as the guide UI, which relies on the HUD page that BuildBattleScene
        // showed being child 0.
        Transform guideUI = uiParent.GetChild(1);
        Assert.StartsWith("BattlefiledGuideUI", guideUI.name);
        Assert.Equal(string.Empty, guideUI.Find("Msg/Label_MsgA").GetComponent<Text>().text);
        Assert.False(guideUI.Find("ThumbRight").gameObject.activeSelf);
        Assert.False(guideUI.Find("RadarArrow_L").gameObject.activeSelf);
        // Pause visibility must match the profile flag, whatever its value, so the check holds for
        // either state of the tutorial record.
        Assert.Equal(ProfileMgr.BattleRecordProfile.IsFinishBattleTutorial, guideUI.Find("PauseButton").gameObject.activeSelf);
        // The culling distance is looked up by the layer's name, as it stands, on the console's
        // tank camera.
        Assert.Equal(1000f, console.TankCamera.GetComponent<CamLayerCullDistances>().LayerCullDistances[LayerMask.NameToLayer("EffectPaticle")]);
        PhotonTank player = MonoSingleton<BattlefieldMgr>.Inst.PlayerTank;
        // After CreatePlayer the local player is actor 0 and the room puts it in the red camp.
        Assert.Equal(0, player.ActorNr);
        Assert.Equal(Camp.Red, MonoSingleton<GameRoomMgr>.Inst.MyCamp);
        Assert.StartsWith("LocalTank_0", player.TankGameObject.name);
        Assert.True(console.SystemsBooted);
        Assert.Same(console.HierarchyKeeper, player.TankGameObject.GetComponent<PlayerTankHierarchyKeeper>());
        Assert.Same(player, MonoSingleton<BattlefieldUnitsMgr>.Inst.PlayerObjectEntity.Proxy);
        Assert.Empty(MonoSingleton<BattlefieldMgr>.Inst.OtherTanks);
    }

    [Fact]
    public void TheHUDsJoystickDrivesThePlayersTank()
    {
        TankConsole console = BuildBattleScene();
        new GameObject("BattleGuide").AddComponent<BattleGuide>().CreatePlayer();
        // This flag is set by hand before StartGame(false); the fire test repeats the same two
        // calls.
        MonoSingleton<GameRoomMgr>.Inst.LoadingSceneUnloaded = true;
        MonoSingleton<GameRoomMgr>.Inst.StartGame(false);
        EngineHost.Step();
        // The joystick's local UI position is converted to screen space so that the touches below
        // are placed relative to its centre.
        Vector2 stick = ScreenHelper.Inst.UIToScreenSpace(GameObject.Find("Canvas/UIParent/BattlePage/Joystick").transform.localPosition);

        // A touch 120 above the stick centre gives full gas and no steer: GasInput 1 and
        // SteerInput 0.
        EngineHost.SetTouches(new Touch { fingerId = 3, position = stick + new Vector2(0, 120), phase = TouchPhase.Began });
        EngineHost.Step();
        Assert.Equal(1f, console.GasInput);
        Assert.Equal(0f, console.SteerInput);
        Assert.True(console.ControlSystem.EngineTorqueCurve.Evaluate(0f) > 0f);

        // The same finger, id 3, moves to 120 right and 10 down, and the drag is read as steering
        // only: gas 0 and steer 1.
        EngineHost.SetTouches(new Touch { fingerId = 3, position = stick + new Vector2(120, -10), phase = TouchPhase.Moved });
        EngineHost.Step();
        Assert.Equal(0f, console.GasInput);
        Assert.Equal(1f, console.SteerInput);

        // Lifting the finger at the centre leaves the console with no input at all.
        EngineHost.SetTouches(new Touch { fingerId = 3, position = stick, phase = TouchPhase.Ended });
        EngineHost.Step();
        Assert.True(console.NoInput);
    }

    [Fact]
    public void TheHUDsFireButtonMakesAShellOnceReloadedAndItsTelescopeButtonTurnsSniperModeOn()
    {
        TankConsole console = BuildBattleScene();
        var guide = new GameObject("BattleGuide").AddComponent<BattleGuide>();
        guide.CreatePlayer();
        // Unity's Destroy takes effect at the end of the frame, so the guide component is gone
        // only after the next step, while the player tank it created stays.
        UnityEngine.Object.Destroy(guide);
        MonoSingleton<GameRoomMgr>.Inst.LoadingSceneUnloaded = true;
        MonoSingleton<GameRoomMgr>.Inst.StartGame(false);
        var page = PageMgr.GetPage("BattlePage");
        // Steps 5.5 s of game time before the fire tap, so the tap comes after the reload.
        TestHost.StepSeconds(5.5f);

        TestHost.Tap(page, "BulletLoading");
        // The shell is found by its instantiated name, which carries Unity's (Clone) suffix.
        Assert.NotNull(GameObject.Find("CannonBallForce(Clone)"));
        TestHost.Tap(page, "TelescopeBtn");
        Assert.True(console.InSniperMode);
    }

    [Fact]
    public void AnAITanksSightCheckExposesThePlayerItSeesFromItsAimArea()
    {
        BuildBattleScene();
        new GameObject("BattleGuide").AddComponent<BattleGuide>().CreatePlayer();
        EngineHost.Step();
        PhotonTank player = MonoSingleton<BattlefieldMgr>.Inst.PlayerTank;
        // This is AI actor 1001 with a sight range of 100. The next lines place it 80 units along
        // z from the player, inside that range.
        var gameData = new TankGameData { IsAI = 1, Camp = 0x01, AiID = 90301, ActorNr = 1001, TankId = 1, Level = 1, SightRange = 100 };
        var coreData = new TankCoreData { ActorNr = 1001, TotalHP = 300, HP = 300, MaxSpeed = 8, ReloadInterval = 5 };
        MonoSingleton<GameRoomMgr>.Inst.UpdateGameState(gameData);
        MonoSingleton<BattlefieldMgr>.Inst.OnJoinedBattlefield(coreData, new BirthPoint { position = player.TankGameObject.transform.position + new Vector3(0, 0, 80) });
        ObjectEntity ai = MonoSingleton<BattlefieldUnitsMgr>.Inst.GetAliveEntity(1001);
        ObjectEntity me = MonoSingleton<BattlefieldUnitsMgr>.Inst.PlayerObjectEntity;
        // The AI's first sight origin is expected to be a child named Sight.
        Assert.Equal("Sight", ai.AimArea.SightOri[0].name);
        // Right after the join, nobody is exposed yet, because the sight check has not run.
        Assert.False(me.IsExposed);

        // Half a second of frames is enough for the check to run and expose both the player and
        // the AI.
        TestHost.StepSeconds(0.5f);

        Assert.True(me.IsExposed);
        Assert.True(ai.IsExposed);
    }

    [Fact]
    public void DelayedStatesWaitUntilGameOverAppliesThemAndTheResultIsToldFromTheLocalSide()
    {
        BuildBattleScene();
        new GameObject("BattleGuide").AddComponent<BattleGuide>().CreatePlayer();
        EngineHost.Step();
        var battlefield = MonoSingleton<BattlefieldMgr>.Inst;
        // Actor 0 is the local player, and this state would drop its HP from 1000 to 400.
        var hit = new TankCoreData { ActorNr = 0, TotalHP = 1000, HP = 400, UpdateTimestamp = 1 };

        // Queued with a 5 s delay, the state is not applied on the next frame, so HP stays at
        // 1000.
        battlefield.UpdateBattleStateDelay(hit, 5f);
        EngineHost.Step();
        Assert.Equal(1000f, battlefield.PlayerTank.HP);
        // UpdateDelayingData applies the queued state at once, without waiting out the 5 s.
        battlefield.UpdateDelayingData();
        Assert.Equal(400f, battlefield.PlayerTank.HP);

        BattleResultStatus result = null;
        Messegers.Callback<BattleResultStatus> listener = status => result = status;
        Messenger<BattleResultStatus>.AddListener("GameOver", listener);
        // The listener is removed in finally, so a throw from CloseGame does not leave it on the
        // static messenger.
        try
        {
            // The local player is on red, so the red score of 5 becomes TeammateScore and the blue
            // score of 2 becomes EnemyScore.
            MonoSingleton<GameRoomMgr>.Inst.CloseGame("{\"gameResult\":1,\"redTeamScore\":5,\"blueTeamScore\":2}");
        }
        finally
        {
            Messenger<BattleResultStatus>.RemoveListener("GameOver", listener);
        }

        Assert.True(BattlefieldMgr.IsGameOver);
        // Closing the game also sets the time left to zero.
        Assert.Equal(0, battlefield.LeftTime);
        Assert.Equal(5, result.TeammateScore);
        Assert.Equal(2, result.EnemyScore);
    }

    // A state that kills a tank breaks it and plays its explosion, which comes from the
    // effects bundle as a placeholder, and the battle goes on.
    [Fact]
    public void AStateThatKillsATankBreaksItAndPlaysItsExplosion()
    {
        BuildBattleScene();
        new GameObject("BattleGuide").AddComponent<BattleGuide>().CreatePlayer();
        EngineHost.Step();
        var battlefield = MonoSingleton<BattlefieldMgr>.Inst;

        // HP 0 for actor 0, applied at once rather than through the delay queue.
        battlefield.UpdateBattleState(new TankCoreData { ActorNr = 0, TotalHP = 1000, HP = 0, UpdateTimestamp = 1 });

        Assert.True(battlefield.PlayerTank.IsBroken);
        Assert.NotNull(GameObject.Find("TankExplosion(Clone)"));
    }

    [Fact]
    public void ARootHandsTheLatestStreamOfItsIdentifierToItsEntitiesEvenWhenItStartsLater()
    {
        // The value 3 is sent before any root with this identifier exists, so it has to be held
        // until one starts.
        CommandProcessor.Execute(CommandStream.CreateParam("BattleTests.Mark", "Count", 3));
        Text early = AddMark("BattleTests.Mark");
        // One frame lets the new root and its entity start and pick up the held value.
        EngineHost.Step();
        Assert.Equal("3", early.text);

        // Once the root exists, a new value reaches the text at once, without a frame step.
        CommandProcessor.Execute(CommandStream.CreateParam("BattleTests.Mark", "Count", 4));
        Assert.Equal("4", early.text);

        // Destroying the root's GameObject and stepping one frame removes the identifier from
        // CommandProcessor.
        UnityEngine.Object.Destroy(early.transform.parent.gameObject);
        EngineHost.Step();
        Assert.False(CommandProcessor.RootExist("BattleTests.Mark"));
    }

    /// <summary>
    /// Builds a RootEntity named Mark with a child Count that holds a Text and a TextEntity. Both
    /// carry the same identifier, and the entity's key matches the parameter name sent above.
    /// Returns the Text so the test can read what the entity wrote into it.
    /// </summary>
    private static Text AddMark(string identifier)
    {
        var root = new GameObject("Mark").AddComponent<RootEntity>();
        root.Identifier = identifier;
        var label = new GameObject("Count", typeof(Text));
        label.transform.SetParent(root.transform, false);
        var entity = label.AddComponent<TextEntity>();
        entity.Identifier = identifier;
        entity.key = "Count";
        return label.GetComponent<Text>();
    }

    /// <summary>
    /// The battle scene: the canvas's UI parent with the HUD page shown in it, as Level4 shows it,
    /// the event system, and the console rig.
    /// </summary>
    private static TankConsole BuildBattleScene()
    {
        // PageMgr's UIParent and PageLoader are static and are set before ShowBasePage, which
        // places the HUD page as the first child of the bare UIParent.
        PageMgr.UIParent = Child(new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform, "UIParent");
        PageMgr.PageLoader = Loader.UIPrefabLoader;
        PageMgr.ShowBasePage("BattlePage");
        // An EventSystem is needed for UI taps to be delivered.
        new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
        return TestHost.BuildConsoleRig();
    }

    /// <summary>
    /// Passing false to SetParent keeps the new child's local transform as made, rather than
    /// adjusting it to keep its world position.
    /// </summary>
    private static Transform Child(Transform parent, string name)
    {
        Transform child = new GameObject(name).transform;
        child.SetParent(parent, false);
        return child;
    }
}
