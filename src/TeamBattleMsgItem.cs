/*
 * Team chat entry inviting members to a friendly battle room. SetUp stores the room name, server
 * address, host client id and expiry. About twice a second, Update refreshes the remaining time,
 * the member count text and whether joining is possible, and handles expiry. ClickButton uses the
 * IsMe and CanJoin values those methods keep to either join the room or show a tip.
 */
using LeanCloud.Realtime;
using UnityEngine;
using UIBinding;

public sealed class TeamBattleMsgItem : ChatTextMsgItem
{
    /// <summary>
    /// Expiry as a millisecond server timestamp; the countdown and the expiry checks compare
    /// against it.
    /// </summary>
    private long _expireAt;
    private GameMode _gameMode;
    private string _hostName;
    /// <summary>
    /// Set only by Update while the local player is in this room, so it reflects hosting as of the
    /// last in-room refresh.
    /// </summary>
    private bool _isHost;
    private float _lastUpdateTime;
    private string _roomName;
    private string _serverAddress;

    private readonly Property<string> _privateLeftTimeProperty = new Property<string>();

    public string LeftTime
    {
        get { return _privateLeftTimeProperty.GetValue(); }
        set { _privateLeftTimeProperty.SetValue(value); }
    }

    public void ClickButton()
    {
        if (IsMe)
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("CantChallengeSelf"), Color.red);
        }
        else
        {
            // CanJoin holds only when Photon is disconnected. When it is false and the player is
            // already in a room, a tip asks them to leave first; otherwise nothing happens.
            if (CanJoin)
            {
                TeamProcessor.JoinFriendlyBatttle(_roomName, _serverAddress);
            }
            else
            {
                if (MonoSingleton<GameRoomMgr>.Inst.InRoom)
                {
                    MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("LeaveFriendlyBattleFirst"), Color.red);
                }
            }
        }
    }

    public void SetUp(BattleTextMessage msg)
    {
        Visible = true;

        // 避免post text message变成浏览时重复加载
        if (!string.IsNullOrEmpty(msg.Id) && MsgId == msg.Id) return;

        MsgId = msg.Id;
        IsVip = msg.IsVip;
        TeamTitle = LocalizeUtils.GetTeamTitle(msg.Title);
        _expireAt = msg.ExpireAt;
        _gameMode = (GameMode)msg.GameMode;
        _roomName = msg.RoomName;
        _serverAddress = msg.ServerAddress;
        _hostName = msg.FromClientId;

        Msg = LanguageManager.GetValue("BattleWithMe", LocalizeUtils.GetGameMode(_gameMode));
        // Matches only when the client id is exactly the local user's client id.
        IsMe = _hostName == AV.GetClientId(UserProfile.Inst.id);
        Alias = IsMe ? LanguageManager.GetValue("YOU") : msg.SendAlias;
        // The remaining milliseconds are divided by 1000 before formatting; a past expiry passes a
        // negative number of seconds.
        LeftTime = MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + TimeFormatter.FormatTime((_expireAt - MonoSingleton<TimeManager>.Inst.ServerTimestamp_MS) / 1000d, TimeFormatter.TimeUnitType.t1);
    }

    public void Update()
    {
        if (UnityEngine.Time.time - _lastUpdateTime > 0.5f)
        {
            _lastUpdateTime = UnityEngine.Time.time;
            LeftTime = MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + TimeFormatter.FormatTime((_expireAt - MonoSingleton<TimeManager>.Inst.ServerTimestamp_MS) / 1000d ,TimeFormatter.TimeUnitType.t1);
            // Once expired, a player not in this room has the message removed from the handler. A
            // player still waiting in this room sees it cancelled if they are the host. Both cases
            // return early, while an expired room that is no longer waiting falls through to the
            // normal refresh.
            if (MonoSingleton<TimeManager>.Inst.ServerTimestamp_MS > _expireAt)
            {
                if (!MonoSingleton<GameRoomMgr>.Inst.InRoom ||
                    (MonoSingleton<GameRoomMgr>.Inst.InRoom && MonoSingleton<GameRoomMgr>.Inst.RoomName != _roomName))
                {
                    MonoSingletonAC<TeamMessageHandler>.Inst.RemoveBattleMessage(_roomName);
                    return;
                }

                if (MonoSingleton<GameRoomMgr>.Inst.InRoom &&
                    MonoSingleton<GameRoomMgr>.Inst.RoomName == _roomName &&
                    MonoSingleton<GameRoomMgr>.Inst.IsWating)
                {
                    if (_isHost)
                    {
                        TeamProcessor.CancelTeamBattle(_roomName);
                    }
                    return;
                }
            }
            if (MonoSingleton<GameRoomMgr>.Inst.InRoom)
            {
                if (MonoSingleton<GameRoomMgr>.Inst.RoomName == _roomName)
                {
                    // Inside this room the count is live; for example, three tanks in a
                    // four-player room shows "3/4".
                    BattleMembers = string.Format("{0}/{1}", MonoSingleton<GameRoomMgr>.Inst.AllTankGameDatas().Count,
                        MonoSingleton<GameRoomMgr>.Inst.MaxPlayers);
                    if (_hostName == AV.GetClientId(UserProfile.Inst.id))
                    {
                        _isHost = true;
                    }
                    else
                    {
                        _isHost = false;
                    }
                }
                else
                {
                    var prop = MonoSingletonAC<TeamMessageHandler>.Inst.GetBattleProperty(_roomName);
                    // For other rooms the handler's cached text is used. When there is none, it
                    // falls back to "1/" plus the mode's player count.
                    BattleMembers = prop ?? "1/" + GameModeExtend.GetPlayerNumber(_gameMode);
                }
            }
            else
            {
                // When not in any room but this room is still the current battle, the battle is
                // removed and the refresh stops before CanJoin is updated.
                if (TeamProcessor.CurrentBattleId == _roomName)
                {
                    TeamProcessor.RemoveTeamBattle(_roomName);
                    return;
                }
                var prop = MonoSingletonAC<TeamMessageHandler>.Inst.GetBattleProperty(_roomName);
                BattleMembers = prop ?? "1/" + GameModeExtend.GetPlayerNumber(_gameMode);
            }
            CanJoin = PhotonNetwork.connectionState == ConnectionState.Disconnected;
        }
    }

    private readonly Property<string> _privateSendTimeProperty = new Property<string>();

    public string SendTime
    {
        get { return _privateSendTimeProperty.GetValue(); }
        set { _privateSendTimeProperty.SetValue(value); }
    }

    private readonly Property<string> _privateBattleMembersProperty = new Property<string>();

    public string BattleMembers
    {
        get { return _privateBattleMembersProperty.GetValue(); }
        set { _privateBattleMembersProperty.SetValue(value); }
    }

    private readonly BoolProperty _privateCanJoinProperty = new BoolProperty();

    public bool CanJoin
    {
        get { return _privateCanJoinProperty.GetValue(); }
        set { _privateCanJoinProperty.SetValue(value); }
    }
}
