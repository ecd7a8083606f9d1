/*
 * Runs the second loading scene. Awake takes the tip that Level0 stored in TempData and registers
 * message listeners. Start requests login and waits until the UserProfileUpdate message sets
 * _loginSuccess. It then sets up the AV object and client, and goes either to Level2 or to the
 * tutorial battle, depending on whether the tutorial battle is finished.
 */
using System.Collections;
using UnityEngine;

public class Level1 : LoadingLevel
{
    public Transform CanvasTrans;
    public AV AVPrefab;

    private AV _av;
    private bool _loginSuccess;

    protected override void Awake()
    {
        base.Awake();
        LoadingFontMgr.ReplaceFont();
        _loginSuccess = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        PageMgr.UIParent = CanvasTrans;
        PageMgr.TextTipParent = null;

        Messenger.AddListener("UserProfileUpdate", UserProfileUpdate);
        Messenger.AddListener("OccurError", OccurError);
        StandardModel.LoadingTip = (string)MonoSingletonAC<TempData>.Inst.Pop("LoadingTip");
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Messenger.RemoveListener("OccurError", OccurError);
    }

    IEnumerator GetUserProfile()
    {
        Debug.Log("GetUserProfile");
        SetLoadingProgress(0.7f, 0.9f, Random.Range(0.2f, 0.5f), "Loading");
        MonoSingleton<Server>.Inst.HandRequest("Login");

        yield return new WaitUntil(() =>
        {
            return _loginSuccess;
        });

    }

    IEnumerator Start()
    {

        FilterWordManager.Init();

        MonoSingleton<BGMController>.Inst.PlayMainMenuMusic();

        // A user with no id gets the device id as its user id before login is requested.
        if (string.IsNullOrEmpty(Identifys.UserId))
        {
            IdentifysHelper.SetIdentifysUserId(Identifys.DeviceId);
        }



        yield return StartCoroutine(GetUserProfile());

        // Do not move. [注意这句话]
        _av = FindObjectOfType<AV>();
        AVParams avParams = Loader.ScriptableConfigLoader<AVParams>("AVParams");
        // Only when no AV object exists in the scene are the config's id and key filled from the
        // profile and a new instance created; an existing one is reused unchanged.
        if (_av == null)
        {
            avParams.ApplicationID = UserProfile.Inst.AVAppId;
            avParams.ApplicationKey = UserProfile.Inst.AVAppKey;
            _av = Instantiate(AVPrefab);
            _av.gameObject.name = "AV";
        }

        yield return new WaitForSeconds(avParams.IntervalBeforCreateClient);
        AV.CreatClient(UserProfile.Inst.id);

        if (ProfileMgr.BattleRecordProfile.IsFinishBattleTutorial)
        {
            LevelManager.LoadToLevel2();
        }
        else
        {
            SetLoadingProgress(-1f, 1f, 0.2f, "Loading");
            BattleEntrance.EnterTutorialBattlefield();
        }
    }

    private void OccurError()
    {
        StopLoadProgress();
    }

    void UserProfileUpdate()
    {
        GameAnalysis.Login();
        _loginSuccess = true;
        // The listener removes itself, so only the first profile update after login counts as the
        // login signal.
        Messenger.RemoveListener("UserProfileUpdate", UserProfileUpdate);
    }
}
