// Stands in for the battle server's room plug-in (run by Photon's server for a room created with a plug-in name): not the game's server, only the events that take the clients on this machine from the room to the game over.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// Seats each player from its properties and the AI the room asks for ("AI"), starts the loading
/// once the room is full, puts every tank on the field when the players have loaded, applies the
/// hits that the clients' shots report and, the room's game time ("GT") after the start, tells each
/// player the result. Events go out with the codes and the content the game's client reads.
/// </summary>
internal sealed class RoomPlugin
{
    private const byte PlayerJoinedBattlefieldCode = 0;
    private const byte PlayerJoinGameCode = 2;
    private const byte UpdatePlayerLoadStatusCode = 5;
    private const byte FireCode = 10;
    private const byte UpdateBattleStateDelayCode = 13;
    private const byte StartLoadBattlefieldCode = 15;
    private const byte SyncServerTimeCode = 50;
    private const byte BattleIsOverCode = 100;

    private const byte TankCoreDataType = 85;
    private const byte TankGameDataType = 89;
    private const byte BirthPointType = 90;

    private const byte TargetKey = 4;
    private const byte FlyTimeKey = 11;

    private const byte NoCamp = 0;
    private const byte BlueCamp = 1;
    private const byte RedCamp = 2;
    private const int MeleeMode = 5;

    private sealed class Seat
    {
        public int ActorNr;
        public byte IsAI;
        public byte Camp;
        public byte[] Parts = new byte[5];
        public byte Level;
        public byte Loaded;
        public int RandomSeed;
        public int SightRange;
        public float HiddenDegree;
        public int AiID;
        public int AttackerActorNr;
        public byte Kills;
        public byte ContinuousKills;
        public byte Deaths;
        public byte Score;
        public float HP;
        public float TotalHP;
        public float Damage;
        public float TotalDamage;
        public float MaxSpeed;
        public float ReloadInterval;
        public int BornTime;
    }

    private readonly Room _room;
    private readonly List<Seat> _seats = new List<Seat>();
    private readonly Random _random = new Random();
    private DateTime _startedAt;
    private bool _started;
    private bool _over;

    internal RoomPlugin(Room room)
    {
        _room = room;
    }

    private Hashtable Properties
    {
        get { return _room.CustomProperties; }
    }

    /// <summary>
    /// A player entered the room. The first one brings the AI the room asks for; a full room
    /// closes and starts loading. A player back in its seat is told the roster and, while the
    /// battle is on, to load it.
    /// </summary>
    internal void OnJoin(PhotonPlayer player)
    {
        if (FindSeat(player.ID) != null)
        {
            SendTo(player.ID, PlayerJoinGameCode, GameDatas(), 0);
            if (!_over && _seats.Count >= _room.MaxPlayers)
            {
                SendTo(player.ID, StartLoadBattlefieldCode, StartLoadContent(), 0);
            }
            return;
        }
        if (_started || _seats.Count >= _room.MaxPlayers)
        {
            return;
        }
        bool first = _seats.Count == 0;
        _seats.Add(PlayerSeat(player));
        if (first)
        {
            SeatAI();
        }
        SendToPlayers(PlayerJoinGameCode, GameDatas(), 0);
        if (_seats.Count >= _room.MaxPlayers)
        {
            _room.IsOpen = false;
            SendToPlayers(StartLoadBattlefieldCode, StartLoadContent(), 0);
        }
    }

    /// <summary>
    /// An event a client raised: its load state (told to the others; the battle starts when every
    /// player has loaded, and a player loading into a running battle gets the field) or a shot.
    /// </summary>
    internal void OnEvent(int senderId, byte eventCode, object content)
    {
        Seat sender = FindSeat(senderId);
        if (sender == null || _over)
        {
            return;
        }
        if (eventCode == UpdatePlayerLoadStatusCode && content is byte)
        {
            sender.Loaded = (byte)content;
            SendToOthers(sender, UpdatePlayerLoadStatusCode, content);
            if (_started)
            {
                SendField(sender.ActorNr);
            }
            else if (Players().TrueForAll(seat => seat.Loaded > 0))
            {
                StartBattle();
            }
        }
        else if (eventCode == FireCode && _started)
        {
            SendToOthers(sender, FireCode, content);
            Dictionary<byte, object> shot = content as Dictionary<byte, object>;
            if (shot != null && shot.ContainsKey((byte)0) && shot.ContainsKey(TargetKey))
            {
                Hit(FindSeat(Convert.ToInt32(shot[(byte)0])), FindSeat(Convert.ToInt32(shot[TargetKey])), shot.ContainsKey(FlyTimeKey) ? Convert.ToSingle(shot[FlyTimeKey]) : 0f);
            }
        }
    }

    /// <summary>
    /// Ends the battle once the room's game time has passed since the start.
    /// </summary>
    internal void Update(DateTime now)
    {
        if (_started && !_over && (now - _startedAt).TotalMilliseconds >= Convert.ToInt32(Properties["GT"]))
        {
            _over = true;
            foreach (Seat seat in Players())
            {
                SendTo(seat.ActorNr, BattleIsOverCode, Result(seat), 0);
            }
        }
    }

    private void StartBattle()
    {
        _started = true;
        _startedAt = DateTime.UtcNow;
        foreach (Seat seat in _seats)
        {
            seat.BornTime = PhotonNetwork.ServerTimestamp;
        }
        foreach (Seat seat in Players())
        {
            SendField(seat.ActorNr);
        }
    }

    /// <summary>
    /// Every tank on the field with its state, then the seconds played.
    /// </summary>
    private void SendField(int actorNr)
    {
        foreach (Seat seat in _seats)
        {
            Dictionary<byte, object> joined = new Dictionary<byte, object>
            {
                { (byte)1, CoreData(seat) },
                { (byte)2, new CustomTypeValue(BirthPointType, new byte[32]) }
            };
            SendTo(actorNr, PlayerJoinedBattlefieldCode, joined, 0);
        }
        SendTo(actorNr, SyncServerTimeCode, (int)(DateTime.UtcNow - _startedAt).TotalSeconds, 0);
    }

    /// <summary>
    /// A shot that hit: the target loses the shooter's damage (none between teammates unless the
    /// room allows friendly fire); a tank brought to 0 HP is a kill, a point for the shooter. Both
    /// states reach the players when the shell lands.
    /// </summary>
    private void Hit(Seat attacker, Seat target, float flyTime)
    {
        if (attacker == null || target == null || target.HP <= 0f)
        {
            return;
        }
        if (attacker.Camp != NoCamp && attacker.Camp == target.Camp && Convert.ToByte(Properties["FF"]) == 0)
        {
            return;
        }
        attacker.TotalDamage += Math.Min(target.HP, attacker.Damage);
        target.HP = Math.Max(0f, target.HP - attacker.Damage);
        if (target.HP <= 0f)
        {
            attacker.Kills++;
            attacker.ContinuousKills++;
            attacker.Score++;
            target.Deaths++;
            target.ContinuousKills = 0;
            target.AttackerActorNr = attacker.ActorNr;
        }
        Dictionary<byte, object> states = new Dictionary<byte, object>
        {
            { (byte)255, flyTime },
            { (byte)1, new[] { CoreData(attacker), CoreData(target) } }
        };
        SendToPlayers(UpdateBattleStateDelayCode, states, 0);
    }

    /// <summary>
    /// The result as the client reads it (its BattleResultStatus as JSON): the mode, the player's
    /// tank, both teams' scores and 1 for a win, -1 for a loss, 0 for a draw. Without teams the
    /// player's score is held against the best of the others.
    /// </summary>
    private string Result(Seat seat)
    {
        int red = 0;
        int blue = 0;
        int bestOther = 0;
        foreach (Seat other in _seats)
        {
            red += other.Camp == RedCamp ? other.Score : 0;
            blue += other.Camp == BlueCamp ? other.Score : 0;
            bestOther = other != seat ? Math.Max(bestOther, (int)other.Score) : bestOther;
        }
        int mine = seat.Camp == RedCamp ? red : seat.Camp == BlueCamp ? blue : seat.Score;
        int theirs = seat.Camp == RedCamp ? blue : seat.Camp == BlueCamp ? red : bestOther;
        PhotonPlayer player = PhotonPlayer.Find(seat.ActorNr);
        object actMode = player != null ? player.CustomProperties["AM"] : null;
        return MiniJSON.Json.Serialize(new Dictionary<string, object>
        {
            { "gameMode", Convert.ToInt32(Properties["M"]) },
            { "actMode", actMode != null ? Convert.ToInt32(actMode) : 0 },
            { "isFriendlyBattle", Convert.ToByte(Properties["FB"]) == 1 },
            { "activeTank", (int)seat.Parts[0] },
            { "gameResult", Math.Sign(mine - theirs) },
            { "redTeamScore", red },
            { "blueTeamScore", blue }
        });
    }

    private Dictionary<byte, object> StartLoadContent()
    {
        return new Dictionary<byte, object>
        {
            { (byte)1, Convert.ToByte(Properties["T"]) },
            { (byte)2, Convert.ToByte(Properties["IO"]) == 1 }
        };
    }

    /// <summary>
    /// A player's seat from the properties its client set: the tank and parts (TID, TIX, BIX,
    /// AIX, CID) and the tank's attributes in its backup info (BI).
    /// </summary>
    private Seat PlayerSeat(PhotonPlayer player)
    {
        Hashtable properties = player.CustomProperties;
        Dictionary<string, object> backup = properties["BI"] is string ? MiniJSON.Json.Deserialize((string)properties["BI"]) as Dictionary<string, object> : null;
        object attributes = null;
        if (backup != null)
        {
            backup.TryGetValue("TankAttr", out attributes);
        }
        Dictionary<string, object> attr = attributes as Dictionary<string, object> ?? new Dictionary<string, object>();
        Seat seat = NewSeat(player.ID, 0, attr, "HP", "Damage", "MaxSpeed", "RateOfFire", "SightRange", "HiddenDegree");
        string[] parts = { "TID", "TIX", "BIX", "AIX", "CID" };
        for (int i = 0; i < parts.Length; i++)
        {
            seat.Parts[i] = Convert.ToByte(properties[parts[i]]);
        }
        seat.Level = (byte)Number(attr, "_LV");
        return seat;
    }

    /// <summary>
    /// The AI the room asks for, one seat each while seats are free, as its creator described them
    /// (X0 AI id, X1 tank, X2 level, X4/X5/X7/X8 parts, A0.. attributes).
    /// </summary>
    private void SeatAI()
    {
        List<object> list = Properties["AI"] is string ? MiniJSON.Json.Deserialize((string)Properties["AI"]) as List<object> : null;
        if (list == null)
        {
            return;
        }
        string[] parts = { "X1", "X4", "X5", "X7", "X8" };
        foreach (object item in list)
        {
            Dictionary<string, object> ai = item as Dictionary<string, object>;
            if (ai == null || _seats.Count >= _room.MaxPlayers)
            {
                continue;
            }
            Seat seat = NewSeat(_room.NextActorNr++, 1, ai, "A0", "A1", "A2", "A3", "A4", "A7");
            for (int i = 0; i < parts.Length; i++)
            {
                seat.Parts[i] = (byte)Number(ai, parts[i]);
            }
            seat.Level = (byte)Number(ai, "X2");
            seat.AiID = (int)Number(ai, "X0");
            _seats.Add(seat);
        }
    }

    /// <summary>
    /// A seat in the camp with fewer tanks (none in melee), its attributes read under the given
    /// keys: HP, damage, speed, rate of fire (shots a minute), sight range, hidden degree.
    /// </summary>
    private Seat NewSeat(int actorNr, byte isAI, Dictionary<string, object> attr, params string[] keys)
    {
        int blue = _seats.FindAll(s => s.Camp == BlueCamp).Count;
        int red = _seats.FindAll(s => s.Camp == RedCamp).Count;
        float rateOfFire = Number(attr, keys[3]);
        Seat seat = new Seat
        {
            ActorNr = actorNr,
            IsAI = isAI,
            Camp = Convert.ToInt32(Properties["M"]) == MeleeMode ? NoCamp : blue <= red ? BlueCamp : RedCamp,
            RandomSeed = _random.Next(),
            TotalHP = Number(attr, keys[0]),
            Damage = Number(attr, keys[1]),
            MaxSpeed = Number(attr, keys[2]),
            ReloadInterval = rateOfFire > 0f ? 60f / rateOfFire : 0f,
            SightRange = (int)Number(attr, keys[4]),
            HiddenDegree = Number(attr, keys[5])
        };
        seat.HP = seat.TotalHP;
        return seat;
    }

    private static float Number(Dictionary<string, object> values, string key)
    {
        object value;
        return values.TryGetValue(key, out value) && value != null ? Convert.ToSingle(value) : 0f;
    }

    private CustomTypeValue[] GameDatas()
    {
        return _seats.ConvertAll(GameData).ToArray();
    }

    /// <summary>
    /// A seat as the client's TankGameData reads it (34 bytes).
    /// </summary>
    private static CustomTypeValue GameData(Seat seat)
    {
        byte[] data = new byte[34];
        int offset = 0;
        Protocol.Serialize(seat.ActorNr, data, ref offset);
        foreach (byte part in seat.Parts)
        {
            data[offset++] = part;
        }
        data[offset++] = seat.Camp;
        data[offset++] = seat.IsAI;
        offset++;
        data[offset++] = seat.Loaded;
        data[offset++] = seat.Level;
        Protocol.Serialize(seat.RandomSeed, data, ref offset);
        Protocol.Serialize(0, data, ref offset);
        Protocol.Serialize(seat.SightRange, data, ref offset);
        Protocol.Serialize(seat.HiddenDegree, data, ref offset);
        Protocol.Serialize(seat.AiID, data, ref offset);
        return new CustomTypeValue(TankGameDataType, data);
    }

    /// <summary>
    /// A tank's state as the client's TankCoreData reads it (47 bytes).
    /// </summary>
    private static CustomTypeValue CoreData(Seat seat)
    {
        byte[] data = new byte[47];
        int offset = 0;
        Protocol.Serialize(seat.ActorNr, data, ref offset);
        Protocol.Serialize(seat.AttackerActorNr, data, ref offset);
        data[offset++] = seat.Kills;
        data[offset++] = seat.ContinuousKills;
        data[offset++] = seat.Deaths;
        data[offset++] = 0;
        data[offset++] = 0;
        data[offset++] = seat.Score;
        data[offset++] = 0;
        foreach (float value in new[] { seat.HP, seat.TotalHP, seat.Damage, seat.TotalDamage, seat.MaxSpeed, seat.ReloadInterval })
        {
            Protocol.Serialize(value, data, ref offset);
        }
        Protocol.Serialize(PhotonNetwork.ServerTimestamp, data, ref offset);
        Protocol.Serialize(seat.BornTime, data, ref offset);
        return new CustomTypeValue(TankCoreDataType, data);
    }

    private Seat FindSeat(int actorNr)
    {
        return _seats.Find(seat => seat.ActorNr == actorNr);
    }

    private List<Seat> Players()
    {
        return _seats.FindAll(seat => seat.IsAI == 0);
    }

    private void SendToPlayers(byte eventCode, object content, int senderId)
    {
        foreach (Seat seat in Players())
        {
            SendTo(seat.ActorNr, eventCode, content, senderId);
        }
    }

    /// <summary>
    /// A client's event passed on to the other players, from that client.
    /// </summary>
    private void SendToOthers(Seat sender, byte eventCode, object content)
    {
        foreach (Seat seat in Players())
        {
            if (seat != sender)
            {
                SendTo(seat.ActorNr, eventCode, content, sender.ActorNr);
            }
        }
    }

    private void SendTo(int actorNr, byte eventCode, object content, int senderId)
    {
        PhotonNetwork.SendFromServer(_room, actorNr, eventCode, content, senderId);
    }
}
