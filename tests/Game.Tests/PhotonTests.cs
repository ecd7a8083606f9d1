using System;
using System.IO;
using Messegers;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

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

            Assert.True(power > 0 && !float.IsInfinity(power), "tank " + tank + ": " + power);
            Assert.True(CfgDataCollection.GetPvpMathcCfgData(true).CalcPlayerMatchFactor(tank, 0, power, ActMode.None) > 0);
        }
    }

    [Fact]
    public void BattleRequestFindsNoRoomSoCreatesTheMatchRoomAndWaitsThereForTheServer()
    {
        MonoSingleton<Server>.Inst.HandResponse("{\"method\":\"UpdateProfile\",\"data\":{\"id\":1001,\"UserAlias\":\"Tanker\","
            + "\"OwnedTank\":\"[1]\",\"BattleRecord\":\"{\\\"TTR_BT\\\":1,\\\"TTR_S\\\":4}\"}}");
        Identifys.UserId = "1001";
        MonoSingleton<XLuaEnvManager>.Inst.LoadMainSctipt();
        UnityEngine.Object.FindObjectOfType<TankPhotonPlugin>().gameObject.AddComponent<PhotonConnect>();
        PageMgr.PageLoader = Loader.UIPrefabLoader;
        PageMgr.UIParent = new GameObject("Canvas", typeof(RectTransform)).transform;

        BattleEntrance.EnterCommonMode();
        TestHost.StepUntil(() => PhotonNetwork.inRoom);
        EngineHost.Run(10);

        Room room = PhotonNetwork.room;
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.Equal(6, room.MaxPlayers);
        Assert.Equal(GameMode.TeamBattle_3V3, room.CustomProperties["M"]);
        Assert.Equal((byte)0, room.CustomProperties["TC"]);
        Assert.Equal((byte)1, PhotonNetwork.player.CustomProperties["TID"]);
        Assert.Equal("Tanker", PhotonNetwork.player.NickName);
        Assert.False(MonoSingleton<GameRoomMgr>.Inst.GameStarted);
        Assert.True(PageMgr.IsPageActice("PopPage_VersusPage"));
    }

    [Fact]
    public void JoinGameEventStoresThePlayersAndTakesTheRoomOnceThisClientIsAmongThem()
    {
        BattleSetting.PrepareBattle(GameMode.Melee, ActMode.None, true, true);
        PhotonNetwork.ConnectToMaster("127.0.0.1", 5055, string.Empty, string.Empty);
        TestHost.StepUntil(() => PhotonNetwork.connectionStateDetailed == ClientState.ConnectedToMaster);
        PhotonNetwork.CreateRoom("TK_4242", new RoomOptions
        {
            MaxPlayers = 2,
            CustomRoomProperties = new Hashtable { { "M", GameMode.Melee }, { "GT", 180000 }, { "OT", 60000 }, { "IV", 3000 }, { "FB", (byte)1 } }
        }, null);
        TestHost.StepUntil(() => PhotonNetwork.inRoom);
        GameRoomMgr roomMgr = MonoSingleton<GameRoomMgr>.Inst;
        var toAll = new RaiseEventOptions { Receivers = ReceiverGroup.All };
        int joined = 0;
        int shown = 0;
        Callback listener = () => shown++;
        TankPhotonPlugin.RegisterJoinedGameEvent(() => joined++);
        Messenger.AddListener("OnPlayerJoinedGame", listener);
        try
        {
            PhotonNetwork.RaiseEvent(TankEventCode.PlayerJoinGame, new[] { new TankGameData { ActorNr = 99, Camp = 1 } }, true, toAll);
            EngineHost.Run(3);
            Assert.Equal(0, joined);
            Assert.Equal(0, shown);
            Assert.Equal(string.Empty, roomMgr.RoomName);

            var mine = new TankGameData { ActorNr = PhotonNetwork.player.ID, Camp = 2 };
            PhotonNetwork.RaiseEvent(TankEventCode.PlayerJoinGame, new[] { mine }, true, toAll);
            PhotonNetwork.RaiseEvent(TankEventCode.PlayerJoinGame, new[] { mine }, true, toAll);
            EngineHost.Run(3);
        }
        finally
        {
            Messenger.RemoveListener("OnPlayerJoinedGame", listener);
        }

        Assert.Equal(1, joined);
        Assert.True(shown > 0);
        Assert.Equal(2, roomMgr.AllTankGameDatas().Count);
        Assert.Equal(Camp.Red, roomMgr.MyCamp);
        Assert.Equal("TK_4242", roomMgr.RoomName);
        Assert.Equal(GameMode.Melee, roomMgr.GameMode);
        Assert.Equal(180000, roomMgr.MaxGameTime);
        Assert.True(roomMgr.IsFriendlyBattle);
    }
}
