/*
 * Drives the main battle page by filling bindable properties from profile data. OnBringIn sets the
 * first values, starts RefreshPerSec once a second, which rebuilds the four chest slots and the
 * stamina bar, and subscribes to "UserProfileUpdate". OnDismiss undoes each of these steps. Chest
 * states are cached per slot in SGData so that a slot going from empty to filled plays a reveal
 * animation once the "Level5" scene is loaded. In training camp mode some buttons are hidden and a
 * stage progress bar is shown and animated.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UIBinding;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
///  战斗默认页
/// </summary>
public class Main_BattlePage : AbstractPage
{
    #region Binding Propertys
    /// <summary>
    /// Each public property below reads and writes one of these backing objects through GetValue
    /// and SetValue.
    /// </summary>
    private readonly IntProperty _privateMedalProperty = new IntProperty();
    private readonly BoolProperty _privateShowFCProperty = new BoolProperty();
    private readonly BoolProperty _privateBubbleVisibleProperty = new BoolProperty();
    private readonly IntProperty _privateStaminaProperty = new IntProperty();
    private readonly FloatProperty _privateStaminaProgressProperty = new FloatProperty();
    private readonly FloatProperty _privateStaminaNextProgressProperty = new FloatProperty();
    private readonly Property<string> _privateStaminaLabelProperty = new Property<string>();
    private readonly BoolProperty _privateStaminaTweenOnProperty = new BoolProperty();
    private readonly BoolProperty _privateFullTweenOnProperty = new BoolProperty();
    /// <summary>
    /// One BattleChestModel per chest slot, filled by index in RefreshChestList and trimmed to
    /// ChestCount after each pass.
    /// </summary>
    private readonly Collection<BattleChestModel> _privateChestList = new Collection<BattleChestModel>();
    private readonly FloatProperty _privateTrainingCampProgressProperty = new FloatProperty();
    private readonly Property<string> _privateTrainingCampStatusProperty = new Property<string>();
    private readonly Property<string> _privateTrainingCampTitleProperty = new Property<string>();
    private readonly Property<string> _privateTrainingCampHintProperty = new Property<string>();
    private readonly BoolProperty _privateIsInTrainingCampProperty = new BoolProperty();

    /// <summary>
    /// Set in RefreshTraingCamp to the "Training" text during the training camp and to the "PvP"
    /// text otherwise.
    /// </summary>
    private readonly Property<string> _privateBattleBtnTxtProperty = new Property<string>();

    public int Medal
    {
        get { return _privateMedalProperty.GetValue(); }
        set { _privateMedalProperty.SetValue(value); }
    }

    public bool ShowFC
    {
        get { return _privateShowFCProperty.GetValue(); }
        set { _privateShowFCProperty.SetValue(value); }
    }

    public bool BubbleVisible
    {
        get { return _privateBubbleVisibleProperty.GetValue(); }
        set { _privateBubbleVisibleProperty.SetValue(value); }
    }

    public int Stamina
    {
        get { return _privateStaminaProperty.GetValue(); }
        set { _privateStaminaProperty.SetValue(value); }
    }

    public float StaminaProgress
    {
        get { return _privateStaminaProgressProperty.GetValue(); }
        set { _privateStaminaProgressProperty.SetValue(value); }
    }

    public float StaminaNextProgress
    {
        get { return _privateStaminaNextProgressProperty.GetValue(); }
        set { _privateStaminaNextProgressProperty.SetValue(value); }
    }

    public string StaminaLabel
    {
        get { return _privateStaminaLabelProperty.GetValue(); }
        set { _privateStaminaLabelProperty.SetValue(value); }
    }

    public bool StaminaTweenOn
    {
        get { return _privateStaminaTweenOnProperty.GetValue(); }
        set { _privateStaminaTweenOnProperty.SetValue(value); }
    }

    public bool FullTweenOn
    {
        get { return _privateFullTweenOnProperty.GetValue(); }
        set { _privateFullTweenOnProperty.SetValue(value); }
    }

    public Collection<BattleChestModel> ChestList { get { return _privateChestList; } }

    public float TrainingCampProgress
    {
        get { return _privateTrainingCampProgressProperty.GetValue(); }
        set { _privateTrainingCampProgressProperty.SetValue(value); }
    }

    public string TrainingCampStatus
    {
        get { return _privateTrainingCampStatusProperty.GetValue(); }
        set { _privateTrainingCampStatusProperty.SetValue(value); }
    }

    public string TrainingCampTitle
    {
        get { return _privateTrainingCampTitleProperty.GetValue(); }
        set { _privateTrainingCampTitleProperty.SetValue(value); }
    }

    public string TrainingCampHint
    {
        get { return _privateTrainingCampHintProperty.GetValue(); }
        set { _privateTrainingCampHintProperty.SetValue(value); }
    }

    public bool IsInTrainingCamp
    {
        get { return _privateIsInTrainingCampProperty.GetValue(); }
        set { _privateIsInTrainingCampProperty.SetValue(value); }
    }
    public string BattleBtnTxt
    {
        get { return _privateBattleBtnTxtProperty.GetValue(); }
        set { _privateBattleBtnTxtProperty.SetValue(value); }
    }
    #endregion

    #region Panel Events

    public void OnTapRanking()
    {
        PageMgr.ShowPopPage("PopPage_Ranking");
    }

    //荣誉成就界面
    public void OnTapMission()
    {
        PageMgr.ShowPopPage("PopPage_MissionAchi");
    }

    public void OnTapSettings()
    {
        PageMgr.ShowPopPage("PopPage_SettingsPage");        
    }

    public void OnTapDaily()
    {
        PageMgr.ShowPopPage("PopPage_Daily");
    }


    public void OnTapFirstCharge()
    {
        PageMgr.ShowPopPage("PopPage_FirstCharge");
    }


    /// <summary>
    /// The checks run in order: owned tanks, stamina, then reputation. A failed check plays the
    /// click sound and returns without entering battle.
    /// </summary>
    public void OnTapBattle()
    {
        var list = MonoSingleton<TankInfoManager>.Inst.GetOwnTankEtcList();
        if (list.Count <= 0)
        {
            AudioHelper.PlayUIClip("BtnClick");
            return;
        }
        if (Stamina <= 0)
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("FuelEmpty"), Color.red);
            AudioHelper.PlayUIClip("BtnClick");
            return;
        }

        if (!ProfileMgr.ReputationProfile.CanBattle())
        {
            PageMgr.ShowPopPage("PopPage_Reputation");
            AudioHelper.PlayUIClip("BtnClick");
            return;
        }

        // While the raycaster is off, taps on this canvas are not raycast; it is turned back on
        // after 0.5 s, or in OnDismiss if the page closes first.
        if (_raycaster != null)
        {
            _raycaster.enabled = false;
            MonoSingletonAC<PelraRix.Invoker>.Inst.InvokeDelay(() => { _raycaster.enabled = true; }, 0.5f);
        }

        AudioHelper.PlayUIClip("BtnStartBattle");

        BattleEntrance.EnterCommonMode();
    }

    //勋章奖励按钮
    public void OnTapMedal()
    {
        // Tapping the medal toggles the bubble; LateUpdate closes it on a later press elsewhere.
        BubbleVisible = !BubbleVisible;
    }

    public void OnTapStamina()
    {
        PageMgr.ShowPopPage("PopPage_Stamina");
    }

    #endregion

    #region Events

    /// <summary>
    /// Added as a listener in OnBringIn and removed in OnDismiss, so it only runs while the page is
    /// shown.
    /// </summary>
    private void OnUserProfileUpdate()
    {
        Medal = ProfileMgr.TankMedalProfile.GetMedal();
        // True only when the store is opened and FCRwdReceived returns false.
        ShowFC = GameFuncMgr.IsStoreOpened() && !FCRwdReceived();

        RefreshChestList();
    }

    //首充领新活的奖-是否领取
    private bool FCRwdReceived()
    {
        // Returns whether the tank profile owns id 201; ShowFC uses the negation.
        return ProfileMgr.TankProfile.IsOwned(201);
    }

    /// <summary>
    /// Runs every second from RefreshPerSec and on profile updates. For each of the four slots it
    /// takes the ChestList item at the same index and copies in the profile chest for that slot id.
    /// </summary>
    private void RefreshChestList()
    {
        for (int i = 0; i < ChestCount; i++)
        {
            var slotId = _slotIds[i];
            var item = UIBindingHelper.GetItem<BattleChestModel>(i, ChestList);
            var chest = ProfileMgr.BattleChestProfile.GetBattleChest(slotId);

            // Per-slot key such as "btState_s2", under which SGData keeps the last seen state of
            // the slot as an int; reading it gives -1 when nothing is stored.
            string cachedKey = "btState_" + slotId;

            // Basic Info
            item.slotId = slotId;
            item.id = chest.chestId;
            // Plays the unlock-start sound only on the change from Locked to Timing, found by
            // comparing the item's old StateId with the new state before it is overwritten.
            if (item.StateId == (int)BattleChestState.Locked && chest.chestState == BattleChestState.Timing)
            {
                AudioHelper.PlayUIClip("cheststartunlock");
            }
            item.StateId = (int)chest.chestState;

            int cachedValue = SGData.GetInt(cachedKey, -1);

            // 宝箱图标是否可见
            if (i != animSlotIndex || animSlotIndex == -1)
            {
                item.ChestVisible = item.StateId > 0;
            }

            if (item.StateId > 0)
            {
                // Check If Should Play Anim
                if (SGData.HasKey(cachedKey) && cachedValue == 0)
                {
                    animSlotIndex = i;
                    item.ChestVisible = false;
                    StartCoroutine(PlayAnim());
                }

                item.CanOpen = chest.CanOpen;
                item.ChestIcon = UIDataUtils.GetBattleChestSpriteName(chest.chestId);

                // Remind is true only while no chest in the profile is counting down.
                item.Remind = !ProfileMgr.BattleChestProfile.IsAnyOneCountingDown();

                var szUnlockTime = chest.RealSustain;
                var szRemainTime =(float) chest.Time2Finish;
                // The diamond cost for forcing the chest open is computed from the remaining time.
                var szAdvancePrice = BattleChest.CalcForceOpenNeedDiamond(szRemainTime);

                item.UnLockTime = TimeFormatter.FormatTime(szUnlockTime, TimeFormatter.TimeUnitType.t1);
                item.RemainTime = TimeFormatter.FormatTime(szRemainTime, TimeFormatter.TimeUnitType.t1);
                item.AdvancePrice = szAdvancePrice;
            }

            // Writes only when the stored value differs; a slot going back to state 0 stores 0,
            // which arms the reveal animation for its next chest.
            if (cachedValue != item.StateId)
            {
                SGData.Put(cachedKey, (int)chest.chestState);
            }
        }

        // Safety
        PageHepler.RemoveMoreoutItem(ChestCount, ChestList);
    }

    const int ChestCount = 4;

    /// <summary>
    /// Slot ids by list index; the length must match ChestCount.
    /// </summary>
    readonly string[] _slotIds = new[] { "s1", "s2", "s3", "s4" };
    /// <summary>
    /// Index of the slot waiting for or playing its reveal animation; -1 when none.
    /// </summary>
    int animSlotIndex = -1;

    /// <summary>
    /// Polls every frame until the "Level5" scene is loaded, then shows the chest and turns its
    /// animation on, and turns it off after 1.5 s. Resetting animSlotIndex to -1 lets
    /// RefreshChestList set ChestVisible for that slot again. The bounds checks cover a list
    /// shorter than the stored index.
    /// </summary>
    IEnumerator PlayAnim()
    {
        while (!SceneManager.GetSceneByName("Level5").isLoaded)
        {
            yield return null;
        }

        if (animSlotIndex >= 0 && animSlotIndex < ChestList.Count)
        {
            var chestItem = ChestList.GetItem(animSlotIndex);
            chestItem.ChestVisible = true;
            chestItem.AnimEnable = true;
        }

        yield return Yielders.GetWaitForSeconds(1.5f);

        if (animSlotIndex >= 0 && animSlotIndex < ChestList.Count)
        {
            ChestList.GetItem(animSlotIndex).AnimEnable = false;
        }

        animSlotIndex = -1;
    }

    void ShowTank()
    {
        if (MonoSingleton<TankGarage>.Exist())
        {
            MonoSingleton<TankGarage>.Inst.LoadTank(ProfileMgr.LocalUserProfile.ActiveTank);
        }
    }

    /// <summary>
    /// Labels indexed by stamina value, built once in OnCreate, so ShowStamina only looks up a
    /// string each second.
    /// </summary>
    private string[] _staminaProgressLabels;

    /// <summary>
    /// Example with a maximum of 5 and stamina 3: progress 0.6, next 0.8, label "3/5",
    /// StaminaTweenOn true. At 5 the next value clamps to 5, so both bars read 1.0 and the tween is
    /// off.
    /// </summary>
    void ShowStamina()
    {
        int maxStaminaPoint = CfgDataCollection.GetMiscCfgData().MaxStaminaPoint;
        int tankId = ProfileMgr.LocalUserProfile.ActiveTank;
        var timeLeft = 0.0f;
        Stamina = ProfileMgr.TankStaminaProfile.GetStaminaPoint(tankId, out timeLeft);
        StaminaProgress = (float)Stamina / (float)maxStaminaPoint;
        int nextStamina = Mathf.Clamp(Stamina + 1, 0, maxStaminaPoint);
        StaminaNextProgress = (float)nextStamina / (float)maxStaminaPoint;
        StaminaLabel = _staminaProgressLabels[Stamina];
        if (Stamina < maxStaminaPoint && Stamina >= 0)
        {
            StaminaTweenOn = true;
        }
        else
        {
            StaminaTweenOn = false;
        }

        // FullTweenOn is true only on the refresh where stamina goes from max - 1 to max. On the
        // next refresh _lastStamina equals max, so it turns off again.
        if (_lastStamina == maxStaminaPoint - 1 && Stamina == maxStaminaPoint)
        {
            FullTweenOn = true;
        }
        else
        {
            FullTweenOn = false;
        }

        _lastStamina = Stamina;
    }

    /// <summary>
    /// While the bubble is visible, any mouse press or touch closes it, except in a frame where the
    /// event system's selected object is medalObj.
    /// </summary>
    private void LateUpdate()
    {
        if (!BubbleVisible)
        {
            return;
        }

        if (EventSystem.current.currentSelectedGameObject == medalObj)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
        {
            BubbleVisible = false;
        }
    }

    #endregion

    #region Overrides

    public GameObject medalObj;
    int _lastStamina;

    /// <summary>
    /// Caches the parent raycaster used by OnTapBattle and OnDismiss. It builds max + 1 labels,
    /// from "0/max" to "max/max"; with a maximum of 5 that is "0/5" through "5/5".
    /// </summary>
    public override void OnCreate()
    {
        _raycaster = GetComponentInParent<GraphicRaycaster>();

        int maxStaminaPoint = CfgDataCollection.GetMiscCfgData().MaxStaminaPoint;
        _staminaProgressLabels = new string[maxStaminaPoint + 1];
        for (int i = 0; i <= maxStaminaPoint; ++i)
        {
            _staminaProgressLabels[i] = $"{i}/{maxStaminaPoint}";
        }
    }

    GraphicRaycaster _raycaster;

    public override void OnDismiss()
    {
        // Stops the RefreshPerSec repeat started in OnBringIn.
        CancelInvoke();

        Messenger.RemoveListener("UserProfileUpdate", OnUserProfileUpdate);

        for(int i = 0; i < ChestList.Count; ++i)
        {
            ChestList.GetItem(i).AnimEnable = false;
        }

        // Turns the raycaster back on in case the page is dismissed during the 0.5 s after
        // OnTapBattle.
        if (_raycaster != null)
        {
            _raycaster.enabled = true;
        }

        // Pairs with RecoverMainMenuVolume in OnBringIn.
        MonoSingleton<BGMController>.Inst.DecreaseMainMenuVolume();

        base.OnDismiss();
    }

    public AutoPopPageManager autoPopMgr;

    /// <summary>
    /// Medal and ShowFC are set right away. InvokeRepeating then runs RefreshPerSec at once and
    /// every second after, so chests and stamina fill without waiting a second.
    /// </summary>
    public override void OnBringIn()
    {
        if (MonoSingleton<FreeCamera>.Exist())
        {
            MonoSingleton<FreeCamera>.Inst.SetPivotX(0);
        }

        Medal = ProfileMgr.TankMedalProfile.GetMedal();
        ShowFC = GameFuncMgr.IsStoreOpened() && !FCRwdReceived();

        InvokeRepeating("RefreshPerSec", 0f, 1f);

        ShowTank();
        BubbleVisible = false;

        RefreshTraingCamp();

        Messenger.AddListener("UserProfileUpdate", OnUserProfileUpdate);

        MonoSingleton<BGMController>.Inst.RecoverMainMenuVolume();
    }
    public override void OnFinishBringIn()
    {
        base.OnFinishBringIn();

        if (autoPopMgr != null)
        {
            autoPopMgr.AutoPop();
        }

        // If the share page exists and reports a share click, both share activities are asked for
        // their reward counts and the flag is cleared, so this runs once per click.
        var page = PageMgr.GetPage("PopPage_SharePage", null, false) as PopPage_SharePage;
        if (page != null && page.ClickedShare)
        {
            MonoSingleton<ActivityManager>.Inst.GetRwdCount(ActivityType.DailyShare);
            MonoSingleton<ActivityManager>.Inst.GetRwdCount(ActivityType.FestivalShare);
            page.ClickedShare = false;
        }
    }

    #endregion

    private void RefreshPerSec()
    {
        RefreshChestList();
        ShowStamina();
    }

    /// <summary>
    /// The camp has a fixed four stages. Example: at stage 2 with the IncreaseTrainingCampStep flag
    /// set, the bar starts at 0.25 and animates to 0.5; without the flag it is set straight to 0.5.
    /// </summary>
    private void RefreshTraingCamp()
    {
        var wasInTrainingCamp = IsInTrainingCamp;
        IsInTrainingCamp = TutorialMgr.Inst.IsInTrainingCamp();
        if (IsInTrainingCamp)
        {
            // 特训营阶段隐藏不需要显示的ui
            HideSomeUIWhileTrainingCamp();

            TrainingCampTitle = LanguageManager.GetValue("TrainingProgress");
            TrainingCampHint = LanguageManager.GetValue("TrainingHint");
            var trainingStage = TutorialMgr.Inst.GetTrainingCampStage();
            var totalStage = 4;
            TrainingCampStatus = trainingStage + "/" + totalStage;
            var needIncrease = SGData.PopBool("IncreaseTrainingCampStep", false, SGData.DataScope.Game);
            if (needIncrease)
            {
                TrainingCampProgress = (float)(trainingStage - 1) / totalStage;
                var targetValue = (float)(trainingStage) / totalStage;
                StartCoroutine(IncreaseTrainingCampProgress(targetValue));
            }
            else
            {
                TrainingCampProgress = (float)(trainingStage) / totalStage;
            }
        }
        else if (wasInTrainingCamp)
        {
            ShowSomeUIAfterTrainingCamp();
        }
        BattleBtnTxt = IsInTrainingCamp ? LanguageManager.GetValue("Training") : LanguageManager.GetValue("PvP");
    }
    /// <summary>
    /// Waits 1 s, then adds deltaTime * 0.25 per frame, so one stage (0.25) fills in about 1 s. The
    /// clamp stops the bar at targetValue, which ends the loop.
    /// </summary>
    private IEnumerator IncreaseTrainingCampProgress(float targetValue)
    {
        yield return Yielders.GetWaitForSeconds(1);


        while (TrainingCampProgress < targetValue)
        {
            yield return Yielders.EndOfFrame;
            var changePerFrame = TrainingCampProgress + Time.deltaTime * .25f;
            TrainingCampProgress = Mathf.Clamp(changePerFrame, 0, targetValue);
        }
    }
    /// <summary>
    /// Only the values are used, as child paths passed to transform.Find.
    /// </summary>
    Dictionary<string, string> uiItemsDic = new Dictionary<string, string>()
    {
        //宝箱在特训营显示
        {"Button_Ranking", "Buttons/Button_Ranking" },
        {"Button_Mission", "Buttons/Button_Mission" },
        {"Button_Daily", "Buttons/Button_Daily" },
        {"Button_FirstCharge", "Buttons/Button_FirstCharge" },
        {"MedalButton", "Medal" },
    };
    /// <summary>
    /// Deactivates each child that is found and skips missing paths; any exception is logged with
    /// its stack trace.
    /// </summary>
    private void HideSomeUIWhileTrainingCamp()
    {
        try
        {
            foreach (var kv in uiItemsDic)
            {
                var ui = transform.Find(kv.Value);
                if (ui != null)
                {
                    ui.gameObject.SetActive(false);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.StackTrace);
        }

    }

    /// <summary>
    /// Reactivates the same children that HideSomeUIWhileTrainingCamp hides, without a try/catch.
    /// </summary>
    private void ShowSomeUIAfterTrainingCamp()
    {
        foreach (var kv in uiItemsDic)
        {
            var ui = transform.Find(kv.Value);
            if (ui != null)
            {
                ui.gameObject.SetActive(true);
            }
        }
    }
}
