/*
 * Starts friendly battles, either by creating a room for a given game mode or by joining a named
 * room. Each public entry first prepares battle settings, then branches on the Photon client
 * state: a client already at the master server acts at once, one still connecting queues the
 * action, and any other client sets auth and player properties, then connects. The private room
 * methods register the success and failure callbacks on TankPhotonPlugin before sending the Photon
 * request, so results come back only through those events. Every method first checks its static
 * DelegateBridge and, when a Lua patch is bound, runs that instead of its own body.
 */
using ExitGames.Client.Photon;
using System.Linq;
using UnityEngine;
using XLua;

public static class PhotonHelper
{
    /// <summary>
    /// Each bridge is null unless a Lua patch is bound; when it is set, the matching method passes
    /// its arguments on and skips the C# body entirely.
    /// </summary>
    private static DelegateBridge __Hotfix0_CreateFriendlyBattle;
    private static DelegateBridge __Hotfix0_JoinFriendlyBattle;
    private static DelegateBridge __Hotfix0_CreateFriendlyBattleRoom;
    private static DelegateBridge __Hotfix0_JoinFriendlyBattleRoom;

    /// <summary>
    /// A client already in the ConnectedToMaster state goes straight to room creation; one still
    /// connecting waits for the master; any other state sets auth and properties, then connects.
    /// </summary>
    public static void CreateFriendlyBattle(GameMode gameMode, System.Action success, System.Action failed)
    {
        DelegateBridge hotfix = __Hotfix0_CreateFriendlyBattle;
        if (hotfix != null)
        {
            hotfix.__Gen_Delegate_Imp163(gameMode, success, failed);
        }
        else
        {
            // PrepareBattle runs in every branch and before the state check, so battle settings
            // are ready even when the room request comes later from a queued handler.
            BattleSetting.PrepareBattle(gameMode, ActMode.None, true, true);

            // Any state other than these two, including being inside a room, takes the final
            // branch and starts a new connect.
            if (PhotonNetwork.connectionStateDetailed == ClientState.ConnectedToMaster)
            {
                CreateFriendlyBattleRoom(gameMode, success, failed);
            }
            else if (PhotonNetwork.connectionStateDetailed == ClientState.ConnectingToMasterserver)
            {
                // A connect is already in progress here, so no auth or player properties are set
                // again; the properties are the ones the earlier caller set when it started that
                // connect.
                TankPhotonPlugin.RegisterConnectedToMasterEvent(() =>
                {
                    CreateFriendlyBattleRoom(gameMode, success, failed);
                });
                // The same failed callback is handed on to CreateFriendlyBattleRoom later, so one
                // callback covers both a failed connection and a failed room creation.
                TankPhotonPlugin.RegisterFailedToConnectToPhotonEvent(failed);
            }
            else
            {
                // Handlers are registered before ConnectToMaster, so the connected or failed
                // callback cannot fire before anyone is listening.
                TankPhotonPlugin.RegisterConnectedToMasterEvent(() =>
                {
                    CreateFriendlyBattleRoom(gameMode, success, failed);
                });
                TankPhotonPlugin.RegisterFailedToConnectToPhotonEvent(failed);

                PhotonNetwork.AuthValues = new AuthenticationValues
                {
                    UserId = Identifys.UserId,
                    AuthType = CustomAuthenticationType.Custom
                };

                PhotonNetwork.playerName = UserProfile.Inst.UserAlias;
                PhotonNetwork.AuthValues.AddAuthParameter("UserId", Identifys.UserId);
                PhotonNetwork.AuthValues.AddAuthParameter("Version", GameConfig.Version);

                // Unlike PhotonConnect, the loadout comes from the profile's active tank, and no
                // combat power "CP" is sent.
                int tank = ProfileMgr.LocalUserProfile.ActiveTank;

                int turretId = ProfileMgr.TurretProfile.GetActiveTurret(tank);
                int barrelId = ProfileMgr.TurretProfile.GetActiveBarrel(tank);
                int armorId = ProfileMgr.TurretProfile.GetActiveArmor(tank);
                int coatId = ProfileMgr.CoatProfile.GetTankActiveCoat(tank);
                string backUpInfo = BattleEntrance.CollectPlayerBackupInfo();

                // The keys match those PhotonConnect.Connect publishes except "CP", so room code
                // reading them sees the same layout from either path.
                PhotonPlayer playerFactory = PhotonNetwork.player;
                // "URL" is GameConfig.Url with each "index" replaced by "Photon", and "AM" is
                // always ActMode.None on this path.
                Hashtable perPlayerProperties = new Hashtable
                {
                    { "TID", (byte)tank },
                    { "TIX", (byte)turretId },
                    { "BIX", (byte)barrelId },
                    { "AIX", (byte)armorId },
                    { "CID", (byte)coatId },
                    { "WID", ProfileMgr.WeaponProfile.GetActiveWeapon() },
                    { "AID", UserProfile.Inst.UserAvatar },
                    { "ID", UserProfile.Inst.id },
                    { "URL", GameConfig.Url.Replace("index", "Photon")     },
                    { "VR", GameConfig.Version },
                    { "PF", GameConfig.Platform.ToString() },
                    { "RG", GameConfig.Region.ToString() },
                    { "AR", (byte)1 },
                    { "AM", (int)ActMode.None },
                    { "BI", backUpInfo }
                };
                playerFactory.SetCustomProperties(perPlayerProperties);

                // Both the address and the port come from the Photon config here, whereas
                // JoinFriendlyBattle takes the address from its caller.
                string bestServerAddress = CfgDataCollection.GetPhotonCfgData().BestServerAddress;
                PhotonNetwork.ConnectToMaster(bestServerAddress, CfgDataCollection.GetPhotonCfgData().Port, string.Empty, string.Empty);
            }
        }
    }

    /// <summary>
    /// The room's server address comes from the inviter, so the joiner connects to that address,
    /// not the configured best server.
    /// </summary>
    public static void JoinFriendlyBattle(string roomName, string server, System.Action success, System.Action failed)
    {
        DelegateBridge hotfix = __Hotfix0_JoinFriendlyBattle;
        if (hotfix != null)
        {
            hotfix.__Gen_Delegate_Imp25(roomName, server, success, failed);
        }
        else
        {
            // GameMode.Unknown is passed because the real mode is set by the room being joined.
            BattleSetting.PrepareBattle(GameMode.Unknown, ActMode.None, true, true);

            // The state is logged before branching, so the log shows which of the three paths the
            // join took.
            Debug.Log("JoinFriendlyBattle : " + PhotonNetwork.connectionStateDetailed);

            // Same state check as CreateFriendlyBattle: ConnectedToMaster skips auth and
            // goes straight to the join.
            if (PhotonNetwork.connectionStateDetailed == ClientState.ConnectedToMaster)
            {
                JoinFriendlyBattleRoom(roomName, success, failed);
            }
            else if (PhotonNetwork.connectionStateDetailed == ClientState.ConnectingToMasterserver)
            {
                // roomName is captured by the lambda, so the queued join uses the name given to
                // this call even if it runs much later.
                TankPhotonPlugin.RegisterConnectedToMasterEvent(() =>
                {
                    JoinFriendlyBattleRoom(roomName, success, failed);
                });
                TankPhotonPlugin.RegisterFailedToConnectToPhotonEvent(failed);
            }
            else
            {
                TankPhotonPlugin.RegisterConnectedToMasterEvent(() =>
                {
                    JoinFriendlyBattleRoom(roomName, success, failed);
                });
                TankPhotonPlugin.RegisterFailedToConnectToPhotonEvent(failed);

                // This setup repeats the final branch of CreateFriendlyBattle key for key; only
                // the address passed to ConnectToMaster differs.
                PhotonNetwork.AuthValues = new AuthenticationValues
                {
                    UserId = Identifys.UserId,
                    AuthType = CustomAuthenticationType.Custom
                };

                PhotonNetwork.playerName = UserProfile.Inst.UserAlias;
                PhotonNetwork.AuthValues.AddAuthParameter("UserId", Identifys.UserId);
                PhotonNetwork.AuthValues.AddAuthParameter("Version", GameConfig.Version);

                int tank = ProfileMgr.LocalUserProfile.ActiveTank;

                int turretId = ProfileMgr.TurretProfile.GetActiveTurret(tank);
                int barrelId = ProfileMgr.TurretProfile.GetActiveBarrel(tank);
                int armorId = ProfileMgr.TurretProfile.GetActiveArmor(tank);
                int coatId = ProfileMgr.CoatProfile.GetTankActiveCoat(tank);
                string backUpInfo = BattleEntrance.CollectPlayerBackupInfo();

                PhotonPlayer playerFactory = PhotonNetwork.player;
                Hashtable perPlayerProperties = new Hashtable
                {
                    { "TID", (byte)tank },
                    { "TIX", (byte)turretId },
                    { "BIX", (byte)barrelId },
                    { "AIX", (byte)armorId },
                    { "CID", (byte)coatId },
                    { "WID", ProfileMgr.WeaponProfile.GetActiveWeapon() },
                    { "AID", UserProfile.Inst.UserAvatar },
                    { "ID", UserProfile.Inst.id },
                    { "URL", GameConfig.Url.Replace("index", "Photon")     },
                    { "VR", GameConfig.Version },
                    { "PF", GameConfig.Platform.ToString() },
                    { "RG", GameConfig.Region.ToString() },
                    { "AR", (byte)1 },
                    { "AM", (int)ActMode.None},
                    { "BI", backUpInfo }
                };
                playerFactory.SetCustomProperties(perPlayerProperties);

                // The port still comes from the local config, so the inviter's server must accept
                // connections on that same port.
                PhotonNetwork.ConnectToMaster(server, CfgDataCollection.GetPhotonCfgData().Port,string.Empty, string.Empty);
            }
        }
    }

    private static void CreateFriendlyBattleRoom(GameMode gameMode, System.Action success, System.Action failed)
    {
        DelegateBridge hotfix = __Hotfix0_CreateFriendlyBattleRoom;
        if (hotfix != null)
        {
            hotfix.__Gen_Delegate_Imp163(gameMode, success, failed);
        }
        else
        {
            // Success and failure callbacks are registered before CreateRoom, since its result
            // arrives only through these events.
            TankPhotonPlugin.RegisterJoinedGameEvent(success);
            TankPhotonPlugin.RegisterPhotonCreateRoomFailedEvent(failed);
            int maxTime, minTime;
            // The two out values become "GT" and "OT" in milliseconds, with minTime going to "OT";
            // for example 180 and 60 seconds give 180000 and 60000. MaxPlayers comes from
            // GameModeExtend.GetPlayerNumber cast to byte.
            BattleSetting.GetGameTime(gameMode, false, true, out maxTime, out minTime);
            // FB 1 marks a friendly battle; AI, friendly fire and the C0 to C4 match keys are all
            // left out or zeroed.
            var options = new RoomOptions()
            {
                MaxPlayers = (byte)GameModeExtend.GetPlayerNumber(gameMode),
                EmptyRoomTtl = CfgDataCollection.GetPhotonCfgData().EmptyRoomTtl,
                PlayerTtl = int.MaxValue,
                Plugins = new[] { CfgDataCollection.GetPhotonCfgData().PluginName },

                CustomRoomProperties = new Hashtable
                {
                    {"M", gameMode},
                    {"GT", maxTime*1000},
                    {"OT", minTime*1000},
                    {"T", BattleSetting.GetRandomTerrain()},
                    {"FF", (byte) 0},
                    {"AA", (byte) 0},
                    {"MAN", (byte)0},
                    {"FB", (byte)1},
                    {"IO", (byte)0},
                    {"IF", (byte)0},
                    {"IV", CfgDataCollection.GetMiscCfgData().Invincibility*1000},
                    {"DV", BattleEntrance.GetPhotonCfgDataVersion() },
                }
            };

            // The key list is built after the Hashtable is filled, so any property added above is
            // published to the lobby as well.
            options.CustomRoomPropertiesForLobby = options.CustomRoomProperties.Keys.Select(k => (string)k).ToArray();

            // GetRoomName receives true here and false in matchmaking. JoinFriendlyBattleRoom
            // joins by exact name, so a joining client needs this name.
            string roomName = BattleSetting.GetRoomName(true);
            // A null lobby puts this room in the default lobby, away from the "myLobby"
            // matchmaking rooms.
            PhotonNetwork.CreateRoom(roomName, options, null);
        }
    }

    private static void JoinFriendlyBattleRoom(string roomName, System.Action success, System.Action failed)
    {
        DelegateBridge hotfix = __Hotfix0_JoinFriendlyBattleRoom;
        if (hotfix != null)
        {
            hotfix.__Gen_Delegate_Imp19(roomName, success, failed);
        }
        else
        {
            // On this path failure comes from the join-room failed event, not from the create-room
            // one used by CreateFriendlyBattleRoom.
            TankPhotonPlugin.RegisterJoinedGameEvent(success);
            TankPhotonPlugin.RegisterPhotonJoinRoomFailedEvent(failed);

            // JoinRoom passes no room options, so it can only enter a room that already exists
            // under this name.
            PhotonNetwork.JoinRoom(roomName);
        }
    }

}
