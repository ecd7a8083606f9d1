using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public partial class TankPhotonPlugin
{
    /// <summary>
    /// 玩家加入游戏
    /// When this client is among the players, the room's settings are read from its properties
    /// and the pending join handler runs once.
    /// </summary>
    private void PlayerJoinGame(TankGameData[] datas)
    {
        GameRoomMgr roomMgr = MonoSingleton<GameRoomMgr>.Inst;
        bool joinedMyself = false;
        foreach (TankGameData data in datas)
        {
            if (ShowLog)
            {
                Debug.Log("PlayerJoinGame : " + data);
            }
            if (data.ActorNr == PhotonNetwork.player.ID)
            {
                joinedMyself = true;
                ReadRoomSettings(roomMgr);
            }
            roomMgr.StartCoroutine(roomMgr.OnJoinedGame(data));
        }
        if (joinedMyself)
        {
            if (OneShot_JoinedGameEvent != null)
            {
                OneShot_JoinedGameEvent();
            }
            OneShot_JoinedGameEvent = null;
        }
    }

    /// <summary>
    /// Room properties as PhotonConnect and PhotonHelper create them: M mode, GT and OT game and
    /// overtime in ms, IV invincibility in ms, FB 1 for a friendly battle.
    /// </summary>
    private static void ReadRoomSettings(GameRoomMgr roomMgr)
    {
        Room room = PhotonNetwork.room;
        Hashtable properties = room.CustomProperties;
        roomMgr.RoomName = room.Name;
        roomMgr.MaxPlayers = room.MaxPlayers;
        roomMgr.GameMode = (GameMode)Convert.ToByte(properties["M"]);
        roomMgr.MaxGameTime = Convert.ToInt32(properties["GT"]);
        roomMgr.OvertimeTime = Convert.ToInt32(properties["OT"]);
        roomMgr.Invincibility = Convert.ToInt32(properties["IV"]);
        roomMgr.IsFriendlyBattle = Convert.ToByte(properties["FB"]) == 1;
    }

    /// <summary>
    /// 更新玩家场景状态
    /// </summary>
    private static void UpdateGameState(TankGameData[] datas)
    {
        foreach (TankGameData data in datas)
        {
            if (ShowLog)
            {
                Debug.Log("UpdateGameState : " + data);
            }
            MonoSingleton<GameRoomMgr>.Inst.UpdateGameState(data);
        }
    }

    /// <summary>
    /// 开始加载战场
    /// Key 1 holds the terrain (byte) and key 2 whether the game is already in overtime (bool).
    /// </summary>
    private static void StartLoadBattlefield(Dictionary<byte, object> datas)
    {
        TerrainName terrainName = (TerrainName)(byte)datas[(byte)1];
        bool inOverTime = (bool)datas[(byte)2];
        GameRoomMgr roomMgr = MonoSingleton<GameRoomMgr>.Inst;
        roomMgr.StartCoroutine(roomMgr.StartLoadBattlefield(terrainName, inOverTime));
    }

    /// <summary>
    /// 玩家进入战场
    /// Key 1 holds the tank's state and key 2 its birth point. The first tank to join makes the
    /// battlefield, in the battle's active scene, if the battle scene has not made it yet.
    /// </summary>
    private static void PlayerJoinedBattlefiled(Dictionary<byte, object> datas)
    {
        TankCoreData data = (TankCoreData)datas[(byte)1];
        BirthPoint birthPoint = (BirthPoint)datas[(byte)2];
        if (ShowLog)
        {
            Debug.Log("PlayerJoinedBattlefiled : " + data);
        }
        MonoSingleton<BattlefieldMgr>.Inst.OnJoinedBattlefield(data, birthPoint);
    }

    /// <summary>
    /// 玩家离开战场: the states of the tanks that left.
    /// </summary>
    private static void PlayerLeaveBattlefiled(TankCoreData[] datas)
    {
        if (ShowLog)
        {
            Debug.Log("PlayerLeaveBattlefiled : " + datas.Length);
        }
        UpdateBattleState(datas);
    }

    private static void UpdateBattleState(TankCoreData[] datas)
    {
        if (MonoSingleton<BattlefieldMgr>.Exist())
        {
            foreach (TankCoreData data in datas)
            {
                MonoSingleton<BattlefieldMgr>.Inst.UpdateBattleState(data);
            }
        }
    }

    /// <summary>
    /// 复活
    /// Key 1 holds the revived tank's state and key 2 its birth point; the tank is put there before
    /// the state brings it back.
    /// </summary>
    private static void PlayerRevive(Dictionary<byte, object> datas)
    {
        TankCoreData data = (TankCoreData)datas[(byte)1];
        BirthPoint birthPoint = (BirthPoint)datas[(byte)2];
        if (ShowLog)
        {
            Debug.Log("PlayerRevive : " + data);
        }
        if (MonoSingleton<BattlefieldMgr>.Exist())
        {
            PhotonTank tank = MonoSingleton<BattlefieldMgr>.Inst.GetTank(data.ActorNr);
            if (tank != null)
            {
                tank.UpdateActionBridge(birthPoint, true);
            }
            MonoSingleton<BattlefieldMgr>.Inst.UpdateBattleState(data);
        }
    }

    /// <summary>
    /// 开火
    /// Content as TankAgent_Online.RaiseEvent_Fire sends it. Only mirrors replay the shot; the
    /// tank that fired has shown it already. A hit is told to the battlefield's listeners.
    /// </summary>
    private static void Fire(Dictionary<byte, object> datas)
    {
        int actorNr = (int)datas[(byte)PhotonEventContent.ActorNr];
        if (ShowLog)
        {
            Debug.Log("Fire : " + actorNr);
        }
        if (!MonoSingleton<BattlefieldMgr>.Exist())
        {
            return;
        }
        PhotonTank tank = MonoSingleton<BattlefieldMgr>.Inst.GetTank(actorNr);
        if (tank == null || !tank.IsMirror)
        {
            return;
        }
        Dictionary<byte, object> hitContent = datas.ContainsKey((byte)PhotonEventContent.TargetNo) ? datas : null;
        tank.Fire((Vector3)datas[(byte)PhotonEventContent.FirePos], (Quaternion)datas[(byte)PhotonEventContent.FireRot], (Vector3)datas[(byte)PhotonEventContent.FireForce], hitContent);
        if (hitContent != null)
        {
            MonoSingletonAC<BattlefiledMsgBroadcaster>.Inst.BroadcasterAttackEvent(actorNr, (int)hitContent[(byte)PhotonEventContent.TargetNo], hitContent);
        }
    }

    /// <summary>
    /// 投放道具
    /// </summary>
    private static void PropThrowIn(object[] props)
    {
        if (ShowLog)
        {
            Debug.Log("PropThrowIn : " + props.Length);
        }
        if (MonoSingleton<PropsMgr>.Exist())
        {
            MonoSingleton<PropsMgr>.Inst.UpdateProps(props);
        }
    }

    /// <summary>
    /// A prop collected or rejected: key 1 holds its id, as PropObj.CollectProp sends it.
    /// </summary>
    private static void DestroyProp(Dictionary<byte, object> datas)
    {
        byte id = (byte)datas[(byte)1];
        if (ShowLog)
        {
            Debug.Log("DestroyProp : " + id);
        }
        if (MonoSingleton<PropsMgr>.Exist())
        {
            MonoSingleton<PropsMgr>.Inst.DestroyProp(id);
        }
    }

    private static void DestroyBrokens(int[] indexs)
    {
        if (ShowLog)
        {
            Debug.Log("DestroyBrokens : " + indexs.Length);
        }
        if (MonoSingleton<BrokenMgr>.Exist())
        {
            MonoSingleton<BrokenMgr>.Inst.DestroyBrokens(indexs);
        }
    }

    /// <summary>
    /// Key 1 holds the index and key 2 the target rotation, as DownMgr.Play sends them.
    /// </summary>
    private static void PlayDownAnimation(Dictionary<byte, object> datas)
    {
        int index = (int)datas[(byte)1];
        if (ShowLog)
        {
            Debug.Log("PlayDownAnimation : " + index);
        }
        if (MonoSingleton<DownMgr>.Exist())
        {
            MonoSingleton<DownMgr>.Inst.Play(index, (Quaternion)datas[(byte)2]);
        }
    }

    private static void PlayDownAnimations(Dictionary<int, object> datas)
    {
        if (ShowLog)
        {
            Debug.Log("PlayDownAnimations : " + datas.Count);
        }
        if (MonoSingleton<DownMgr>.Exist())
        {
            MonoSingleton<DownMgr>.Inst.PlayDownAnimations(datas);
        }
    }
}
