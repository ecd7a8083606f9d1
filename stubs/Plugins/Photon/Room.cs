// Stands in for PUN classic's Room: a room kept on this machine, with its players, master client and custom properties.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// Keeps the players, the choice of master and property merges in this object, where PUN's Room
/// mirrors state that the Photon server holds.
/// </summary>
public class Room
{
    internal readonly List<PhotonPlayer> Players = new List<PhotonPlayer>();

    internal int NextActorNr = 1;

    internal int PlayerTtl;

    internal int EmptyRoomTtl;

    internal DateTime EmptySince;

    internal RoomPlugin Plugin;

    internal Room(string name, RoomOptions options)
    {
        Name = name;
        IsOpen = true;
        MaxPlayers = options.MaxPlayers;
        PlayerTtl = options.PlayerTtl;
        EmptyRoomTtl = options.EmptyRoomTtl;
        CustomProperties = new Hashtable();
        if (options.CustomRoomProperties != null)
        {
            MergeProperties(CustomProperties, options.CustomRoomProperties);
        }
    }

    public string Name { get; private set; }

    /// <summary>
    /// Setting IsOpen or MaxPlayers only updates this object; PUN's setters also send the change to
    /// the server when this is the joined room.
    /// </summary>
    public bool IsOpen { get; set; }

    public int MaxPlayers { get; set; }

    public int MasterClientId { get; internal set; }

    public Hashtable CustomProperties { get; private set; }

    public int PlayerCount
    {
        get { return Players.Count; }
    }

    internal int ActiveCount
    {
        get { return Players.FindAll(p => !p.IsInactive).Count; }
    }

    /// <summary>
    /// A room lives while one player is active in it, and EmptyRoomTtl milliseconds after the last
    /// one left.
    /// </summary>
    internal bool IsAlive(DateTime now)
    {
        return ActiveCount > 0 || (now - EmptySince).TotalMilliseconds < EmptyRoomTtl;
    }

    internal void ElectMaster()
    {
        PhotonPlayer master = Players.Find(p => p.ID == MasterClientId && !p.IsInactive);
        if (master != null)
        {
            return;
        }
        MasterClientId = 0;
        foreach (PhotonPlayer player in Players)
        {
            if (!player.IsInactive && (MasterClientId == 0 || player.ID < MasterClientId))
            {
                MasterClientId = player.ID;
            }
        }
    }

    internal static Hashtable MergeProperties(Hashtable target, Hashtable propertiesToSet)
    {
        Hashtable changed = new Hashtable();
        foreach (KeyValuePair<object, object> pair in propertiesToSet)
        {
            if (pair.Value == null)
            {
                target.Remove(pair.Key);
            }
            else
            {
                target[pair.Key] = pair.Value;
            }
            changed[pair.Key] = pair.Value;
        }
        return changed;
    }

    public override string ToString()
    {
        return string.Format("Room: '{0}' {1} {2}/{3} players.", Name, IsOpen ? "open" : "closed", PlayerCount, MaxPlayers);
    }
}
