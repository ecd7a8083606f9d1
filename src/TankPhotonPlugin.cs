/*
 * Receives Photon events and connection callbacks and passes them on to the game's managers and to
 * static events. Awake registers the object for PUN's mono messages and subscribes OnEventHandler
 * to PhotonNetwork.OnEventCall, and OnDestroy removes both. OnEventHandler casts each payload by
 * its event code and dispatches it to a handler, several of which check that the target manager
 * exists before calling it. The PunBehaviour overrides raise public static events for any number
 * of listeners and also run single-slot handlers set through the Register methods, clearing them
 * after the matching outcome. The static ShowLog flag gates the debug logging in the handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Photon;
using UnityEngine;

/// <summary>
/// <see cref="PhotonTankNetwork"/>
/// </summary>
public partial class TankPhotonPlugin : PunBehaviour
{
    #region OnEvent

    /// <summary>
    /// Event codes must match the server; 0 appears both here and as PlayerJoinedBattlefieldCode.
    /// </summary>
    public const byte SyncActorNr = 0;

    private const byte PlayerJoinedBattlefieldCode = 0;
    private const byte PlayerLeaveBattlefieldCode = 1;
    private const byte PlayerJoinGameCode = 2;
    private const byte PlayerLeaveGameCode = 3;
    private const byte UpdatePlayerLoadStatusCode = 5;
    private const byte NotifyFireCode = 10;
    private const byte UpdateBattleStateCode = 11;
    private const byte ReviveBattleStateCode = 12;

    // 更新战局状态延时
    private const byte UpdateBattleStateDelayCode = 13;

    private const byte UpdatePlayerSceneReadyStateCode = 14;
    private const byte StartLoadBattlefieldCode = 15;
    private const byte ThrowInPropsCode = 20;
    private const byte ExtractInPropCode = 21;
    private const byte RejectPropCode = 22;
    private const byte ClearAllPropsCode = 23;
    private const byte DestroyBrokenCode = 24;
    private const byte DestroyBrokensCode = 25;
    private const byte DisplayDownAnimationCode = 26;
    private const byte DisplayDownAnimationsCode = 27;
    private const byte SyncServerTimeCode = 50;
    private const byte AlertCode = 60;
    private const byte ChatCode = 61;
    private const byte KillInfoCode = 62;
    private const byte SyncTimeDifferenceCode = 99;
    private const byte BattleIsOverCode = 100;

    #endregion

    public TankPhotonPlugin()
    {
    }

    /// <summary>
    /// Adds this object to mono message targets and subscribes to events; OnDestroy undoes both, so
    /// a reload does not call a destroyed object.
    /// </summary>
    private void Awake()
    {
        // Keeps the plugin across scene loads, so its event subscription and registered handlers
        // outlive any single scene.
        DontDestroyOnLoad(gameObject);
        // With lobby joining off, a successful connect stops at the master server, and
        // OnConnectedToMaster is the callback that follows it.
        PhotonNetwork.autoJoinLobby = false;
        // Runs before the OnEventCall subscription below, so it finishes before the first event
        // payload reaches OnEventHandler.
        TankTypes.Register();

        // The set is created only when absent; an existing set is kept and this object is added to
        // it, so other registered targets are not dropped.
        if (PhotonNetwork.SendMonoMessageTargets == null)
        {
            PhotonNetwork.SendMonoMessageTargets = new HashSet<GameObject>();
        }
        // Being in this set lets PUN's mono-message callbacks, such as OnJoinedRoom and
        // OnLeftRoom, reach the overrides in this class.
        PhotonNetwork.SendMonoMessageTargets.Add(this.gameObject);
        // 注册回调
        PhotonNetwork.OnEventCall += OnEventHandler;
    }

    private void OnDestroy()
    {
        // Guards the Remove, since the set may have been cleared to null after Awake.
        if (PhotonNetwork.SendMonoMessageTargets != null)
        {
            PhotonNetwork.SendMonoMessageTargets.Remove(this.gameObject);
        }
        // 取消回调
        PhotonNetwork.OnEventCall -= OnEventHandler;
    }

    /// <summary>
    /// Photon分发的网络消息
    /// </summary>
    /// <param name="eventCode"></param>
    /// <param name="content"></param>
    /// <param name="senderId"></param>
    private void OnEventHandler(byte eventCode, object content, int senderId)
    {
        // Each payload is cast to the type the server sends for that code; a mismatch throws an
        // InvalidCastException here. Unknown codes are ignored.
        switch (eventCode)
        {
            case PlayerJoinGameCode:
                // Join and scene-ready updates both carry an array of room records, one per
                // player.
                var datas = (TankGameData[]) content;
                PlayerJoinGame(datas);
                break;
            case PlayerLeaveGameCode:
                var actorNr = (int) content;
                PlayerLeaveGame(actorNr);
                break;
            case UpdatePlayerSceneReadyStateCode:
                datas = (TankGameData[]) content;
                UpdateGameState(datas);
                break;
            // The player is identified by senderId, the sender of the event, not by a field in the
            // payload; the payload is only the load stage.
            case UpdatePlayerLoadStatusCode:
                // 通知服务器玩家加载进度
                var data = (byte) content;
                UpdatePlayerSceneState(senderId, data);
                break;
            case StartLoadBattlefieldCode:
                // Battlefield loading and battlefield join carry a byte-keyed dictionary, while
                // leaving and state updates carry arrays of TankCoreData.
                var tankData = (Dictionary<byte, object>) content;
                StartLoadBattlefield(tankData);
                break;
            case PlayerJoinedBattlefieldCode:
                /* 玩家加入战局 */
                tankData = (Dictionary<byte, object>)content;
                PlayerJoinedBattlefiled(tankData);
                break;
            case PlayerLeaveBattlefieldCode:
                // 玩家离开战局 
                var tankDatas = (TankCoreData[]) content;
                PlayerLeaveBattlefiled(tankDatas);
                break;
            case UpdateBattleStateCode:
                // 更新战局状态
                tankDatas = (TankCoreData[]) content;
                // Applied at once; code 13 carries the same kind of array together with a delay.
                UpdateBattleState(tankDatas);
                break;
            case UpdateBattleStateDelayCode:
                // 延时
                var tankDataDynamics = (Dictionary<byte, object>) content;
                UpdateBattleStateDelay(tankDataDynamics);
                break;
            case ReviveBattleStateCode:
                // 复活
                var datas1 = (Dictionary<byte, object>)content;
                
                // Revive data arrives as a keyed dictionary and goes to PlayerRevive, not through
                // the array-based battle state path.
                PlayerRevive(datas1);
                break;
            case NotifyFireCode:
                var fireData = (Dictionary<byte, object>) content;
                Fire(fireData);
                break;
            case ThrowInPropsCode:
                // Props are cleared first, so a throw-in replaces all props instead of adding to
                // them.
                ClearAllProps();
                // The throw-in payload is an object array passed on uncast.
                PropThrowIn((object[]) content);
                break;
            // Extraction and rejection both remove the prop, so they share DestroyProp.
            case ExtractInPropCode:
            case RejectPropCode:
                var propData = (Dictionary<byte, object>) content;
                DestroyProp(propData);
                break;
            case ClearAllPropsCode:
                ClearAllProps();
                break;
            case DestroyBrokenCode:
                // Code 24 carries one int and code 25 an int array, for one or many objects.
                var mrCode = (int) content;
                DestroyBroken(mrCode);
                break;
            case DestroyBrokensCode:
                var mapObjData = (int[]) content;
                DestroyBrokens(mapObjData);
                break;
            case DisplayDownAnimationCode:
                var propPositionData = (Dictionary<byte, object>)content;
                PlayDownAnimation(propPositionData);
                break;
            case DisplayDownAnimationsCode:
                // The batch animation payload is keyed by int, unlike the byte-keyed dictionaries
                // of the other codes.
                var propPositionsData = (Dictionary<int, object>)content;
                PlayDownAnimations(propPositionsData);
                break;
            case SyncServerTimeCode:
                // The payload is an int, handed to SyncTime, which stores it as the battlefield's
                // game time.
                var time = (int) content;
                SyncTime(time);
                break;
            // Kill info and alerts share one handler, which switches on the broadcast type.
            case KillInfoCode:
            case AlertCode:
                var alertData = (Dictionary<byte, object>) content;
                ShowInfo(alertData);
                break;
            case ChatCode:
                alertData = (Dictionary<byte, object>) content;
                ShowChatMsg(alertData);
                break;
            // Code 99 carries the server's time only for logging; see FetchTimestamp.
            case SyncTimeDifferenceCode:
                var time4Diff = (int) content;
                FetchTimestamp(time4Diff);
                break;
            case BattleIsOverCode:
                // 战局结束
                string rankData = (string) content;
                GameOver(rankData);
                break;
        }
    }


    /// <summary>
    /// 玩家离开游戏
    /// </summary>
    /// <param name="actorNr"></param>
    private void PlayerLeaveGame(int actorNr)
    {
        if (ShowLog)
        {
            Debug.Log("PlayerLeaveGame : " + actorNr);
        }
        // Unlike the battlefield handlers, this one calls the room manager without an Exist check.
        MonoSingleton<GameRoomMgr>.Inst.OnLeaveGame(actorNr);
    }

    /// <summary>
    /// 服务器更新玩家加载场景状态
    /// 0:请求加载战斗场景、1:正在加载战斗场景、2:请求建模完成、3:建模完成可以开始、4.服务器时间
    /// </summary>
    private void UpdatePlayerSceneState(int senderId, byte content)
    {
        // An unknown sender is ignored.
        TankGameData data = MonoSingleton<GameRoomMgr>.Inst.GetTankGameData(senderId);
        if (data != null)
        {
            // Stores the raw stage byte, 0 to 4 per the codes listed above.
            data.IsAllLoaded = content;
            if (ShowLog)
            {
                Debug.Log("UpdatePlayerSceneState : " + data);
            }
        }
    }

    /// <summary>
    /// 更新战局状态
    /// </summary>
    /// <param name="datas"></param>
    private void UpdateBattleStateDelay(Dictionary<byte,object> datas)
    {
        // Key 255 holds the delay and key 1 the tank states; a missing key throws.
        float delay = (float) datas[(byte)255];
        if (ShowLog)
        {
            Debug.Log("UpdateBattleStateDelay : " + delay);
        }
        // Managers may not exist outside a battle scene, so each handler checks before use.
        if (MonoSingleton<BattlefieldMgr>.Exist())
        {
            // Key 1 is cast to the tank state array here and passed with the delay read from key
            // 255.
            MonoSingleton<BattlefieldMgr>.Inst.UpdateBattleStateDelay((TankCoreData[])datas[(byte)1], delay);
        }
    }

    /// <summary>
    /// Static because it uses no instance state; the throw-in case calls it before adding new
    /// props.
    /// </summary>
    private static void ClearAllProps()
    {
        if (ShowLog)
        {
            Debug.Log("ClearAllProps");
        }
        if (MonoSingleton<PropsMgr>.Exist())
        {
            MonoSingleton<PropsMgr>.Inst.ClearAllProps();
        }
    }

    /// <summary>
    /// 服务器时间，单位s
    /// </summary>
    /// <param name="time"></param>
    private void SyncTime(int time)
    {
        if (ShowLog)
        {
            Debug.Log("SyncTime : " + time + " " + Time.realtimeSinceStartup);
        }
        if (MonoSingleton<BattlefieldMgr>.Exist())
        {
            // The int payload is written directly as the battlefield's game time.
            MonoSingleton<BattlefieldMgr>.Inst.GameTime = time;
        }
    }

    private static void DestroyBroken(int index)
    {
        if (ShowLog)
        {
            Debug.Log("DestroyBroken : " + index);
        }
        if (MonoSingleton<BrokenMgr>.Exist())
        {
            // The int from event 24 is passed as the index of the object to destroy.
            MonoSingleton<BrokenMgr>.Inst.DestroyBroken(index);
        }
    }

    private static void FetchTimestamp(int serverTime)
    {
        if (ShowLog)
        {
            // Logs PUN's current server timestamp next to the value the server sent, for
            // comparison.
            Debug.Log(PhotonNetwork.ServerTimestamp + " " + serverTime);
        }
        // Only logs the server's value, then requests a fresh timestamp from Photon.
        PhotonNetwork.FetchServerTimestamp();
    }

    /// <summary>
    /// 支持延时消息
    /// </summary>
    /// <param name="datas"></param>
    private void ShowInfo(Dictionary<byte, object> datas)
    {
        // Zero means RegisterMsg skips its wait and shows the dialog at once.
        float delay = 0;
        // Key 255 is optional here; no key means show at once.
        if (datas.ContainsKey((byte)255))
        {
            delay = (float)datas[(byte)255];
        }

        // The coroutine runs on this object, which survives scene loads, so a delayed dialog still
        // appears after a scene change unless the object is destroyed.
        StartCoroutine(RegisterMsg(datas, delay));
    }

    private IEnumerator RegisterMsg(Dictionary<byte, object> datas,float delay)
    {
        if (delay > 0)
        {
            // Realtime wait, so pause or time scale does not hold back the dialog.
            yield return Yielders.GetWaitForSecondsRealtime(delay);
        }
        // The type is read from key 1 after any wait; a missing key or a non-byte value throws
        // inside the coroutine.
        var broadcastType = (byte)datas[(byte)1];
        // Types other than HangUp and Msg are ignored.
        switch (broadcastType)
        {
            case (TankBroadcastType.HangUp):
                // HangUp shows a fixed warning key; Msg below instead looks up the text of key 2
                // through LanguageManager.
                DialogPage.Show("Info", "HangUpWarning", "Ok", null, true, PageParam.Hash(new object[] { "pageName", "DialogPage_InGame" }));
                break;
            case (TankBroadcastType.Msg):
                DialogPage.Show("Info", LanguageManager.GetValue(datas[(byte)2].ToString()), "Ok", null, true, PageParam.Hash(new object[] { "pageName", "DialogPage_InGame" }));
                break;
        }
    }

    /// <summary>
    /// 战局结束
    /// </summary>
    /// <param name="content"></param>
    private void GameOver(string content)
    {
        if (ShowLog)
        {
            Debug.Log("GameOver : " + content);
        }
        // Delayed battle data is flushed before CloseGame, and each step runs only if its manager
        // exists, so a game over outside a battle scene still closes the room.
        if (MonoSingleton<BattlefieldMgr>.Exist())
        {
            // Delayed battle data is applied before the game closes, so final stats are included.
            MonoSingleton<BattlefieldMgr>.Inst.UpdateDelayingData();
        }

        if (MonoSingleton<GameRoomMgr>.Exist())
        {
            MonoSingleton<GameRoomMgr>.Inst.CloseGame(content);
        }
        
    }

    /// <summary>
    /// 聊天消息
    /// </summary>
    /// <param name="datas"></param>
    private static void ShowChatMsg(Dictionary<byte, object> datas)
    {
    }

    public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        // One-shot handlers fire at most once and are cleared, together with the pending join
        // handler, on either outcome.
        if (OneShot_CreateRoomFailedEvent != null)
        {
            // Runs the handler from RegisterPhotonCreateRoomFailedEvent, if one is set.
            OneShot_CreateRoomFailedEvent();
        }
        OneShot_CreateRoomFailedEvent = null;
        // The pending joined-game handler is dropped too.
        OneShot_JoinedGameEvent = null;
    }

    public static event Action<string> OnCustomAuthenticationFailedEvent;
    /// <summary>
    /// Forwards the debug message to listeners; no handler state is cleared here.
    /// </summary>
    public override void OnCustomAuthenticationFailed(string debugMessage)
    {
        if (OnCustomAuthenticationFailedEvent != null)
        {
            OnCustomAuthenticationFailedEvent(debugMessage);
        }
    }

    public static event Action<object[]> OnPhotonJoinRoomFailedEvent;
    public static event Action<object[]> OnPhotonRandomJoinFailedEvent;
    /// <summary>
    /// Random join failures reach only their static event; no single-slot handler is run or
    /// cleared.
    /// </summary>
    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        if (OnPhotonRandomJoinFailedEvent != null)
        {
            OnPhotonRandomJoinFailedEvent(codeAndMsg);
        }
    }

    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        // Assumes codeAndMsg has at least two entries.
        Debugger.LogFormat("OnPhotonJoinRoomFailed : {0} {1}", codeAndMsg[0], codeAndMsg[1]);

        // The public event runs before the single-slot handler, and both see the same failure.
        if (OnPhotonJoinRoomFailedEvent != null)
        {
            OnPhotonJoinRoomFailedEvent(codeAndMsg);
        }
        if (OneShot_JoinRoomFailedEvent != null)
        {
            OneShot_JoinRoomFailedEvent();
        }
        // The joined-game handler is cleared along with the failure handler after this failure.
        OneShot_JoinRoomFailedEvent = null;
        OneShot_JoinedGameEvent = null;
    }

    public static event Action OnJoinedRoomEvent;
    public static event Action OnLeftRoomEvent;
    /// <summary>
    /// Listeners of the static event run before the room manager's OnDisconnect, whether this was
    /// called by PUN or by OnDisconnectedFromPhoton.
    /// </summary>
    public override void OnLeftRoom()
    {
        if (OnLeftRoomEvent != null)
        {
            OnLeftRoomEvent();
        }
        if (MonoSingleton<GameRoomMgr>.Exist())
        {
            MonoSingleton<GameRoomMgr>.Inst.OnDisconnect();
        }
    }

    public override void OnJoinedLobby()
    {
        // Only logs.
        Debugger.Log("OnJoinedLobby");
    }

    public override void OnJoinedRoom()
    {
        Debugger.Log("OnJoinedRoom");
        // Only the public event fires here; no single-slot handler runs on join.
        if (OnJoinedRoomEvent != null)
        {
            OnJoinedRoomEvent();
        }
    }

    public override void OnPhotonMaxCccuReached()
    {
        // Only logged as an error; no event is raised and no handler state changes.
        Debug.LogError("OnPhotonMaxCccuReached");
    }

    public static event Action OnDisconnectedFromPhotonEvent;
    public override void OnDisconnectedFromPhoton()
    {
        Debugger.Log("OnDisconnectedFromPhoton");

        if (OnDisconnectedFromPhotonEvent != null)
        {
            // Disconnect listeners run before the left-room listeners that follow.
            OnDisconnectedFromPhotonEvent();
        }
        // A disconnect also runs the left-room path, so room cleanup happens once from one place.
        OnLeftRoom();
    }

    public override void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        Debugger.Log("OnFailedToConnectToPhoton Cause: " + cause);
        // Mirrors OnConnectedToMaster: the failure handler runs, then both the failure and success
        // handlers are cleared.
        if (OneShot_FailedConnectToPhotonEvent != null)
        {
            OneShot_FailedConnectToPhotonEvent();
        }
        OneShot_FailedConnectToPhotonEvent = null;
        OneShot_ConnectedToMasterEvent = null;
    }

    private static event Action OneShot_FailedConnectToPhotonEvent;

    public static event Action OnConnectedToMasterEvent;
    private static event Action OneShot_JoinedGameEvent;
    private static event Action OneShot_ConnectedToMasterEvent;
    /// <summary>
    /// On success the failure handler is dropped, so only one of the pair ever runs.
    /// </summary>
    public override void OnConnectedToMaster()
    {
        Debugger.Log("OnConnectedToMaster");
        // The public event fires before the single-slot success handler.
        if (OnConnectedToMasterEvent != null)
        {
            OnConnectedToMasterEvent();
        }
        if (OneShot_ConnectedToMasterEvent != null)
        {
            OneShot_ConnectedToMasterEvent();
        }
        // Clearing both slots means a later failure cannot run a stale handler from this connect
        // attempt.
        OneShot_ConnectedToMasterEvent = null;
        OneShot_FailedConnectToPhotonEvent = null;
    }

    public static event Action<PhotonPlayer> OnMasterClientSwitchedEvent;
    public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        // The switched-master, connected and disconnected callbacks below only forward the player
        // to their static events.
        if (OnMasterClientSwitchedEvent != null)
        {
            OnMasterClientSwitchedEvent(newMasterClient);
        }
    }

    public static event Action<PhotonPlayer> OnPhotonPlayerConnectedEvent;
    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        if (OnPhotonPlayerConnectedEvent != null)
        {
            OnPhotonPlayerConnectedEvent(newPlayer);
        }
    }

    public static event Action<PhotonPlayer> OnPhotonPlayerDisconnectedEvent;
    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (OnPhotonPlayerDisconnectedEvent != null)
        {
            OnPhotonPlayerDisconnectedEvent(otherPlayer);
        }
    }

    private static event Action OneShot_CreateRoomFailedEvent;
    /// <summary>
    /// Registering replaces any previous handler rather than adding to it.
    /// </summary>
    public static void RegisterPhotonCreateRoomFailedEvent(Action action)
    {
        // Plain assignment, so passing null removes a pending handler.
        OneShot_CreateRoomFailedEvent = action;
    }

    private static event Action OneShot_JoinRoomFailedEvent;
    public static void RegisterPhotonJoinRoomFailedEvent(Action action)
    {
        OneShot_JoinRoomFailedEvent = action;
    }

    public static void RegisterFailedToConnectToPhotonEvent(Action action)
    {
        // Sets the failure slot of the connect pair; RegisterConnectedToMasterEvent sets the
        // success slot, and both are cleared whichever outcome comes first.
        OneShot_FailedConnectToPhotonEvent = action;
    }

    public static void RegisterJoinedGameEvent(Action action)
    {
        // Cleared when room creation or joining fails.
        OneShot_JoinedGameEvent = action;
    }

    public static void RegisterConnectedToMasterEvent(Action action)
    {
        OneShot_ConnectedToMasterEvent = action;
    }

    /// <summary>
    /// Static and off by default, so one switch controls the logging of the event handlers.
    /// </summary>
    public static bool ShowLog = false;
}
