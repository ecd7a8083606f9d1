/*
 * Runs the battle flow over Photon with the shipped Android assets. Each test gets an engine
 * rooted at the repository's Assets folder, the copied bundles and a TankPhotonPlugin object. The
 * tests check three things: the sample tanks give a usable combat power for matchmaking, a
 * common-mode battle request ends in a full, closed room with its scenes and pages loaded, and the
 * PlayerJoinGame event is acted on only once it names this client. Dispose disconnects and clears
 * the static hooks the tests set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Messegers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// xUnit runs tests of one collection one at a time, which these tests need because they share the
/// engine and static state.
/// </summary>
[Collection("Engine")]
public class PhotonTests : IDisposable
{
    private readonly string _root = TestHost.StartEngine(Path.Combine(TestHost.RepoRoot(), "Assets"));

    public PhotonTests()
    {
        TestHost.CopyShipped("Android", Application.persistentDataPath);
        TestHost.LoadBundles();
        new GameObject("TankPhotonPlugin").AddComponent<TankPhotonPlugin>();
    }

    public void Dispose()
    {
        TestHost.DisconnectPhoton();
        EngineHost.SceneBuilder = null;
        PageMgr.PageLoader = null;
        PageMgr.UIParent = null;
        BattleSetting.PrepareBattle(GameMode.Unknown, ActMode.None, false);
        TestHost.StopEngine(_root);
    }

    // Each sample tank's combat power is a finite positive number, so the match factor counts it.
    [Fact]
    public void EachSampleTanksCombatPowerIsFinitePositiveAndRaisesItsMatchFactor()
    {
        foreach (int tank in new[] { 1, 2 })
        {
            float power = TankAttrMgr.Inst.CalcTankCombatPower(tank);

            // power > 0 is also false for NaN, so this check rejects NaN as well as zero, negative
            // values and infinity.
            Assert.True(power > 0 && !float.IsInfinity(power), "tank " + tank + ": " + power);
            Assert.True(CfgDataCollection.GetPvpMathcCfgData(true).CalcPlayerMatchFactor(tank, 0, power, ActMode.None) > 0);
        }
    }

    [Fact]
    public void BattleRequestCreatesTheMatchRoomWhosePluginSeatsTheAIItAsksForAndLoadsTheBattle()
    {
        MonoSingleton<Server>.Inst.HandResponse("{\"method\":\"UpdateProfile\",\"data\":{\"id\":1001,\"UserAlias\":\"Tanker\","
            + "\"OwnedTank\":\"[1]\",\"BattleRecord\":\"{\\\"TTR_BT\\\":1,\\\"TTR_S\\\":4}\"}}");
        Identifys.UserId = "1001";
        MonoSingleton<XLuaEnvManager>.Inst.LoadMainSctipt();
        UnityEngine.Object.FindObjectOfType<TankPhotonPlugin>().gameObject.AddComponent<PhotonConnect>();
        PageMgr.PageLoader = Loader.UIPrefabLoader;
        PageMgr.UIParent = new GameObject("Canvas", typeof(RectTransform)).transform;
        EngineHost.SceneBuilder = Player.Program.BuildScene;

        BattleEntrance.EnterCommonMode();
        // The request creates the room, so this client is expected to be its master.
        TestHost.StepUntil(() => PhotonNetwork.inRoom);
        Room room = PhotonNetwork.room;
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.Equal(6, room.MaxPlayers);
        // TID is 1, the same number as the only tank in OwnedTank.
        Assert.Equal((byte)1, PhotonNetwork.player.CustomProperties["TID"]);
        Assert.True(PageMgr.IsPageActice("PopPage_VersusPage"));
        TestHost.StepUntil(() => SceneManager.GetSceneByName("Level4").isLoaded);

        GameRoomMgr roomMgr = MonoSingleton<GameRoomMgr>.Inst;
        // The room's AI property is a JSON list of objects. Once both sides are sorted, their X0
        // values must equal exactly the AiIDs of the AI tank data.
        var asked = ((List<object>)MiniJSON.Json.Deserialize((string)room.CustomProperties["AI"])).Cast<Dictionary<string, object>>();
        Assert.Equal(asked.Select(ai => Convert.ToInt32(ai["X0"])).OrderBy(id => id),
            roomMgr.AllTankGameDatas().Where(data => data.IsAI == 1).Select(data => data.AiID).OrderBy(id => id));
        // Six tanks, three of them in this player's camp, match the room's MaxPlayers of 6. The
        // room must then be closed and the game started.
        Assert.Equal(6, roomMgr.AllTankGameDatas().Count);
        Assert.Equal(3, roomMgr.AllTankGameDatas().Count(data => data.Camp == (byte)roomMgr.MyCamp));
        Assert.False(room.IsOpen);
        Assert.True(roomMgr.GameStarted);
        Assert.Equal((TerrainName)room.CustomProperties["T"], roomMgr.TerrainName);
        Assert.True(SceneManager.GetSceneByName("Level3").isLoaded);
        // Level3 and the terrain scene named by the room's T property must both be loaded.
        Assert.True(SceneManager.GetSceneByName(roomMgr.TerrainName.ToString()).isLoaded);
        Assert.True(PageMgr.IsPageActice("BattlePage"));
        Assert.Equal(6, MonoSingleton<BattlefieldMgr>.Inst.AllTanks.Count());
        Assert.Equal(PhotonNetwork.player.ID, MonoSingleton<BattlefieldMgr>.Inst.PlayerTank.ActorNr);
    }

    [Fact]
    public void JoinGameEventStoresThePlayersAndTakesTheRoomOnceThisClientIsAmongThem()
    {
        // Prepares a Melee battle with the last two arguments set to true; IsFriendlyBattle is
        // asserted true at the end.
        BattleSetting.PrepareBattle(GameMode.Melee, ActMode.None, true, true);
        PhotonNetwork.ConnectToMaster("127.0.0.1", 5055, string.Empty, string.Empty);
        TestHost.StepUntil(() => PhotonNetwork.connectionStateDetailed == ClientState.ConnectedToMaster);
        // GameRoomMgr reads these room properties back once this client joins the game: M becomes
        // GameMode and GT becomes MaxGameTime (180000).
        PhotonNetwork.CreateRoom("TK_4242", new RoomOptions
        {
            MaxPlayers = 2,
            CustomRoomProperties = new Hashtable { { "M", GameMode.Melee }, { "GT", 180000 }, { "OT", 60000 }, { "IV", 3000 }, { "FB", (byte)1 } }
        }, null);
        TestHost.StepUntil(() => PhotonNetwork.inRoom);
        GameRoomMgr roomMgr = MonoSingleton<GameRoomMgr>.Inst;
        // Receivers All delivers each event to the raising client too, which is how the test
        // reaches its own plugin.
        var toAll = new RaiseEventOptions { Receivers = ReceiverGroup.All };
        int joined = 0;
        int shown = 0;
        Callback listener = () => shown++;
        TankPhotonPlugin.RegisterJoinedGameEvent(() => joined++);
        Messenger.AddListener("OnPlayerJoinedGame", listener);
        try
        {
            // Actor 99 is not this client, so no join callback, no broadcast and no room name may
            // follow yet.
            PhotonNetwork.RaiseEvent(TankEventCode.PlayerJoinGame, new[] { new TankGameData { ActorNr = 99, Camp = 1 } }, true, toAll);
            EngineHost.Run(3);
            Assert.Equal(0, joined);
            Assert.Equal(0, shown);
            Assert.Equal(string.Empty, roomMgr.RoomName);

            var mine = new TankGameData { ActorNr = PhotonNetwork.player.ID, Camp = 2 };
            PhotonNetwork.RaiseEvent(TankEventCode.PlayerJoinGame, new[] { mine }, true, toAll);
            // The same event is sent twice. The join callback must fire only once, while
            // OnPlayerJoinedGame may be broadcast more than once.
            PhotonNetwork.RaiseEvent(TankEventCode.PlayerJoinGame, new[] { mine }, true, toAll);
            EngineHost.Run(3);
        }
        finally
        {
            Messenger.RemoveListener("OnPlayerJoinedGame", listener);
        }

        Assert.Equal(1, joined);
        Assert.True(shown > 0);
        // Two entries: actor 99 from the first event was stored even though it did not trigger the
        // join, and this client's entry is stored once although it was sent twice.
        Assert.Equal(2, roomMgr.AllTankGameDatas().Count);
        // Camp 2 in this client's data is read back as Camp.Red.
        Assert.Equal(Camp.Red, roomMgr.MyCamp);
        Assert.Equal("TK_4242", roomMgr.RoomName);
        Assert.Equal(GameMode.Melee, roomMgr.GameMode);
        Assert.Equal(180000, roomMgr.MaxGameTime);
        Assert.True(roomMgr.IsFriendlyBattle);
    }
}
