/*
 * Network-side tank agent for Photon rooms. Init picks one of three boot paths, local player, AI
 * or remote player mirror; each builds the tank GameObject and its action bridge, and Init then
 * places the tank at the birth point. Tanks this client drives stream position, rotation, turret
 * and barrel angles, ping and death count through OnPhotonSerializeView. Mirrors buffer those
 * snapshots newest-first, and Update replays them a short delay behind Photon time, interpolating
 * between two snapshots or easing toward the newest when none is old enough. LateUpdate keeps a
 * smoothed velocity for every tank.
 */
using System;
using UnityEngine;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public partial class TankAgent_Online : PhotonTank, IPunObservable
{
    /// <summary>
    /// Owner of this tank; stays null for AI tanks and when the actor number is not found, and
    /// IsInactive treats null as inactive.
    /// </summary>
    private PhotonPlayer _player;

    private Vector3 _lastPosition;

    private string _nickName;

    private string _avatar;

    /// <summary>
    /// Number of valid entries in _bufferedState, capped at its length; Revive sets it to 0 so
    /// snapshots from the previous life are not replayed.
    /// </summary>
    private int _timestampCount;

    /// <summary>
    /// Per-second easing rate used when no buffered snapshot is old enough; set only by the AI and
    /// mirror boots.
    /// </summary>
    private float _lerpModulus;

    /// <summary>
    /// Timestamp of the newest snapshot eased toward; it only limits the ShowLog warning to once
    /// per new snapshot.
    /// </summary>
    private double _lastTimestamp;

    public bool ShowLog;

    /// <summary>
    /// Received snapshots with index 0 newest; each read shifts older ones down by one and drops
    /// the thirtieth.
    /// </summary>
    private readonly State[] _bufferedState = new State[30];

    /// <summary>
    /// Seconds the mirror renders behind PhotonNetwork.time; 0.2 until CheckNetworkHealth
    /// recomputes it.
    /// </summary>
    private double _interpolationDelay = 0.2;

    public TankAgent_Online()
    {
    }

    public static bool CheckIsMyself(int actorNr)
    {
        if (MonoSingleton<GameRoomMgr>.Exist() && MonoSingleton<GameRoomMgr>.Inst.InRoom)
        {
            return actorNr == PhotonNetwork.player.ID;
        }
        return false;
    }

    /// <summary>
    /// True when another client drives this tank: the master client drives AI tanks, and each
    /// player tank is driven by its owning actor. Outside a room nothing is a mirror.
    /// </summary>
    public override bool IsMirror
    {
        get
        {
            if (MonoSingleton<GameRoomMgr>.Exist() && MonoSingleton<GameRoomMgr>.Inst.InRoom)
            {
                if (IsAI)
                {
                    return !PhotonNetwork.isMasterClient;
                }
                return ActorNr != PhotonNetwork.player.ID;
            }
            return false;
        }
    }

    public override bool IsInactive
    {
        get
        {
            return _player == null || _player.IsInactive;
        }
    }

    public override bool IsMyself
    {
        get
        {
            return CheckIsMyself(ActorNr);
        }
    }

    public override string NickName
    {
        get
        {
            // Cached on first read; once set, including by the training-camp name in Init,
            // GameData is no longer consulted.
            if (string.IsNullOrEmpty(_nickName))
            {
                _nickName = GameData.NickName;
            }
            return _nickName;
        }
    }

    public override string Avatar
    {
        get
        {
            if (string.IsNullOrEmpty(_avatar))
            {
                _avatar = GameData.Avatar;
            }
            return _avatar;
        }
    }

    public override float BarrelCaliber { get; protected set; }

    public override void Init(TankCoreData data, BirthPoint birthPoint)
    {
        base.Init(data, birthPoint);
        // AI tanks have no PhotonPlayer, so combat power is read only from a player's "CP" custom
        // property.
        if (!IsAI)
        {
            _player = PhotonPlayer.Find(data.ActorNr);
            if (_player == null)
            {
                Debug.LogError("PhotonPlayer is Null : " + data.ActorNr);
            }
            else
            {
                try
                {
                    if (_player.CustomProperties.ContainsKey("CP"))
                    {
                        // The boxed value must be a float; any other type makes the cast throw,
                        // which is logged and leaves CombatPower unchanged.
                        CombatPower = (float)_player.CustomProperties["CP"];
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.StackTrace);
                }
            }
        }
        gameObject.name = string.Format("NetAgent({0})", ActorNr);
        // Exactly one boot runs, and each creates the tank and ActionBridge, which the placement
        // below needs.
        if (IsMyself)
        {
            InitBoot_Player();
        }
        else if (IsAI)
        {
            InitBoot_AI();
        }
        else
        {
            InitBoot_PlayerMirror();
        }
        // This runs after booting, so GameObject names built there still use the GameData name;
        // only NickName changes afterwards.
        if (TutorialMgr.Inst.IsInTrainingCamp() && !IsMyself)
        {
            _nickName = AIMgr.GenerateTrainingCampAiName(ActorNr);
        }
        if (ActionBridge != null)
        {
            bool searchBornPos = true;
            Vector3 bornPos = birthPoint.position;
            if (IsMyself)
            {
                // A local player joining a running battle skips the born-position search. With
                // both birth angles near zero the tank is dropped onto the terrain under its
                // current transform; otherwise the birth point position is used as given.
                bool joinHalfway = SGData.PopBool("joinBattleHalfway", false, SGData.DataScope.Game);
                if (joinHalfway)
                {
                    searchBornPos = false;
                    bool noAngles = Extensions.AlmostEquals(birthPoint.turretAngle, 0f, 0.001f) && Extensions.AlmostEquals(birthPoint.barrelAngle, 0f, 0.001f);
                    bornPos = noAngles ? ObjectEntity.PutTankOnTerrainSurface(ActionBridge.TankGameObject.transform) : birthPoint.position;
                }
            }
            bornPos = searchBornPos ? TerrainUtils.FindTankBornPos(bornPos) : bornPos;
            ActionBridge.SetTankPositionAndRotation(bornPos, Quaternion.Euler(birthPoint.angle));
            ActionBridge.TurretAngle = birthPoint.turretAngle;
            ActionBridge.BarrelAngle = birthPoint.barrelAngle;
            // Seeding _lastPosition keeps the first LateUpdate from reading the spawn move as
            // velocity.
            _lastPosition = ActionBridge.TankPosition;
        }
        SmoothMoveVelocity = Vector3.zero;
        BarrelCaliber = CfgDataCollection.GetBarrelCfgData(true).GetCaliber(TankId, BarrelIndex);
    }

    private void InitBoot_AI()
    {
        GameObject tank = TankFactory.CreateTank_RichAI(TankId, BirthPoint.position);
        tank.name = string.Concat(new object[] { "Npc_", ActorNr, "(", NickName, ")[", Camp, "]" });
        TankHierarchyKeeper keeper = tank.GetComponent<TankHierarchyKeeper>();
        keeper.SetTurretAndBarrelIndexAndArmor(TurretIndex, BarrelIndex, ArmorIndex, CoatId);
        EntityBooter booter = tank.GetComponent<EntityBooter>();
        booter.InitMember("Npc", this);
        ActionBridge = new TankActionBridge_AI(tank, keeper);
        _lerpModulus = CfgDataCollection.GetPhotonCfgData(true).ExtrapolationLerpModulus;
    }

    private void InitBoot_PlayerMirror()
    {
        GameObject tank = TankFactory.CreateMirrorPlayer(TankId, BirthPoint);
        tank.name = string.Concat(new object[] { "PlayerMirror_", ActorNr, "(", NickName, ")[", Camp, "]" });
        TankHierarchyKeeper keeper = tank.GetComponent<TankHierarchyKeeper>();
        keeper.SetTurretAndBarrelIndexAndArmor(TurretIndex, BarrelIndex, ArmorIndex, CoatId);
        EntityBooter booter = tank.GetComponent<EntityBooter>();
        booter.InitMember("Player", this);
        ActionBridge = new TankActionBridge_MirrorTank(tank, keeper);
        // Only player mirrors refresh the interpolation delay; AI mirrors keep the default 0.2 s.
        InvokeRepeating("CheckNetworkHealth", 1f, 1f);
        tank.GetComponent<MirrorTankControl>().Startup(TankId);
        _lerpModulus = CfgDataCollection.GetPhotonCfgData(true).ExtrapolationLerpModulus;
    }

    private void InitBoot_Player()
    {
        GameObject tank = TankFactory.CreateLocalPlayer(TankId, BirthPoint);
        tank.name = string.Concat(new object[] { "LocalTank_", ActorNr, "(", NickName, ")[", Camp, "]" });
        TankHierarchyKeeper keeper = tank.GetComponent<TankHierarchyKeeper>();
        keeper.SetTurretAndBarrelIndexAndArmor(TurretIndex, BarrelIndex, ArmorIndex, CoatId);
        EntityBooter booter = tank.GetComponent<EntityBooter>();
        booter.InitMember("Player", this);
        ActionBridge = new TankActionBridge_LocalTank(tank, keeper);
        // Camp 0 joins no interest group; any other camp subscribes to the group with the camp's
        // number.
        if ((byte)Camp > 0)
        {
            PhotonNetwork.SetInterestGroups((byte)Camp, true);
        }
        // The keeper must be a PlayerTankHierarchyKeeper, or this cast throws.
        MonoSingleton<TankConsole>.Inst.HierarchyKeeper = (PlayerTankHierarchyKeeper)keeper;
        MonoSingleton<TankConsole>.Inst.BootSystems(TankId);
    }

    protected override void Revive(TankCoreData data)
    {
        base.Revive(data);
        _timestampCount = 0;
    }

    public override void ReviveNow()
    {
        if (IsMyself)
        {
            // Sent with reliable delivery; only the owner sends it.
            PhotonNetwork.RaiseEvent(TankEventCode.ReviveNow, null, true, RaiseEventOptions.Default);
        }
    }

    public override void Fire(Vector3 pos, Quaternion rot, Vector3 forward, Dictionary<byte, object> hitContent)
    {
        // Announces friendly fire when a teammate of the local player, not the player itself,
        // fires; BattlefieldMgr.PlayerTank must be set.
        if (ActorNr != MonoSingleton<BattlefieldMgr>.Inst.PlayerTank.ActorNr && Camp == MonoSingleton<BattlefieldMgr>.Inst.PlayerTank.Camp)
        {
            Messenger<int>.Broadcast("FriendFire", ActorNr, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        // A locally driven tank sends the shot as a network event; a mirror only plays it through
        // its bridge.
        if (!IsMirror)
        {
            RaiseEvent_Fire(pos, rot, forward, hitContent);
        }
        else if (ActionBridge != null)
        {
            ActionBridge.Fire(pos, rot, forward, hitContent);
        }
    }

    private void Update()
    {
        if (GameData == null || CoreData == null)
        {
            return;
        }
        if (!IsAI && IsInactive)
        {
            return;
        }
        if (!IsAlive)
        {
            return;
        }
        if (ActionBridge == null)
        {
            return;
        }
        // Tanks that are not mirrors are not moved by this method.
        if (IsMirror)
        {
            UpdateMirrorState();
        }
    }

    private void LateUpdate()
    {
        if (ActionBridge != null)
        {
            // Frame displacement divided by frame time, then blended halfway with the previous
            // value: moving 0.1 units in 0.02 s gives 5 units/s, and a previous 3 becomes 4.
            Vector3 velocity = (ActionBridge.TankPosition - _lastPosition) / Time.deltaTime;
            SmoothMoveVelocity = Vector3.Lerp(SmoothMoveVelocity, velocity, 0.5f);
            _lastPosition = ActionBridge.TankPosition;
        }
        else
        {
            SmoothMoveVelocity = Vector3.zero;
        }
    }

    private void CheckNetworkHealth()
    {
        // The delay estimate adds this client's ping to the sender's ping from the newest
        // snapshot: 80 + 120 = 200 ms gives 0.2 s after clamping to 0.1–2 s. The base delay is
        // raised to at least one send interval, such as 0.1 s at 10 sends per second, for a total
        // of 0.3 s.
        int totalPing = PhotonNetwork.GetPing() + _bufferedState[0].ping;
        float sendInterval = 1f / PhotonSettings.GetSendRateOnSerialize(_bufferedState[0].ping);
        float baseDelay = CfgDataCollection.GetPhotonCfgData(true).BaseDelay;
        if (baseDelay < sendInterval)
        {
            baseDelay = sendInterval;
        }
        _interpolationDelay = baseDelay + Mathf.Clamp(totalPing / 1000f, 0.1f, 2f);
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (GameData == null || CoreData == null)
        {
            return;
        }
        if (ActionBridge == null)
        {
            return;
        }
        if (!IsAlive)
        {
            return;
        }
        if (IsMirror)
        {
            // Mirrors only read and locally driven tanks only write; the six values read must
            // match the first six written below in type and order.
            if (stream.isReading)
            {
                State state = new State
                {
                    timestamp = info.timestamp,
                    position = (Vector3)stream.ReceiveNext(),
                    rotation = Quaternion.Euler((Vector3)stream.ReceiveNext()),
                    turretAngle = (float)stream.ReceiveNext(),
                    barrelAngle = (float)stream.ReceiveNext(),
                    ping = (int)stream.ReceiveNext(),
                    dieCount = (byte)stream.ReceiveNext()
                };
                // Snapshots from another life are dropped: after a revive with DieCount 3, packets
                // still carrying 2 are ignored.
                if (state.dieCount != DieCount)
                {
                    return;
                }
                // Shifting toward the end frees slot 0 for the newest snapshot; the old last slot
                // is overwritten.
                for (int i = _bufferedState.Length - 1; i >= 1; i--)
                {
                    _bufferedState[i] = _bufferedState[i - 1];
                }
                _bufferedState[0] = state;
                _timestampCount = Mathf.Min(_timestampCount + 1, _bufferedState.Length);
                LastReceiveStateTime = Time.time;
            }
        }
        else if (stream.isWriting)
        {
            stream.SendNext(ActionBridge.TankPosition);
            stream.SendNext(ActionBridge.TankEulerAngles);
            stream.SendNext(ActionBridge.TurretAngle);
            stream.SendNext(ActionBridge.BarrelAngle);
            stream.SendNext(PhotonNetwork.GetPing());
            stream.SendNext((byte)DieCount);
            stream.SendNext(ActionBridge.IsMoving() ? (byte)1 : (byte)0);
        }
    }

    private void UpdateMirrorState()
    {
        if (ActionBridge == null)
        {
            return;
        }
        // Nothing is replayed until a snapshot arrives, and a zero timestamp marks an unfilled
        // slot.
        if (_timestampCount <= 0)
        {
            return;
        }
        State latest = _bufferedState[0];
        if (Math.Abs(latest.timestamp) < 0.001)
        {
            return;
        }
        double now = PhotonNetwork.time;
        // Render time trails Photon time by the interpolation delay.
        double interpolationTime = now - _interpolationDelay;
        if (latest.timestamp > interpolationTime)
        {
            // Scans from newest to oldest for the first snapshot at or before render time and
            // blends it with the next newer one. Snapshots at 10.0 and 10.1 with render time 10.05
            // give t = 0.5. If none qualifies, the oldest is used; Lerp, Slerp and LerpAngle clamp
            // t to 0..1, so a negative t shows that snapshot as is. With a single snapshot both
            // ends are the same, span is 0 and t stays 0.
            for (int i = 0; i < _timestampCount; i++)
            {
                if (_bufferedState[i].timestamp <= interpolationTime || i == _timestampCount - 1)
                {
                    State newer = _bufferedState[Mathf.Max(i - 1, 0)];
                    State older = _bufferedState[i];
                    double span = newer.timestamp - older.timestamp;
                    float t = 0f;
                    if (span > 0.0001)
                    {
                        t = (float)((interpolationTime - older.timestamp) / span);
                    }
                    Vector3 position = Vector3.Lerp(older.position, newer.position, t);
                    Quaternion rotation = Quaternion.Slerp(older.rotation, newer.rotation, t);
                    ActionBridge.SyncRemoteTankPosAndRot(position, rotation);
                    ActionBridge.TurretAngle = Mathf.LerpAngle(older.turretAngle, newer.turretAngle, t);
                    ActionBridge.BarrelAngle = Mathf.LerpAngle(older.barrelAngle, newer.barrelAngle, t);
                    return;
                }
            }
        }
        else
        {
            // Every snapshot is older than render time, so the tank eases toward the newest one
            // instead.
            if (latest.timestamp > _lastTimestamp && ShowLog)
            {
                Debug.LogWarning("Lerping! " + _interpolationDelay.ToString("F4") + " " + (interpolationTime - latest.timestamp).ToString("F4"));
            }
            // Fraction of the remaining gap closed this frame: 0.02 s at a modulus of 10 closes 20
            // percent.
            float step = Time.deltaTime * _lerpModulus;
            Vector3 position = Vector3.Lerp(ActionBridge.TankPosition, latest.position, step);
            Quaternion rotation = Quaternion.Slerp(ActionBridge.TankRotation, latest.rotation, step);
            ActionBridge.SyncRemoteTankPosAndRot(position, rotation);
            ActionBridge.TurretAngle = Mathf.LerpAngle(ActionBridge.TurretAngle, latest.turretAngle, step);
            ActionBridge.BarrelAngle = Mathf.LerpAngle(ActionBridge.BarrelAngle, latest.barrelAngle, step);
            _lastTimestamp = latest.timestamp;
        }
    }

    public void OnDestroy()
    {
        // Stops the repeating CheckNetworkHealth started for player mirrors.
        CancelInvoke();
    }

    /// <summary>
    /// One received snapshot: timestamp is the sender's Photon send time and ping is the sender's
    /// ping in milliseconds.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct State
    {
        internal double timestamp;

        internal Vector3 position;

        internal Quaternion rotation;

        internal float turretAngle;

        internal float barrelAngle;

        internal int ping;

        internal byte dieCount;
    }
}
