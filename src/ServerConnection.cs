/// <summary>
/// Names the three server kinds a client can be connected to: master, game and name server.
/// </summary>
public enum ServerConnection
{
    MasterServer,
    GameServer,
    NameServer
}
