using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The running battle: the tanks on the field by actor number, the battle states the server (or the
/// offline battle) sends, the game clock and the end of the game. It lives in the battle's scene,
/// so a new battle starts with a new one.
/// </summary>
public class BattlefieldMgr : MonoSingleton<BattlefieldMgr>
{
    /// <summary>
    /// Set when the battle closes; shots fired after it hit nobody.
    /// </summary>
    public static bool IsGameOver { get; private set; }

    private readonly Dictionary<int, PhotonTank> _tanks = new Dictionary<int, PhotonTank>();
    private readonly List<PhotonTank> _otherTanks = new List<PhotonTank>();
    private readonly List<DelayedState> _delayedStates = new List<DelayedState>();
    private float _gameTimeSetAt;

    private class DelayedState
    {
        public float ApplyAt;
        public TankCoreData[] Datas;
    }

    public PhotonTank PlayerTank { get; private set; }

    public IEnumerable<PhotonTank> AllTanks { get { return _tanks.Values; } }

    /// <summary>
    /// Every tank but the local player's.
    /// </summary>
    public List<PhotonTank> OtherTanks { get { return _otherTanks; } }

    /// <summary>
    /// The game time last received, in seconds since the game started; 0 until the server sends
    /// one.
    /// </summary>
    public int GameTimeFromServer { get; private set; }

    /// <summary>
    /// Seconds since the game started: the last time set, counted on with the real clock.
    /// </summary>
    public int GameTime
    {
        get { return (int)PlayedSeconds; }
        set
        {
            GameTimeFromServer = value;
            _gameTimeSetAt = Time.realtimeSinceStartup;
        }
    }

    private float PlayedSeconds
    {
        get { return GameTimeFromServer + Time.realtimeSinceStartup - _gameTimeSetAt; }
    }

    /// <summary>
    /// Milliseconds left of the game (GameRoomMgr.MaxGameTime, plus OvertimeTime once the game is in
    /// overtime); 0 once the game is over.
    /// </summary>
    public int LeftTime
    {
        get
        {
            if (IsGameOver)
            {
                return 0;
            }
            var room = MonoSingleton<GameRoomMgr>.Inst;
            int total = room.MaxGameTime + (room.InOvertime ? room.OvertimeTime : 0);
            return Mathf.Max(0, total - Mathf.FloorToInt(PlayedSeconds * 1000f));
        }
    }

    /// <summary>
    /// The scores of the tanks on the local player's side, summed.
    /// </summary>
    public int MyTeamScore { get { return SumScore(true); } }

    public int EnemyTeamScore { get { return SumScore(false); } }

    /// <summary>
    /// Made on the battle's first use in the active scene, with the units manager it makes sure
    /// of. Where Level4 is in, both go there, and the units manager's sight radar with them: on the
    /// tutorial path the active scene is still the loading scene, which unloads while the battle
    /// goes on. All go with the battle's scenes.
    /// </summary>
    protected override void Construct()
    {
        IsGameOver = false;
        _gameTimeSetAt = Time.realtimeSinceStartup;
        MonoSingleton<BattlefieldUnitsMgr>.Inst.MakeSureExist();
        Scene battle = SceneManager.GetSceneByName(Constant.LEVEL4);
        if (battle.isLoaded)
        {
            SceneManager.MoveGameObjectToScene(gameObject, battle);
            SceneManager.MoveGameObjectToScene(MonoSingleton<BattlefieldUnitsMgr>.Inst.gameObject, battle);
            SceneManager.MoveGameObjectToScene(SightRadarMgr.InstAC.gameObject, battle);
        }
    }

    public static int JudgeMyTeamScore(int redTeamScore, int blueTeamScore)
    {
        return MonoSingleton<GameRoomMgr>.Inst.MyCamp == Camp.Red ? redTeamScore : blueTeamScore;
    }

    public static int JudgeEnemyTeamScore(int redTeamScore, int blueTeamScore)
    {
        return MonoSingleton<GameRoomMgr>.Inst.MyCamp == Camp.Red ? blueTeamScore : redTeamScore;
    }

    public PhotonTank GetTank(int actorNr)
    {
        PhotonTank tank;
        return _tanks.TryGetValue(actorNr, out tank) ? tank : null;
    }

    /// <summary>
    /// A tank enters the field. The first time an actor joins, its agent is made and set up, which
    /// creates the tank; a tank already on the field (after a rejoin) takes the state and is put at
    /// the birth point. The local player's joining ends the loading.
    /// </summary>
    public void OnJoinedBattlefield(TankCoreData data, BirthPoint birthPoint)
    {
        PhotonTank tank = GetTank(data.ActorNr);
        if (tank != null)
        {
            tank.UpdateBattleState(data);
            tank.UpdateActionBridge(birthPoint, false);
        }
        else
        {
            tank = TankAgentFactory.CreateTankAgent(data.ActorNr, BattleSetting.IsOnlineMode).GetComponent<PhotonTank>();
            _tanks[data.ActorNr] = tank;
            if (data.IsMyself)
            {
                PlayerTank = tank;
            }
            else
            {
                _otherTanks.Add(tank);
            }
            tank.Init(data, birthPoint);
        }
        if (data.IsMyself)
        {
            MonoSingleton<GameRoomMgr>.Inst.OnJoinedBattlefield();
        }
    }

    public void UpdateBattleState(TankCoreData data)
    {
        ApplyStates(new[] { data });
    }

    /// <summary>
    /// The states take effect after delay seconds, e.g. when the shell that caused them lands.
    /// </summary>
    public void UpdateBattleStateDelay(TankCoreData data, float delay)
    {
        UpdateBattleStateDelay(new[] { data }, delay);
    }

    public void UpdateBattleStateDelay(TankCoreData[] datas, float delay)
    {
        if (delay <= 0)
        {
            ApplyStates(datas);
            return;
        }
        _delayedStates.Add(new DelayedState { ApplyAt = Time.time + delay, Datas = datas });
    }

    /// <summary>
    /// Applies every state still waiting, in the order they came.
    /// </summary>
    public void UpdateDelayingData()
    {
        var waiting = _delayedStates.ToArray();
        _delayedStates.Clear();
        foreach (var delayed in waiting)
        {
            ApplyStates(delayed.Datas);
        }
    }

    /// <summary>
    /// The server's end of the game: content is the result (BattleResultStatus as JSON), handed to
    /// the battle page with the "GameOver" message. The garage asks for the settled profile while
    /// the wait mark is left.
    /// </summary>
    public void CloseBattlefield(string content)
    {
        IsGameOver = true;
        SGData.Put(Constant.Mark_WaitMsg_UPDATE_PROFILE, Time.time, SGData.DataScope.Game);
        var result = string.IsNullOrEmpty(content) ? new BattleResultStatus() : JsonUtility.FromJson<BattleResultStatus>(content);
        Messenger<BattleResultStatus>.Broadcast("GameOver", result, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// The connection is lost mid-game: states still waiting are dropped, since a rejoin brings the
    /// current ones.
    /// </summary>
    public void OnDisconnect()
    {
        _delayedStates.Clear();
    }

    private void Update()
    {
        for (int i = 0; i < _delayedStates.Count; i++)
        {
            if (_delayedStates[i].ApplyAt <= Time.time)
            {
                var datas = _delayedStates[i].Datas;
                _delayedStates.RemoveAt(i--);
                ApplyStates(datas);
            }
        }
    }

    private void ApplyStates(TankCoreData[] datas)
    {
        foreach (var data in datas)
        {
            PhotonTank tank = data != null ? GetTank(data.ActorNr) : null;
            if (tank != null)
            {
                tank.UpdateBattleState(data);
            }
        }
        Messenger.Broadcast("OnScoreChange", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private int SumScore(bool myTeam)
    {
        int score = 0;
        foreach (var tank in _tanks.Values)
        {
            if (tank != null && GameRoomMgr.IsPlayerTeamate(tank.Camp) == myTeam)
            {
                score += tank.Score;
            }
        }
        return score;
    }
}
