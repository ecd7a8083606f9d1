using ExitGames.Client.Photon;
using System;
using UnityEngine;

/// <summary>
/// Type of Lobby defines how room listing between clients are handled on Photon Servers.
/// </summary>
public enum LobbyType : byte
{
    /// <summary>Joins the lobby "AppId_default".</summary>
    Default = 0,
    
    /// <summary>Joins a lobby of type "Sqllobby" with the specified name. Room filtering is based on an SQL-like string.</summary>
    SqlLobby = 2,
    
    /// <summary>Joins a lobby of type "AsyncRandomlobby". Rooms are not sent but purely used for matchmaking.</summary>
    AsyncRandomLobby = 3
}
