/// <summary>Aimed target (all, other, master) for photonView.RPC(), used with networking.</summary>
public enum PhotonTargets
{
    /// <summary>Sends the RPC to everyone else and executes it immediately on this client. Player who join later will not execute this RPC.</summary>
    All,
    /// <summary>Sends the RPC to everyone else. This client does not execute the RPC. Player who join later will not execute this RPC.</summary>
    Others,
    /// <summary>Sends the RPC to MasterClient only. Careful: the MasterClient might disconnect before it executes and buffers are cleaned up.</summary>
    MasterClient,
    /// <summary>Sends the RPC to everyone (including this client) through the server and buffers it for players joining later. Use with care!</summary>
    AllBuffered,
    /// <summary>Sends the RPC to everyone else (not this client) through the server and buffers it for players joining later. Use with care!</summary>
    OthersBuffered,
    /// <summary>Sends the RPC to everyone (including this client) through the server but does not buffer it. Useful to delay execution but register it for all players. Use with care!</summary>
    AllViaServer,
    /// <summary>Sends the RPC to everyone (including this client) through the server and buffers it for players joining later. Use with care!</summary>
    AllBufferedViaServer
}
