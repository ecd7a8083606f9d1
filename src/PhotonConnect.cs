/*
 * Connects the local player to a Photon master server and then places them in a match room.
 * Connect sets custom authentication, publishes the tank loadout and profile as player properties,
 * and connects to the configured server. When the master-connected event arrives, training-camp
 * players create a room at once, while others try a random room in a SQL lobby filtered on the
 * C0–C4 match properties. A failed random join falls back to creating a room that advertises those
 * same properties. Each method first reads its own static hotfix bridge; when that bridge is set
 * it is invoked and the built-in branch is skipped.
 */
using System;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using XLua;

/// <summary>
/// 游戏连接节点
/// </summary>
public sealed class PhotonConnect : MonoBehaviour
{
    [Header("游戏模式")]
    public GameMode GameMode;           //比赛模式

    [Header("活动模式")]
    public ActMode ActMode;

    [Header("游戏时长(s)")]
    public int MaxGameTime = 180;

    [Header("加时时长(s)")]
    public int OvertimeTime = 60;

    [EnumLabelAttribute("地形")]
    public TerrainName TerrainName;

    [Header("友军伤害")]
    public bool FriendlyFire;

    [Header("参战人数")]
    public int PlayerNumbers;

    /// <summary>
    /// Sent as C1 both in the random-join filter and in created rooms, so players only meet rooms
    /// made with the same MatchMode.
    /// </summary>
    public int MatchMode;

    /// <summary>
    /// 当前匹配均分
    /// </summary>
    public int CurMatchFac;

    /// <summary>
    /// MinMatchFac and MaxMatchFac become C3 and C4 of a created room. JoinRandomRoom accepts a
    /// room only when C3 &lt;= CurMatchFac &lt;= C4, so a room made with 1000 and 1400 takes a
    /// joiner at 1200 but not one at 1500.
    /// </summary>
    public int MinMatchFac;
    public int MaxMatchFac;

    [Header("是否有AI")]
    public bool AllowAI;
    /// <summary>
    /// Copied unchanged into the room property "AI" when this client creates the room.
    /// </summary>
    public string AIInfo;

    /// <summary>
    /// Stored in created rooms as "MAN", next to the "AA" flag that says whether AI is allowed at
    /// all.
    /// </summary>
    [Header("可以有多少AI")]
    public byte MaxAINum;

    [Header("出战坦克")]
    public byte TankId = 1;

    #region Hotfix
    private void Awake()
    {
        DelegateBridge hotfix = __Hotfix0_Awake;
        if (hotfix != null)
        {
            hotfix.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // Without a hotfix the component turns itself off, so the event subscriptions made in
            // OnEnable depend on something enabling it later.
            enabled = false;
        }
    }

    private void OnEnable()
    {
        DelegateBridge hotfix = __Hotfix0_OnEnable;
        if (hotfix != null)
        {
            hotfix.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // Each += here has a matching -= in OnDisable. The events are static, so an unmatched
            // subscription would keep calling this instance after it is disabled.
            TankPhotonPlugin.OnCustomAuthenticationFailedEvent += OnOnCustomAuthenticationFailedEvent;
            TankPhotonPlugin.OnConnectedToMasterEvent += OnOnConnectedToMasterEvent;
            TankPhotonPlugin.OnPhotonRandomJoinFailedEvent += OnOnPhotonRandomJoinFailedEvent;
        }
    }

    private void OnOnPhotonRandomJoinFailedEvent(object[] obj)
    {
        DelegateBridge hotfix = __Hotfix0_OnOnPhotonRandomJoinFailedEvent;
        if (hotfix != null)
        {
            hotfix.__Gen_Delegate_Imp17(this, obj);
        }
        else
        {
            Debugger.Log("OnPhotonRandomJoinFailed, so create a room");
            // When no room matches the filter, this client creates one from its own settings, and
            // later random joins with matching values can find it.
            CreateRoom();
        }
    }

    private void OnOnConnectedToMasterEvent()
    {
        DelegateBridge hotfix = __Hotfix0_OnOnConnectedToMasterEvent;
        if (hotfix != null)
        {
            hotfix.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // The training camp skips matchmaking and always gets a fresh room of its own.
            if (TutorialMgr.Inst.IsInTrainingCamp())
            {
                CreateRoom();
            }
            else
            {
                JoinRandomRoom();
            }
        }
    }

    private void OnOnCustomAuthenticationFailedEvent(string debugMessage)
    {
        DelegateBridge hotfix = __Hotfix0_OnOnCustomAuthenticationFailedEvent;
        if (hotfix != null)
        {
            hotfix.__Gen_Delegate_Imp17(this, debugMessage);
        }
        else
        {
            Debugger.LogError("OnCustomAuthenticationFailed : " + debugMessage);
            // The server's message is only logged and shown in an Ok dialog; no reconnect is
            // attempted here.
            Android.ShowDialog(string.Empty, debugMessage, "Ok", null);
        }
    }

    private void OnDisable()
    {
        DelegateBridge hotfix = __Hotfix0_OnDisable;
        if (hotfix != null)
        {
            hotfix.__Gen_Delegate_Imp21(this);
        }
        else
        {
            TankPhotonPlugin.OnCustomAuthenticationFailedEvent -= OnOnCustomAuthenticationFailedEvent;
            TankPhotonPlugin.OnConnectedToMasterEvent -= OnOnConnectedToMasterEvent;
            TankPhotonPlugin.OnPhotonRandomJoinFailedEvent -= OnOnPhotonRandomJoinFailedEvent;
        }
    }

    [InspectorButton(InspectorDiplayMode.Runtime)]
    public void Connect()
    {
        DelegateBridge hotfix = __Hotfix0_Connect;
        if (hotfix != null)
        {
            hotfix.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // we don't want to connect again about.
            if (PhotonNetwork.connected)
            {
                return;
            }
            // The user id is sent both as the AuthValues UserId and as an auth parameter, along
            // with the client version, for the custom authentication check.
            PhotonNetwork.AuthValues = new AuthenticationValues
            {
                UserId = Identifys.UserId,
                AuthType = CustomAuthenticationType.Custom
            };


            PhotonNetwork.playerName = UserProfile.Inst.UserAlias;
            PhotonNetwork.AuthValues.AddAuthParameter("UserId", Identifys.UserId);
            PhotonNetwork.AuthValues.AddAuthParameter("Version", GameConfig.Version);

            // some per player properties also custom by here globally. 
            // 装备

            int turretId = ProfileMgr.TurretProfile.GetActiveTurret(TankId);
            int barrelId = ProfileMgr.TurretProfile.GetActiveBarrel(TankId);
            int armorId = ProfileMgr.TurretProfile.GetActiveArmor(TankId);
            int coatId = ProfileMgr.CoatProfile.GetTankActiveCoat(TankId);
            // Combat power is published under "CP" beside the part ids read just above.
            float tankPower = TankAttrMgr.Inst.CalcTankCombatPower(TankId);
            string backUpInfo = BattleEntrance.CollectPlayerBackupInfo();

            // Turret, barrel, armor and coat ids are cast to byte below, so they must fit in 0–255
            // to keep their values.
            PhotonPlayer normalPlayerFactory = PhotonNetwork.player;
            Hashtable perPlayerProperties = new Hashtable
            {
                { "TID", TankId },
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
                { "AM", (int)ActMode },
                { "CP", tankPower },
                { "BI", backUpInfo },
            };
            normalPlayerFactory.SetCustomProperties(perPlayerProperties);

            string bestServerAddress = CfgDataCollection.GetPhotonCfgData().BestServerAddress;
            // The server address and port both come from the Photon config. The app id and game
            // version passed are empty strings.
            PhotonNetwork.ConnectToMaster(bestServerAddress, CfgDataCollection.GetPhotonCfgData().Port, string.Empty, string.Empty);
        }
    }

    [InspectorButton(InspectorDiplayMode.Runtime)]
    private void CloseRoom()
    {
        DelegateBridge hotfix = __Hotfix0_CloseRoom;
        if (hotfix != null)
        {
            hotfix.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // Closing needs both a connection and a current room. Setting IsOpen to false keeps
            // the players already inside but stops new joins.
            if (PhotonNetwork.connected && PhotonNetwork.room != null)
            {
                PhotonNetwork.room.IsOpen = false;
            }
        }
    }

    /// <summary>
    /// Join a random public room with lobby filter.
    /// </summary>
    void JoinRandomRoom()
    {
        DelegateBridge hotfix = __Hotfix0_JoinRandomRoom;
        if (hotfix != null)
        {
            hotfix.__Gen_Delegate_Imp21(this);
        }
        else
        {
            // Removes the stored "LastPhotonRoom" entry before matchmaking starts.
            ClearLastPhotonRoom();
            Debugger.LogFormat("JoinRandomRoom");
            var lobby = new TypedLobby("myLobby", LobbyType.SqlLobby);
            // With MatchVersion 3, MatchMode 2 and CurMatchFac 1200, the filter reads "C0 = 3 AND
            // C1 = 2 AND C2 = 0 AND  C3 <= 1200 AND C4 >= 1200". C2 is fixed at 0, which is the
            // value CreateRoom writes.
            var custRoomInfo =
                string.Format("C0 = {0} AND C1 = {1} AND C2 = {2} AND  C3 <= {3} AND C4 >= {3}",
                    CfgDataCollection.GetPhotonCfgData().MatchVersion, MatchMode, 0, CurMatchFac);
            // No expected room properties and 0 as the max-player count are passed, so only the
            // SQL filter narrows the choice. FillRoom mode is used.
            PhotonNetwork.JoinRandomRoom(null, 0, MatchmakingMode.FillRoom, lobby, custRoomInfo, null);
        }
    }

    /// <summary>
    /// Create custom room with lobby.
    /// </summary>
    private void CreateRoom()
    {
        DelegateBridge hotfix = __Hotfix0_CreateRoom;
        if (hotfix != null)
        {
            hotfix.__Gen_Delegate_Imp21(this);
        }
        else
        {
            var lobby = new TypedLobby("myLobby", LobbyType.SqlLobby);

            string roomName = BattleSetting.GetRoomName(false);

            // PlayerTtl is int.MaxValue, so an inactive player stays in the room for that many
            // milliseconds. GT, OT and IV are given in milliseconds: a MaxGameTime of 180 becomes
            // 180000.
            RoomOptions option = new RoomOptions
            {
                MaxPlayers = (byte)PlayerNumbers,
                EmptyRoomTtl = CfgDataCollection.GetPhotonCfgData().EmptyRoomTtl,
                PlayerTtl = int.MaxValue,
                Plugins = new[] { CfgDataCollection.GetPhotonCfgData().PluginName },

                CustomRoomProperties = new Hashtable
                {
                    {"M", GameMode},
                    {"GT", MaxGameTime*1000},
                    {"OT", OvertimeTime*1000},
                    {"T", TerrainName},
                    {"FF", (byte) (FriendlyFire ? 1 : 0)},
                    {"AA", (byte) (AllowAI ? 1 : 0)},
                    {"MAN", MaxAINum},
                    {"FB", (byte)0},
                    {"IO", (byte)0},
                    {"IF", (byte)0},
                    {"AI", AIInfo},
                    { "TC",(byte)(TutorialMgr.Inst.IsInTrainingCamp() ? 1 : 0)},
                    {"IV", CfgDataCollection.GetMiscCfgData().Invincibility*1000},
                    {"DV", BattleEntrance.GetPhotonCfgDataVersion() },
                    {"C0",CfgDataCollection.GetPhotonCfgData().MatchVersion},
                    {"C1",MatchMode},
                    {"C2",0},    //匹配 状态 等级
                    {"C3",MinMatchFac},    //均分段开始
                    {"C4",MaxMatchFac},    //均分段结束
                }
            };

            // Every custom key is listed for the lobby, so the SQL filter in JoinRandomRoom can
            // read C0–C4. The cast to string holds because every key above is a string literal.
            option.CustomRoomPropertiesForLobby = option.CustomRoomProperties.Keys.Select(k => (string)k).ToArray();

            // The finished options are handed to the Lua function manager just before the room is
            // created.
            MonoSingleton<XLuaEnvManager>.Inst.FuncMgr.DebugRO(option);
            PhotonNetwork.CreateRoom(roomName, option, lobby);
        }
    }

    public static void ClearLastPhotonRoom()
    {
        DelegateBridge hotfix = __Hotfix0_ClearLastPhotonRoom;
        if (hotfix != null)
        {
            hotfix.__Gen_Delegate_Imp2();
        }
        else
        {
            // Save writes the deletion to disk immediately, without waiting for the application to
            // quit.
            PlayerPrefs.DeleteKey("LastPhotonRoom");
            PlayerPrefs.Save();
        }
    }

    #endregion


    #region Xlua
    /// <summary>
    /// Each bridge is null unless a hotfix assigns it, and while it is null the matching method
    /// runs its built-in branch.
    /// </summary>
    private static DelegateBridge _c__Hotfix0_ctor;
    private static DelegateBridge __Hotfix0_Awake;
    private static DelegateBridge __Hotfix0_OnEnable;
    private static DelegateBridge __Hotfix0_OnOnPhotonRandomJoinFailedEvent;
    private static DelegateBridge __Hotfix0_OnOnConnectedToMasterEvent;
    private static DelegateBridge __Hotfix0_OnOnCustomAuthenticationFailedEvent;
    private static DelegateBridge __Hotfix0_OnDisable;
    private static DelegateBridge __Hotfix0_Connect;
    private static DelegateBridge __Hotfix0_CloseRoom;
    private static DelegateBridge __Hotfix0_JoinRandomRoom;
    private static DelegateBridge __Hotfix0_CreateRoom;
    private static DelegateBridge __Hotfix0_ClearLastPhotonRoom;

    public PhotonConnect()
    {
        DelegateBridge hotfix = _c__Hotfix0_ctor;
        if (hotfix != null)
        {
            hotfix.__Gen_Delegate_Imp21(this);
        }
    }
    #endregion
}
