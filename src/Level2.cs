/*
 * Sets up the garage scene. Awake points PageMgr at this scene's UI, makes sure a TankPhotonPlugin
 * exists, resets the room manager and the leaderboard and team-search timers, and hooks request
 * and IAP events. It then either rejoins the last Photon room or additively loads the CK scene.
 * When CK loads, OnSceneLoaded builds the main UI and unloads the earlier Level1 or Level5 scene
 * after a short delay. A failed connect or rejoin falls back to loading CK, and OnDestroy unhooks
 * the events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Garage Level（主城:游戏大厅/车库）
/// </summary>
public class Level2 : MonoBehaviour
{
    public TankPhotonPlugin PhotnPrefab;
    public Transform UIParent;
    public Transform TextTipParent;

    /// <summary>
    /// These pages are preloaded by InitUI once the CK scene has loaded and MainPage is shown.
    /// </summary>
    readonly List<string> _preloadPageNames = new List<string>
    {
        "Main_StorePage",
        "Main_GaragePage",
        "Main_BattlePage",
        "Main_EventsPage",
        "Main_SocialPage",

        "PopPage_MissionLog",
        "PopPage_Achievement",

        "Store_DiscountPage",
        "Store_GiftBagPage",
        "Store_SeniorPage",
        "PopPage_Daily",
        "PopPage_FirstCharge",

        "Daily_ActivityPage",
        "Activity_Overview",

        "PopPage_PersonalData",
    };

    void Awake()
    {
        PageMgr.UIParent = UIParent;
        PageMgr.TextTipParent = TextTipParent;
        SceneManager.sceneLoaded += OnSceneLoaded;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        // A TankPhotonPlugin already present in the loaded scenes is kept; the prefab is
        // instantiated only when none is found.
        var instPhoton = GameObject.FindObjectOfType<TankPhotonPlugin>();
        if (instPhoton == null)
        {
            GameObject.Instantiate(PhotnPrefab);
        }
        MonoSingleton<GameRoomMgr>.InstAC.Reset();
        Singleton<LeaderboardManager>.Inst.ResetLeaderboardTime();
        Singleton<TeamSearchManager>.Inst.ResetLastTime();

        // Request

        MonoSingleton<Request>.Inst.OnBeforeFlushEvent += OnBeforeFlushEvent;
        MonoSingleton<Request>.Inst.OnCompleteFlushEvent += OnCompleteFlushEvent;

        // IAP

        Singleton<IAPManager>.Inst.OnIAPDisableEvent += OnIAPDisableEvent;
        Singleton<IAPManager>.Inst.OnIAPNotSupportedEvent += OnIAPNotSupportedEvent;

        // Battle

        var runtimeSpriteMaker = MonoSingletonAC<RuntimeSpriteMaker>.Inst;

        var teamMessageHandler = MonoSingletonAC<TeamMessageHandler>.Inst;

        // CheckUnfinishedBattle either starts the rejoin coroutine or loads CK; the profile check
        // after it does not depend on which.
        CheckUnfinishedBattle();

        CheckIfNeedUpdateProfile();
    }

    void OnIAPNotSupportedEvent()
    {
        DialogPage.Show("Info", "BillingNotSupported", "Ok", null, true);
    }

    void OnIAPDisableEvent()
    {
        DialogPage.Show("Info", "IAPFunctionClosed", "Ok", null, true);
    }

    void OnBeforeFlushEvent(string methodName)
    {
        // Requests named here flush without the blocking overlay, so background calls such as
        // leaderboard or name checks leave the UI usable. Every other request shows BlockPage
        // until OnCompleteFlushEvent hides it.
        List<string> requests = new List<string>() {
            "GetTopPlayersLeaderboard",
            "GetTopTeamsLeaderboard",
            "CheckOnline",
            "CheckTeamName",
            "UpdateUserProfile",
            "SearchTeam",
            "GetCanJoinedTeams"
        };
        if (requests.Contains(methodName)) return;
        BlockPage.Show(true);
    }

    void OnCompleteFlushEvent()
    {
        BlockPage.Hide();
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode loadingMode)
    {
        // Scene handling runs only when the game was started from the first level.
        if (LevelManager.IsStartFromBegin)
        {
            Debugger.LogFormat("Level2, SceneLoaded, {0}, {1}", scene.name, loadingMode);
            // An additively loaded scene becomes the active scene, so objects created afterwards
            // are placed in it.
            if (loadingMode == LoadSceneMode.Additive)
            {
                SceneManager.SetActiveScene(scene);
            }

            if (scene.name == TerrainName.CK.ToString())
            {
                // CK
                CheckProfileBeforeEnterGarage();
                InitUI();
                PhotonNetwork.Disconnect();
                Singleton<IAPManager>.Inst.RequestProductData(CfgDataCollection.GetIapCfgData(true).GetAllProductIds());
                MonoSingleton<XLuaEnvManager>.Inst.enabled = true;

                // Level1 is checked first and Level5 only if Level1 is not loaded, so at most one
                // earlier scene is unloaded, half a second after CK loads.
                var delay = 0.5f;
                var scenePre1 = SceneManager.GetSceneByName("Level1");
                if (scenePre1.isLoaded)
                {
                    StartCoroutine(UnloadScene(scenePre1, delay));
                }
                else
                {
                    var scenePre2 = SceneManager.GetSceneByName("Level5");
                    if (scenePre2.isLoaded)
                    {
                        StartCoroutine(UnloadScene(scenePre2, delay));
                    }
                }
            }
        }
    }

    static IEnumerator UnloadScene(Scene scene, float delay = 0f)
    {
        // Validity and loaded state are checked after the wait because the scene may have been
        // unloaded in the meantime.
        if (delay > 0f)
        {
            yield return Yielders.GetWaitForSeconds(delay);
        }
        if (scene.IsValid() && scene.isLoaded)
        {
            SceneManager.UnloadSceneAsync(scene);
        }
    }

    void CheckUnfinishedBattle()
    {
        // An empty string means no saved room, so the method goes straight to loading CK.
        var lastRoom = PlayerPrefs.GetString("LastPhotonRoom", string.Empty);
        if (!string.IsNullOrEmpty(lastRoom))
        {
            Debug.LogFormat("LastRoom : [{0}] ", lastRoom);

            // An entry without exactly four parts, or whose limit is negative or has run out, is
            // cleared and CK is loaded instead.
            string[] values = lastRoom.Split(new char[] { ':' });
            if (values.Length == 4)
            {
                long time;
                long.TryParse(values[2], out time);
                int limitTime;
                int.TryParse(values[3], out limitTime);

                // The saved entry is "server:room:ticks:limit"; a limit of 0 means no expiry,
                // otherwise the limit is in milliseconds and is scaled to ticks at 10,000 per ms,
                // so a limit of 30000 allows 300,000,000 ticks (30 s) since the saved time. A
                // failed parse leaves the value 0.
                if (limitTime == 0 || limitTime > 0 && System.DateTime.Now.Ticks - time < (limitTime * 10000d))//10 000 ticks equal 1 millisecond (ms)
                {
                    StartCoroutine(JoinLastRoom(values[0], values[1]));
                    return;
                }
            }
            PhotonConnect.ClearLastPhotonRoom();
        }
        LoadCKScene();
    }

    void CheckIfNeedUpdateProfile()
    {
        // A positive value stored under this key means a profile update was still awaited, so one
        // is requested here; the default of -1 skips the request.
        var waitingTime = SGData.PopFloat("WaitMsg_UPDATE_PROFILE", -1f, SGData.DataScope.Game);
        if (waitingTime > 0f)
        {
            Debugger.Log("服务端结算信息未返回,这里主动请求!");
            MonoSingleton<Server>.Inst.HandRequest("UpdateUserProfile");
        }
    }

    void LoadCKScene()
    {
        SGData.Put("joinBattleHalfway", false, SGData.DataScope.Game);
        // When this runs as the fallback for a failed connect or rejoin, StopAllCoroutines also
        // ends a running JoinLastRoom and any pending UnloadScene.
        StopAllCoroutines();
        SceneManager.LoadSceneAsync(TerrainName.CK.ToString(), LoadSceneMode.Additive);
    }

    void InitUI()
    {
        MonoSingleton<BGMController>.Inst.PlayMainMenuMusic();
        TutorialMgr.Inst.EnterGarage();
        var markUpdata = MonoSingleton<MarkUpdata>.Inst;
        PageMgr.ShowBasePage("MainPage");
        foreach (var pageName in _preloadPageNames)
        {
            PageMgr.PreLoadPage(pageName);
        }
    }

    void CheckProfileBeforeEnterGarage()
    {
        ProfileMgr.ActModeProfile.CheckActMode();
    }

    IEnumerator JoinLastRoom(string serverAddress, string roomName)
    {
        // The battle is prepared and the halfway flag set before connecting, so the rejoin is
        // treated as joining mid-battle.
        BattleSetting.PrepareBattle(GameMode.Unknown, ActMode.None);
        SGData.Put("joinBattleHalfway", true, SGData.DataScope.Game);
        // Before connecting, a failed connection is set to fall back to LoadCKScene; the auth
        // values carry the user id and game version.
        if (!PhotonNetwork.connected)
        {
            TankPhotonPlugin.RegisterFailedToConnectToPhotonEvent(LoadCKScene);

            PhotonNetwork.AuthValues = new AuthenticationValues { UserId = Identifys.UserId, AuthType = CustomAuthenticationType.Custom };
            PhotonNetwork.playerName = UserProfile.Inst.UserAlias;
            PhotonNetwork.AuthValues.AddAuthParameter("UserId", Identifys.UserId);
            PhotonNetwork.AuthValues.AddAuthParameter("Version", GameConfig.Version);
            PhotonNetwork.ConnectToMaster(serverAddress, CfgDataCollection.GetPhotonCfgData(true).Port, string.Empty, string.Empty);
        }

        // If the failed-connect callback fires, the StopAllCoroutines call in LoadCKScene ends
        // this wait.
        while (PhotonNetwork.connectionStateDetailed != ClientState.ConnectedToMaster)
        {
            yield return null;
        }

        // On a failed rejoin the saved room is cleared, so the next garage load does not try it
        // again, and the garage loads as usual.
        TankPhotonPlugin.RegisterPhotonJoinRoomFailedEvent(() => {
            BlockPage.Hide();
            PhotonNetwork.Disconnect();
            MonoSingleton<GameRoomMgr>.Inst.Reset();
            PhotonConnect.ClearLastPhotonRoom();
            LoadCKScene();
        });

        PhotonNetwork.ReJoinRoom(roomName);
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        if (MonoSingleton<Request>.Exist())
        {
            MonoSingleton<Request>.Inst.OnBeforeFlushEvent -= OnBeforeFlushEvent;
            MonoSingleton<Request>.Inst.OnCompleteFlushEvent -= OnCompleteFlushEvent;
        }
        Singleton<IAPManager>.Inst.OnIAPDisableEvent -= OnIAPDisableEvent;
        Singleton<IAPManager>.Inst.OnIAPNotSupportedEvent -= OnIAPNotSupportedEvent;
    }
}
