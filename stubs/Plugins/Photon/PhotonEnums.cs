// Stands in for PUN classic's state enums (ClientState, ConnectionState, DisconnectCause, CustomAuthenticationType).
public enum ClientState
{
    PeerCreated,
    ConnectingToMasterserver,
    ConnectedToMaster,
    JoinedLobby,
    Joining,
    Joined,
    Disconnecting,
    Disconnected
}

public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting
}

public enum DisconnectCause
{
}

public enum CustomAuthenticationType : byte
{
    Custom = 0,
    None = byte.MaxValue
}
