// Stands in for PUN classic's PhotonPlayer: an actor of the current room with its custom properties.
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    internal PhotonPlayer(int actorId, string nickName)
    {
        ID = actorId;
        NickName = nickName;
        CustomProperties = new Hashtable();
    }

    public int ID { get; internal set; }

    public string NickName { get; internal set; }

    internal string UserId { get; set; }

    public bool IsInactive { get; internal set; }

    public Hashtable CustomProperties { get; internal set; }

    public bool IsMasterClient
    {
        get
        {
            Room room = PhotonNetwork.room;
            return room != null && room.MasterClientId == ID;
        }
    }

    /// <summary>
    /// Merges the given properties into this player's; a null value removes its key. In a room the
    /// change is announced through OnPhotonPlayerPropertiesChanged on a later frame.
    /// </summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        if (propertiesToSet == null)
        {
            return;
        }
        Hashtable changed = Room.MergeProperties(CustomProperties, propertiesToSet);
        Room room = PhotonNetwork.room;
        if (room != null && room.Players.Contains(this))
        {
            PhotonNetwork.Enqueue(() => PhotonNetwork.SendMonoMessage("OnPhotonPlayerPropertiesChanged", new object[] { new object[] { this, changed } }));
        }
    }

    public static PhotonPlayer Find(int ID)
    {
        Room room = PhotonNetwork.room;
        if (room == null)
        {
            return null;
        }
        return room.Players.Find(p => p.ID == ID);
    }

    public override string ToString()
    {
        return string.Format("#{0:00} '{1}'{2}", ID, NickName, IsInactive ? " (inactive)" : string.Empty);
    }
}
