using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class BattleTests : IDisposable
{
    private readonly string _root = TestHost.StartEngine(Path.Combine(TestHost.RepoRoot(), "Assets"));

    public BattleTests()
    {
        TestHost.CopyShipped("Android", Application.persistentDataPath);
        TestHost.WriteAsset("tank/prefabs", "Tank_LT01_Player.txt", "");
        TestHost.WriteAsset("encrypted/scriptableconfig", "AudioConfig.json",
            "{\"Data\":{\"_keys\":[\"TankMove\"],\"_values\":[{\"Name\":\"TankMove\",\"Volume\":1}]}}");
        TestHost.LoadBundles();
        AudioHelper.LoadAudioConfigData();
    }

    public void Dispose()
    {
        TestHost.StopEngine(_root);
    }

    [Fact]
    public void TheTutorialGuideCreatesThePlayersTankAndBootsItsConsole()
    {
        BuildPlayerTankPrefab(Loader.TankPrefabLoader("Tank_LT01_Player"));
        TankConsole console = BuildTankConsole();
        int exceptions = 0;
        Application.LogCallback onLog = (condition, stackTrace, type) => exceptions += type == LogType.Exception ? 1 : 0;
        Application.logMessageReceived += onLog;

        new GameObject("BattleGuide").AddComponent<BattleGuide>().CreatePlayer();
        for (int i = 0; i < 60; i++)
        {
            EngineHost.Step();
        }

        Application.logMessageReceived -= onLog;
        Assert.Equal(0, exceptions);
        PhotonTank player = MonoSingleton<BattlefieldMgr>.Inst.PlayerTank;
        Assert.Equal(0, player.ActorNr);
        Assert.Equal(Camp.Red, MonoSingleton<GameRoomMgr>.Inst.MyCamp);
        Assert.StartsWith("LocalTank_0", player.TankGameObject.name);
        Assert.True(console.SystemsBooted);
        Assert.Same(player, MonoSingleton<BattlefieldUnitsMgr>.Inst.PlayerObjectEntity.Proxy);
        Assert.Empty(MonoSingleton<BattlefieldMgr>.Inst.OtherTanks);
    }

    [Fact]
    public void DelayedStatesWaitUntilGameOverAppliesThemAndTheResultIsToldFromTheLocalSide()
    {
        BuildPlayerTankPrefab(Loader.TankPrefabLoader("Tank_LT01_Player"));
        BuildTankConsole();
        new GameObject("BattleGuide").AddComponent<BattleGuide>().CreatePlayer();
        EngineHost.Step();
        var battlefield = MonoSingleton<BattlefieldMgr>.Inst;
        var hit = new TankCoreData { ActorNr = 0, TotalHP = 1000, HP = 400, UpdateTimestamp = 1 };

        battlefield.UpdateBattleStateDelay(hit, 5f);
        EngineHost.Step();
        Assert.Equal(1000f, battlefield.PlayerTank.HP);
        battlefield.UpdateDelayingData();
        Assert.Equal(400f, battlefield.PlayerTank.HP);

        BattleResultStatus result = null;
        Messegers.Callback<BattleResultStatus> listener = status => result = status;
        Messenger<BattleResultStatus>.AddListener("GameOver", listener);
        try
        {
            MonoSingleton<GameRoomMgr>.Inst.CloseGame("{\"gameResult\":1,\"redTeamScore\":5,\"blueTeamScore\":2}");
        }
        finally
        {
            Messenger<BattleResultStatus>.RemoveListener("GameOver", listener);
        }

        Assert.True(BattlefieldMgr.IsGameOver);
        Assert.Equal(0, battlefield.LeftTime);
        Assert.Equal(5, result.TeammateScore);
        Assert.Equal(2, result.EnemyScore);
    }

    [Fact]
    public void ARootHandsTheLatestStreamOfItsIdentifierToItsEntitiesEvenWhenItStartsLater()
    {
        CommandProcessor.Execute(CommandStream.CreateParam("BattleTests.Mark", "Count", 3));
        Text early = AddMark("BattleTests.Mark");
        EngineHost.Step();
        Assert.Equal("3", early.text);

        CommandProcessor.Execute(CommandStream.CreateParam("BattleTests.Mark", "Count", 4));
        Assert.Equal("4", early.text);

        UnityEngine.Object.Destroy(early.transform.parent.gameObject);
        EngineHost.Step();
        Assert.False(CommandProcessor.RootExist("BattleTests.Mark"));
    }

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
    /// What the player's tank prefab holds: a rigid body, the hierarchy keeper with turret,
    /// barrel, muzzle, tracks, a wheel a side and centre of mass, the booter, the aiming target and the collision
    /// watcher.
    /// </summary>
    private static void BuildPlayerTankPrefab(GameObject prefab)
    {
        Transform model = Child(prefab.transform, "Model");
        Transform turret = Child(model, "Turret");
        Transform barrel = Child(turret, "Barrel");
        Transform barrelIn = Child(barrel, "BarrelIn");
        Transform barrelOut = Child(barrel, "BarrelOut");
        barrelOut.localPosition = new Vector3(0, 0, 3);

        var keeper = prefab.AddComponent<PlayerTankHierarchyKeeper>();
        keeper.Rigidbody = prefab.AddComponent<Rigidbody>();
        keeper.Root = prefab.transform;
        keeper.ModelRoot = model;
        keeper.Turrets = new[] { new TurretComponent { Turret = turret, Barrels = new[] { new BarrelComponent { Barrel = barrel, BarrelIn = barrelIn, BarrelOut = barrelOut } } } };
        keeper.COM = Child(prefab.transform, "COM");
        keeper.TrackRendererL = Track(model, "TrackL");
        keeper.TrackRendererR = Track(model, "TrackR");
        keeper.WheelCollidersL = new[] { Wheel(prefab.transform, "WheelL", -1.5f) };
        keeper.WheelCollidersR = new[] { Wheel(prefab.transform, "WheelR", 1.5f) };
        keeper.WheelTransformL = keeper.WheelTransformR = keeper.TrackBonesL = keeper.TrackBonesR = new Transform[0];
        keeper.UselessGearTransformL = keeper.UselessGearTransformR = new Transform[0];
        keeper.Booter = prefab.AddComponent<EntityBooter>();
        prefab.AddComponent<TargetTank>();
        prefab.AddComponent<TankCollisionDetecter>();
    }

    /// <summary>
    /// The battle scene's console: its systems beside it and the view's camera rig (pivot, camera
    /// parent, camera) below it.
    /// </summary>
    private static TankConsole BuildTankConsole()
    {
        var go = new GameObject("TankConsole");
        Child(Child(Child(go.transform, "Pivot"), "CameraParent"), "Camera").gameObject.AddComponent<Camera>();
        TankSystem[] systems =
        {
            go.AddComponent<TankControlSystem>(), go.AddComponent<TankViewSystem>(), go.AddComponent<TankTargetingSystem>(),
            go.AddComponent<TankFireCalibrateSystem>(), go.AddComponent<TankFireControlSystem>()
        };
        var console = go.AddComponent<TankConsole>();
        foreach (var system in systems)
        {
            system.Console = console;
        }
        return console;
    }

    private static Renderer Track(Transform model, string name)
    {
        var track = Child(model, name).gameObject.AddComponent<MeshRenderer>();
        track.sharedMaterial = new Material(Shader.Find("Standard"));
        return track;
    }

    private static WheelCollider Wheel(Transform tank, string name, float x)
    {
        Transform wheel = Child(tank, name);
        wheel.localPosition = new Vector3(x, 0, 0);
        return wheel.gameObject.AddComponent<WheelCollider>();
    }

    private static Transform Child(Transform parent, string name)
    {
        Transform child = new GameObject(name).transform;
        child.SetParent(parent, false);
        return child;
    }
}
