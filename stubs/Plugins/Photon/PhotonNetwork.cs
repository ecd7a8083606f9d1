// Stands in for PUN classic's PhotonNetwork: no Photon server is reached; connecting succeeds on this machine, rooms live here, callbacks come on later frames.
using System;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
    public delegate void EventCallback(byte eventCode, object content, int senderId);

    private const short ErrorGameDoesNotExist = 32758;
    private const short ErrorNoRandomMatchFound = 32760;
    private const short ErrorGameFull = 32765;
    private const short ErrorGameClosed = 32764;
    private const short ErrorGameIdAlreadyExists = 32766;
    private const short ErrorRejoinerNotFound = 32748;

    private const byte ReceiversAll = 1;
    private const byte ReceiversMasterClient = 2;

    public static EventCallback OnEventCall;

    public static HashSet<GameObject> SendMonoMessageTargets;

    public static bool autoJoinLobby = true;

    public static int sendRate = 20;

    public static int sendRateOnSerialize = 10;

    public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();

    private static readonly object QueueLock = new object();
    private static readonly Queue<Action> Queued = new Queue<Action>();
    private static readonly Dictionary<string, Room> Rooms = new Dictionary<string, Room>();
    private static readonly PhotonPlayer LocalPlayer = new PhotonPlayer(-1, string.Empty);

    private static ClientState _state = ClientState.PeerCreated;
    private static Room _room;
    private static PhotonHandler _handler;
    private static bool _isMessageQueueRunning = true;

    public static AuthenticationValues AuthValues { get; set; }

    /// <summary>
    /// Setting this only stores the flag; in PUN, setting offlineMode to true switches the client
    /// to offline mode and raises OnConnectedToMaster. Nothing here reads the flag.
    /// </summary>
    public static bool offlineMode { get; set; }

    public static ClientState connectionStateDetailed
    {
        get { return _state; }
    }

    public static ConnectionState connectionState
    {
        get
        {
            switch (_state)
            {
                case ClientState.PeerCreated:
                case ClientState.Disconnected:
                    return ConnectionState.Disconnected;
                case ClientState.ConnectingToMasterserver:
                    return ConnectionState.Connecting;
                case ClientState.Disconnecting:
                    return ConnectionState.Disconnecting;
                default:
                    return ConnectionState.Connected;
            }
        }
    }

    public static bool connected
    {
        get { return connectionState == ConnectionState.Connected; }
    }

    public static bool inRoom
    {
        get { return _state == ClientState.Joined && _room != null; }
    }

    public static Room room
    {
        get { return inRoom ? _room : null; }
    }

    public static PhotonPlayer player
    {
        get { return LocalPlayer; }
    }

    public static string playerName
    {
        get { return LocalPlayer.NickName; }
        set { LocalPlayer.NickName = value; }
    }

    public static bool isMasterClient
    {
        get { return inRoom && _room.MasterClientId == LocalPlayer.ID; }
    }

    /// <summary>
    /// While false, queued callbacks and events wait; they are dispatched once it is true again.
    /// </summary>
    public static bool isMessageQueueRunning
    {
        get { return _isMessageQueueRunning; }
        set { _isMessageQueueRunning = value; }
    }

    public static string ServerAddress
    {
        get { return connected ? networkingPeer.MasterServerAddress : "<not connected>"; }
    }

    public static int ServerTimestamp
    {
        // This is the local machine's tick count, so it is not synchronized with any server. PUN
        // returns the server's clock as estimated by the client.
        get { return Environment.TickCount; }
    }

    public static double time
    {
        get { return (uint)ServerTimestamp / 1000.0; }
    }

    public static int GetPing()
    {
        return networkingPeer.RoundTripTime;
    }

    /// <summary>
    /// This stub does nothing. In PUN, this call asks the server for its current timestamp to
    /// resynchronize ServerTimestamp.
    /// </summary>
    public static void FetchServerTimestamp()
    {
    }

    /// <summary>
    /// This stub does nothing. In PUN, this call subscribes to or unsubscribes from the given
    /// interest group, which decides which grouped messages the client receives.
    /// </summary>
    public static void SetInterestGroups(byte group, bool enabled)
    {
    }

    #region connection

    /// <summary>
    /// Connects on a later frame: OnConnectedToPhoton, then on the frame after OnConnectedToMaster
    /// (or OnJoinedLobby when autoJoinLobby is set).
    /// </summary>
    public static bool ConnectToMaster(string masterServerAddress, int port, string appID, string gameVersion)
    {
        if (_state != ClientState.PeerCreated && _state != ClientState.Disconnected)
        {
            Debug.LogWarning("ConnectToMaster() failed. Can only connect while in state 'Disconnected'. Current state: " + _state);
            return false;
        }
        // Only the address and port are stored. The appID and gameVersion arguments are ignored
        // here, while PUN sends them to the server to choose the application and to match clients
        // by version.
        networkingPeer.MasterServerAddress = port > 0 ? masterServerAddress + ":" + port : masterServerAddress;
        _state = ClientState.ConnectingToMasterserver;
        Enqueue(() =>
        {
            if (_state != ClientState.ConnectingToMasterserver)
            {
                return;
            }
            SendMonoMessage("OnConnectedToPhoton", null);
            Enqueue(() =>
            {
                if (_state != ClientState.ConnectingToMasterserver)
                {
                    return;
                }
                if (autoJoinLobby)
                {
                    _state = ClientState.JoinedLobby;
                    SendMonoMessage("OnJoinedLobby", null);
                }
                else
                {
                    _state = ClientState.ConnectedToMaster;
                    SendMonoMessage("OnConnectedToMaster", null);
                }
            });
        });
        return true;
    }

    /// <summary>
    /// Leaves the room (the player's slot stays, inactive, when the room has a PlayerTtl) and
    /// raises OnDisconnectedFromPhoton on a later frame. Does nothing while disconnected.
    /// </summary>
    public static void Disconnect()
    {
        if (_state == ClientState.PeerCreated || _state == ClientState.Disconnected || _state == ClientState.Disconnecting)
        {
            return;
        }
        LeaveCurrentRoom();
        _state = ClientState.Disconnecting;
        Enqueue(() =>
        {
            if (_state != ClientState.Disconnecting)
            {
                return;
            }
            _state = ClientState.Disconnected;
            SendMonoMessage("OnDisconnectedFromPhoton", null);
        });
    }

    #endregion

    #region rooms

    /// <summary>
    /// No other client is on this machine's server, so no room is ever found:
    /// OnPhotonRandomJoinFailed comes on a later frame.
    /// </summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, Enum matchingType, TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers)
    {
        // None of the matchmaking filters (properties, max players, matching type, lobby, SQL
        // filter, expected users) are used here. PUN sends them to the server to select a room.
        if (!IsReadyForOperations("JoinRandomRoom"))
        {
            return false;
        }
        ClientState readyState = _state;
        _state = ClientState.Joining;
        Enqueue(() =>
        {
            _state = readyState;
            SendMonoMessage("OnPhotonRandomJoinFailed", new object[] { new object[] { ErrorNoRandomMatchFound, "No match found" } });
        });
        return true;
    }

    /// <summary>
    /// Creates the room here with this client as its first actor and master client:
    /// OnCreatedRoom, then OnJoinedRoom, on a later frame.
    /// </summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!IsReadyForOperations("CreateRoom"))
        {
            return false;
        }
        // The typedLobby argument is ignored here. PUN lists the created room in that lobby.
        string name = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
        RoomOptions options = roomOptions ?? new RoomOptions();
        ClientState readyState = _state;
        _state = ClientState.Joining;
        Enqueue(() =>
        {
            if (FindRoom(name) != null)
            {
                _state = readyState;
                SendMonoMessage("OnPhotonCreateRoomFailed", new object[] { new object[] { ErrorGameIdAlreadyExists, "A game with the specified id already exist." } });
                return;
            }
            Room created = new Room(name, options);
            if (options.Plugins != null && Array.Exists(options.Plugins, plugin => !string.IsNullOrEmpty(plugin)))
            {
                created.Plugin = new RoomPlugin(created);
            }
            lock (Rooms)
            {
                Rooms[name] = created;
            }
            EnterRoom(created, false, 0);
            Debug.Log(string.Format("Photon: room '{0}' created on this machine with this client as master; server plug-in [{1}]{2}.", name, options.Plugins == null ? string.Empty : string.Join(",", options.Plugins), created.Plugin == null ? " none" : " runs here"));
            SendMonoMessage("OnCreatedRoom", null);
            SendMonoMessage("OnJoinedRoom", null);
            JoinPlugin();
        });
        return true;
    }

    /// <summary>
    /// Joins a room kept on this machine as a new actor; a room that is unknown, closed or full
    /// fails through OnPhotonJoinRoomFailed.
    /// </summary>
    public static bool JoinRoom(string roomName)
    {
        if (!IsReadyForOperations("JoinRoom"))
        {
            return false;
        }
        ClientState readyState = _state;
        _state = ClientState.Joining;
        Enqueue(() =>
        {
            Room found = FindRoom(roomName);
            if (found == null)
            {
                JoinFailed(readyState, ErrorGameDoesNotExist, "Game does not exist");
            }
            else if (!found.IsOpen)
            {
                JoinFailed(readyState, ErrorGameClosed, "Game closed");
            }
            else if (found.MaxPlayers > 0 && found.ActiveCount >= found.MaxPlayers)
            {
                JoinFailed(readyState, ErrorGameFull, "Game full");
            }
            else
            {
                EnterRoom(found, false, 0);
                SendMonoMessage("OnJoinedRoom", null);
                JoinPlugin();
            }
        });
        return true;
    }

    /// <summary>
    /// Takes back this user's inactive slot in a room kept on this machine.
    /// </summary>
    public static bool ReJoinRoom(string roomName)
    {
        if (!IsReadyForOperations("ReJoinRoom"))
        {
            return false;
        }
        ClientState readyState = _state;
        _state = ClientState.Joining;
        Enqueue(() => Rejoin(roomName, readyState));
        return true;
    }

    /// <summary>
    /// After a disconnect, connects again and rejoins the room last entered.
    /// </summary>
    public static bool ReconnectAndRejoin()
    {
        string roomName = networkingPeer.enterRoomParamsCache.RoomName;
        if ((_state != ClientState.Disconnected && _state != ClientState.PeerCreated) || string.IsNullOrEmpty(roomName))
        {
            return false;
        }
        _state = ClientState.Joining;
        Enqueue(() =>
        {
            SendMonoMessage("OnConnectedToPhoton", null);
            Rejoin(roomName, ClientState.ConnectedToMaster);
        });
        return true;
    }

    /// <summary>
    /// Sends an event to the room's plug-in, if it has one, and to the room's receivers. The
    /// content is serialized as for the wire; only this client can receive it here (All, or
    /// MasterClient while this client is master), through OnEventCall on a later frame.
    /// </summary>
    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
    {
        if (!inRoom || eventCode >= 200)
        {
            Debug.LogWarning("RaiseEvent() failed. Your event is not being sent! Check if your are in a Room and the eventCode must be less than 200 (0..199).");
            return false;
        }
        // The sendReliable argument and all options except ReceiverCode (such as target actors,
        // caching and interest group) are ignored here. In PUN, these decide delivery, whether the
        // event is cached and who receives it.
        byte[] data = Protocol.Serialize(eventContent);
        if (_room.Plugin != null)
        {
            _room.Plugin.OnEvent(LocalPlayer.ID, eventCode, Protocol.Deserialize(data));
        }
        byte receivers = (options ?? RaiseEventOptions.Default).ReceiverCode;
        if (receivers == ReceiversAll || (receivers == ReceiversMasterClient && isMasterClient))
        {
            int senderId = LocalPlayer.ID;
            Enqueue(() =>
            {
                EventCallback callback = OnEventCall;
                if (callback != null)
                {
                    callback(eventCode, Protocol.Deserialize(data), senderId);
                }
            });
        }
        return true;
    }

    private static bool IsReadyForOperations(string operation)
    {
        if (_state == ClientState.ConnectedToMaster || _state == ClientState.JoinedLobby)
        {
            return true;
        }
        Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster. State: " + _state);
        return false;
    }

    private static void JoinFailed(ClientState readyState, short code, string message)
    {
        _state = readyState;
        SendMonoMessage("OnPhotonJoinRoomFailed", new object[] { new object[] { code, message } });
    }

    private static void Rejoin(string roomName, ClientState readyState)
    {
        Room found = FindRoom(roomName);
        if (found == null)
        {
            JoinFailed(readyState, ErrorGameDoesNotExist, "Game does not exist");
            return;
        }
        string userId = AuthValues != null ? AuthValues.UserId : null;
        PhotonPlayer slot = found.Players.Find(p => p.IsInactive && p.UserId == userId);
        if (slot == null)
        {
            JoinFailed(readyState, ErrorRejoinerNotFound, "Rejoiner not found");
            return;
        }
        found.Players.Remove(slot);
        EnterRoom(found, true, slot.ID);
        SendMonoMessage("OnJoinedRoom", null);
        JoinPlugin();
    }

    private static void JoinPlugin()
    {
        if (inRoom && _room.Plugin != null)
        {
            _room.Plugin.OnJoin(LocalPlayer);
        }
    }

    /// <summary>
    /// Runs the plug-ins of the rooms kept here on the server's clock.
    /// </summary>
    internal static void UpdateRoomPlugins()
    {
        List<Room> rooms;
        lock (Rooms)
        {
            rooms = new List<Room>(Rooms.Values);
        }
        foreach (Room kept in rooms)
        {
            if (kept.Plugin != null)
            {
                kept.Plugin.Update(DateTime.UtcNow);
            }
        }
    }

    /// <summary>
    /// An event from a room's plug-in to one actor: it reaches this client on a later frame while
    /// it is that actor in that room.
    /// </summary>
    internal static void SendFromServer(Room target, int actorId, byte eventCode, object content, int senderId)
    {
        byte[] data = Protocol.Serialize(content);
        Enqueue(() =>
        {
            EventCallback callback = OnEventCall;
            if (callback != null && inRoom && _room == target && LocalPlayer.ID == actorId)
            {
                callback(eventCode, Protocol.Deserialize(data), senderId);
            }
        });
    }

    private static Room FindRoom(string roomName)
    {
        if (string.IsNullOrEmpty(roomName))
        {
            return null;
        }
        lock (Rooms)
        {
            Room found;
            if (!Rooms.TryGetValue(roomName, out found))
            {
                return null;
            }
            if (!found.IsAlive(DateTime.UtcNow))
            {
                Rooms.Remove(roomName);
                return null;
            }
            return found;
        }
    }

    private static void EnterRoom(Room target, bool rejoin, int actorId)
    {
        LocalPlayer.ID = actorId > 0 ? actorId : target.NextActorNr;
        target.NextActorNr = Math.Max(target.NextActorNr, LocalPlayer.ID + 1);
        LocalPlayer.UserId = AuthValues != null ? AuthValues.UserId : null;
        LocalPlayer.IsInactive = false;
        target.Players.Add(LocalPlayer);
        target.ElectMaster();
        _room = target;
        _state = ClientState.Joined;
        networkingPeer.enterRoomParamsCache = new EnterRoomParams { RoomName = target.Name, RejoinOnly = rejoin };
    }

    private static void LeaveCurrentRoom()
    {
        Room left = _room;
        _room = null;
        if (left == null || !left.Players.Contains(LocalPlayer))
        {
            return;
        }
        left.Players.Remove(LocalPlayer);
        if (left.PlayerTtl != 0)
        {
            PhotonPlayer slot = new PhotonPlayer(LocalPlayer.ID, LocalPlayer.NickName)
            {
                UserId = LocalPlayer.UserId,
                IsInactive = true
            };
            Room.MergeProperties(slot.CustomProperties, LocalPlayer.CustomProperties);
            left.Players.Add(slot);
        }
        if (left.ActiveCount == 0)
        {
            left.EmptySince = DateTime.UtcNow;
        }
        left.ElectMaster();
        LocalPlayer.ID = -1;
    }

    #endregion

    #region dispatch

    internal static void Enqueue(Action action)
    {
        lock (QueueLock)
        {
            Queued.Enqueue(action);
        }
        if (_handler == null)
        {
            GameObject go = new GameObject("PhotonMono");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _handler = go.AddComponent<PhotonHandler>();
        }
    }

    /// <summary>
    /// Runs what was queued before this frame; what those steps queue runs on the next frame.
    /// </summary>
    internal static void DispatchQueued()
    {
        if (!_isMessageQueueRunning)
        {
            return;
        }
        Action[] batch;
        lock (QueueLock)
        {
            batch = Queued.ToArray();
            Queued.Clear();
        }
        for (int i = 0; i < batch.Length; i++)
        {
            if (!_isMessageQueueRunning)
            {
                lock (QueueLock)
                {
                    List<Action> rest = new List<Action>(batch.Length - i + Queued.Count);
                    for (int j = i; j < batch.Length; j++)
                    {
                        rest.Add(batch[j]);
                    }
                    rest.AddRange(Queued);
                    Queued.Clear();
                    foreach (Action action in rest)
                    {
                        Queued.Enqueue(action);
                    }
                }
                return;
            }
            try
            {
                batch[i]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// Calls the named callback on every MonoBehaviour of SendMonoMessageTargets (every live
    /// MonoBehaviour when it is null) that has a method of that name.
    /// </summary>
    internal static void SendMonoMessage(string methodName, object[] parameters)
    {
        List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        if (SendMonoMessageTargets != null)
        {
            foreach (GameObject go in SendMonoMessageTargets)
            {
                if (go != null)
                {
                    behaviours.AddRange(go.GetComponents<MonoBehaviour>());
                }
            }
        }
        else
        {
            behaviours.AddRange(UnityEngine.Object.FindObjectsOfType<MonoBehaviour>());
        }
        int count = parameters == null ? 0 : parameters.Length;
        foreach (MonoBehaviour behaviour in behaviours)
        {
            if (behaviour == null)
            {
                continue;
            }
            MethodInfo method = FindCallback(behaviour.GetType(), methodName, count);
            if (method == null)
            {
                continue;
            }
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : parameters);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }

    private static MethodInfo FindCallback(Type type, string methodName, int parameterCount)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo method in t.GetMethods(flags))
            {
                if (method.Name != methodName)
                {
                    continue;
                }
                int length = method.GetParameters().Length;
                if (length == parameterCount || length == 0)
                {
                    return method;
                }
            }
        }
        return null;
    }

    #endregion
}
