/*
 * Runs a garage tutorial as a linear state machine over GarageGuideStep values. StartGuide builds
 * the UI controller and enters the first step. Each EnterStep leaves the previous step, cancels
 * its pending timers and coroutines, then runs the new step's entry action, which may jump ahead
 * by calling EnterStep again. CompleteStep maps each step to its successor. Three things drive
 * progress: timed completions, polling coroutines that watch upgrade pages, and page lifecycle
 * messages from Messenger listeners that live between Start and OnDestroy. An "OccurError" message
 * or a DialogPage jumps to g99_Finish, which tears everything down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PelraRix;


public class GarageGuide : MonoBehaviour {

    /// <summary>
    /// curStep is the step now running and the value every event handler and coroutine checks.
    /// delayStep records which step the pending DoDelayCompleteStep call will complete.
    /// </summary>
    GarageGuideStep curStep, delayStep;
    /// <summary>
    /// Holds each distinct step entered, in first-entry order; the Contains check in EnterStep
    /// keeps duplicates out.
    /// </summary>
    List<GarageGuideStep> allEnterSteps = new List<GarageGuideStep>();
    /// <summary>
    /// Created only in StartGuide. ExitStep and most entry actions call it without a null check, so
    /// StartGuide must run before any step or page event reaches those branches.
    /// </summary>
    GarageGuideUICtrl uiCtrl;

    /// <summary>
    /// 引导构造
    /// </summary>
    public void StartGuide() {
        // Init runs before the first EnterStep so that later warnings and messages have UI to draw
        // on.
        uiCtrl = new GarageGuideUICtrl(this);
        uiCtrl.Init();
        // g00_init just schedules a 1 second completion, which then enters g01_Welcome.
        EnterStep(GarageGuideStep.g00_init);
    }

    /// <summary>
    /// 退出引导
    /// </summary>
    public void ExitGuide() {
        // uiCtrl is null if ExitGuide runs before StartGuide.
        if (uiCtrl != null) {
            uiCtrl.Destroy();
        }
        TutorialMgr.Inst.StopWork();
        // Destroying the GameObject triggers OnDestroy, which removes the Messenger listeners, and
        // Unity stops this behaviour's coroutines and Invoke calls.
        GameObject.Destroy(gameObject);
    }

    void Start() {
        // Listeners attach in Start, so page events raised before this object's first frame are
        // not seen.
        AddListener();
    }

    void OnDestroy() {
        RemoveListener();
    }

    /// <summary>
    /// Called only by name through Invoke in the g08_ChangeName entry, so the string there must
    /// match this method's name.
    /// </summary>
    void PopChageNamePage() {
        PageMgr.ShowPopPage("PopPage_ChangeName", null);
    }


    /// <summary>
    /// Completes g17 when the weapon upgrade page is gone, is at max level, or the player can't
    /// afford more, or when its level rises above the value read at start. Example: level 0 is
    /// read, the player upgrades, and the next 0.2 s poll sees 1 &gt; 0 and moves to g18.
    /// </summary>
    IEnumerator Check_TapUpgradeWeapon() {
        yield return Yielders.EndOfFrame; // 等待dataLoad通知
        PopPage_UpgradeSubassembly page = PageMgr.GetPage("PopPage_UpgradeSubassembly", null, true).GetComponent<PopPage_UpgradeSubassembly>();
        if (page == null) {
            CompleteStep(curStep);
            yield break;
        }

        int level = page.CurrentLevel;
        // The loop also ends when EnterStep changes curStep, though EnterStep's StopAllCoroutines
        // normally ends it first.
        while (curStep == GarageGuideStep.g17_TapUpgradeWeapon) {
            yield return Yielders.GetWaitForSeconds(0.2f);
            // Each of these means no further upgrade can happen, so the guide advances instead of
            // waiting forever.
            if (page == null || page.IsMaxLevel || !page.MoneyEnough) {
                CompleteStep(curStep);
                yield break;
            }

            int nLevel = page.CurrentLevel;
            if (nLevel > level) {
                CompleteStep(curStep);
                yield break;
            }
        }
    }

    /// <summary>
    /// Completes g10 once the tank page reports BtnShow, polling every 0.2 s while g10 is current.
    /// </summary>
    IEnumerator Check_TapBasicTank() {
        yield return Yielders.EndOfFrame; // 等待dataLoad通知
        Garage_TankPage page = PageMgr.GetPage("Garage_TankPage", null, true).GetComponent<Garage_TankPage>();
        if (page == null) {
            CompleteStep(curStep);
            yield break;
        }

        while (curStep == GarageGuideStep.g10_TapBasicTank) {
            yield return Yielders.GetWaitForSeconds(0.2f);
            if (page.BtnShow) {
                CompleteStep(curStep);
                yield break;
            }
        }
    }

    /// <summary>
    /// Records the tank level when the upgrade page opens and completes g12 when it increases or
    /// the page is destroyed, since Unity's == treats a destroyed component as null.
    /// </summary>
    IEnumerator Check_TapUpgradeTank() {
        yield return Yielders.EndOfFrame; // 等待dataLoad通知
        PopPage_TankUpgrade page = PageMgr.GetPage("PopPage_TankUpgrade", null, true).GetComponent<PopPage_TankUpgrade>();
        if (page == null) {
            CompleteStep(curStep);
            yield break;
        }

        int level = page.TankLevel;
        while (curStep == GarageGuideStep.g12_TapUpgradeTank) {
            yield return Yielders.GetWaitForSeconds(0.2f);

            if (page == null) {
                CompleteStep(curStep);
                yield break;
            }

            int nLevel = page.TankLevel;
            if (nLevel > level) {
                CompleteStep(curStep);
                yield break;
            }
        }
    }

    /// <summary>
    /// True only when the active tank is at level 1 or lower and meets every upgrade condition.
    /// Example: at level 2 it returns false without checking the conditions.
    /// </summary>
    bool CanDoUpgradeTank() {
        bool isCan = false;
        int level = ProfileMgr.TankLevelProfile.GetTankLevel(ProfileMgr.LocalUserProfile.ActiveTank);
        if (level > 1) {
            isCan = false;
        } else {
            isCan = ProfileMgr.TankLevelProfile.MeetAllUpgradeConditions(ProfileMgr.LocalUserProfile.ActiveTank);
        }
        return isCan;
    }

    /// <summary>
    /// True only when the weapon subassembly of the active tank is at level 0 or lower and the
    /// wallet covers the price of level + 1. Example: at level 0 it prices level 1 and returns
    /// whether the money is enough.
    /// </summary>
    bool CanDoUpgradeSubassembly() {
        int level = ProfileMgr.TankSubassemblyProfile.GetSubassemblyLevel(ProfileMgr.LocalUserProfile.ActiveTank, TankSubassemblyType.Weapon);
        bool isCan = false;
        if (level > 0) {
            isCan = false;
        } else {
            Cost cost = CfgDataCollection.GetTankSubassemblyCfgData(true).GetPrice(ProfileMgr.LocalUserProfile.ActiveTank, TankSubassemblyType.Weapon, level + 1);
            bool enough = ProfileMgr.PlayerWallet.IsMoneyEnough(cost);
            isCan = enough;
        }
        return isCan;
    }

    /// <summary>
    /// 进入每一步引导
    /// </summary>
    /// <param name="step"></param>
    void EnterStep(GarageGuideStep step) {
        if (!allEnterSteps.Contains(step)) {
            allEnterSteps.Add(step);
        }

        // A failing teardown only logs its stack trace, and the new step still starts.
        try {
            // 离开当前引导步骤
            ExitStep(curStep);

        } catch (Exception e) {
            Debugger.LogError(e.StackTrace);
        }
        // Set before the switch so that recursive EnterStep calls and the DelayIfStillInStep
        // checks compare against the new step.
        curStep = step;
        // The no-argument CancelInvoke drops every pending Invoke on this behaviour, including
        // DoDelayCompleteStep and PopChageNamePage. StopAllCoroutines ends the polling and
        // page-event coroutines, so a stale step can't complete later. Invoker.Inst callbacks are
        // not cancelled here; DelayIfStillInStep guards those instead.
        CancelInvoke();
        StopAllCoroutines();

        // Cases that skip ahead call EnterStep recursively. The nested call runs ExitStep on this
        // step before control returns to the outer break.
        switch (step) {
        case GarageGuideStep.g00_init:
            CompleteStepDelay(curStep, 1f);
            break;
        case GarageGuideStep.g01_Welcome: {
                // 显示：欢迎完成第一场胜利
                DisplayGuideMsg(LanguageManager.GetValue("TTR_WelcomeBack"));
                CompleteStepDelay(curStep, 2f);
                break;
            }
        case GarageGuideStep.g02_IntroChest: {
                // 显示：获得奖励宝箱
                BattleChest chest = ProfileMgr.BattleChestProfile.GetBattleChest("s1");
                // The chest part runs only when slot "s1" holds chest 2002 and no chest is
                // counting down; otherwise the guide goes straight to renaming.
                if (chest != null && chest.chestId == 2002 && !ProfileMgr.BattleChestProfile.IsAnyOneCountingDown()) {
                    // A chest in the Got state gets the intro message and moves to g03 after 3 s.
                    // A chest that can already open skips to g06. Any other state skips to
                    // renaming.
                    if (chest.chestState == BattleChestState.Got) {
                        DisplayGuideMsg(LanguageManager.GetValue("TTR_GainChest"), true);
                        CompleteStepDelay(curStep, 3f);
                    } else {
                        if (chest.CanOpen) {
                            EnterStep(GarageGuideStep.g06_OpenChest);
                        } else {
                            HideGuideMsg();
                            EnterStep(GarageGuideStep.g08_ChangeName);
                        }
                    }
                } else {
                    HideGuideMsg();
                    EnterStep(GarageGuideStep.g08_ChangeName);
                }
                break;
            }
        case GarageGuideStep.g03_TapChest: {
                HideGuideMsg();
                // The tap-chest warning appears after 1 s only if the player hasn't already left
                // this step.
                DelayIfStillInStep(curStep, 1f, delegate () {
                    uiCtrl.WarnTapChest();
                });
                break;
            }
        case GarageGuideStep.g04_UnlockChest: {
                DelayIfStillInStep(curStep, 1f, delegate () {
                    uiCtrl.WarnUnlockChest();
                });
                break;
            }
        case GarageGuideStep.g05_IntroChestTiming: {
                DisplayGuideMsg(LanguageManager.GetValue("TTR_IntroChest"));
                CompleteStepDelay(curStep, 5f);
                break;
            }
        case GarageGuideStep.g06_OpenChest: {
                HideGuideMsg();
                DelayIfStillInStep(curStep, 1f, delegate () {
                    uiCtrl.WarnOpenChest();
                });
                break;
            }
        case GarageGuideStep.g07_WaitShowReward: {
                // Nothing times this step out. It completes only when PopPage_Chest_Balance is
                // dismissed.
                uiCtrl.OpenActiveArea();
                break;
            }
        case GarageGuideStep.g08_ChangeName: {
                // If the player hasn't renamed yet, the rename page pops after 1 s; its
                // finish-entry event opens the active area and its dismissal completes the step.
                // Otherwise the garage steps run only if some upgrade is possible, else the guide
                // jumps to g20.
                if (!ProfileMgr.BattleRecordProfile.TTR_Rename) {
                    Invoke("PopChageNamePage", 1f);
                } else {
                    if (CanDoUpgradeTank() || CanDoUpgradeSubassembly()) {
                        EnterStep(GarageGuideStep.g09_EnterGarage);
                    } else {
                        EnterStep(GarageGuideStep.g20_StartBattle);
                    }
                }
                break;
            }
        case GarageGuideStep.g09_EnterGarage: {
                // When the garage page is already active, the tank upgrade steps g10 to g13 are
                // skipped.
                if (uiCtrl.IsActive_Main_GaragePage()) {
                    EnterStep(GarageGuideStep.g14_EnterSubassembly);
                } else {
                    DelayIfStillInStep(curStep, 1, delegate () {
                        uiCtrl.WarnEnterGarage();
                    });
                }
                break;
            }
        case GarageGuideStep.g10_TapBasicTank: {
                // If no tank upgrade is possible, the guide moves straight on to the subassembly
                // steps.
                if (CanDoUpgradeTank()) {
                    DisplayGuideMsg(LanguageManager.GetValue("TTR_PleaseUpgradeTank"));
                    DelayIfStillInStep(curStep, 1f, delegate () {
                        uiCtrl.WarnTapBasicTank();
                    });
                    StartCoroutine(Check_TapBasicTank());

                } else {
                    EnterStep(GarageGuideStep.g14_EnterSubassembly);
                }
                break;
            }
        case GarageGuideStep.g11_EnterUpgradeTank: {
                DelayIfStillInStep(curStep, 1f, delegate () {
                    uiCtrl.WarnEnterTankUpgrade();
                });
                break;
            }
        case GarageGuideStep.g12_TapUpgradeTank: {
                HideGuideMsg();
                DelayIfStillInStep(curStep, 1f, delegate () {
                    uiCtrl.WarnUpgradeTank();
                });
                StartCoroutine(Check_TapUpgradeTank());
                break;
            }
        case GarageGuideStep.g13_ClosePageTankUpgrade: {
                DelayIfStillInStep(curStep, 2f, delegate () {
                    uiCtrl.WarnClosePageTankUpgrade();
                });
                break;
            }
        case GarageGuideStep.g14_EnterSubassembly: {
                // If the weapon can't be upgraded, the guide jumps to the battle page step.
                if (CanDoUpgradeSubassembly()) {
                    DelayIfStillInStep(curStep, 1f, delegate () {
                        uiCtrl.WarnEnterSubassembly();
                    });
                } else {
                    EnterStep(GarageGuideStep.g19_EnterBattlePage);
                }
                break;
            }
        case GarageGuideStep.g15_IntroSubassembly:
            // g15 is only a 0.5 s pause before g16.
            CompleteStepDelay(curStep, 0.5f);
            break;
        case GarageGuideStep.g16_TapWeapon: {
                DisplayGuideMsg(LanguageManager.GetValue("TTR_IntroSubassembly"));
                DelayIfStillInStep(curStep, 1f, delegate () {
                    uiCtrl.WarnTapWeapon();
                });
                break;
            }
        case GarageGuideStep.g17_TapUpgradeWeapon: {
                DelayIfStillInStep(curStep, 1f, delegate () {
                    uiCtrl.WarnTapUpgradeWeapon();
                });
                StartCoroutine(Check_TapUpgradeWeapon());
                break;
            }
        case GarageGuideStep.g18_ClosePageUpgradeSubassembly: {
                HideGuideMsg();
                DelayIfStillInStep(curStep, 2f, delegate () {
                    uiCtrl.WarnClosePageUpgradeSubassembly();
                });
                break;
            }
        case GarageGuideStep.g19_EnterBattlePage: {
                DelayIfStillInStep(curStep, 1, delegate () {
                    uiCtrl.WarnEnterBattlePage();
                });
                break;
            }
        case GarageGuideStep.g20_StartBattle: {
                DelayIfStillInStep(curStep, 1f, delegate () {
                    uiCtrl.WarnStartBattle();
                });
                break;
            }
        case GarageGuideStep.g99_Finish: {
                ExitGuide();
                break;
            }
        }
    }

    /// <summary>
    /// 每步离开
    /// </summary>
    /// <param name="step"></param>
    void ExitStep(GarageGuideStep step) {
        // Removes the highlight area and arrow shown by the step being left. Steps with no case
        // here (g00 to g03, g05, g15, g99) need no cleanup. Leaving g20 also restores the UI
        // changed by the controller.
        switch (step) {
        case GarageGuideStep.g04_UnlockChest: {
                uiCtrl.HideActiveArea();
                uiCtrl.HideArrawTween();
                break;
            }
        case GarageGuideStep.g06_OpenChest: {
                uiCtrl.HideArrawTween();
                break;
            }
        case GarageGuideStep.g07_WaitShowReward: {
                uiCtrl.HideActiveArea();
                break;
            }
        case GarageGuideStep.g08_ChangeName: {
                uiCtrl.HideActiveArea();
                break;
            }
        case GarageGuideStep.g09_EnterGarage: {
                uiCtrl.HideArrawTween();
                break;
            }
        case GarageGuideStep.g10_TapBasicTank: {
                uiCtrl.HideActiveArea();
                uiCtrl.HideArrawTween();
                break;
            }
        case GarageGuideStep.g11_EnterUpgradeTank: {
                uiCtrl.HideActiveArea();
                uiCtrl.HideArrawTween();
                break;
            }
        case GarageGuideStep.g12_TapUpgradeTank: {
                uiCtrl.HideActiveArea();
                uiCtrl.HideArrawTween();
                break;
            }
        case GarageGuideStep.g13_ClosePageTankUpgrade: {
                uiCtrl.HideActiveArea();
                uiCtrl.HideArrawTween();
                break;
            }
        case GarageGuideStep.g14_EnterSubassembly: {
                uiCtrl.HideActiveArea();
                uiCtrl.HideArrawTween();
                break;
            }
        case GarageGuideStep.g16_TapWeapon: {
                uiCtrl.HideActiveArea();
                uiCtrl.HideArrawTween();
                break;
            }
        case GarageGuideStep.g17_TapUpgradeWeapon: {
                uiCtrl.HideActiveArea();
                uiCtrl.HideArrawTween();
                break;
            }
        case GarageGuideStep.g18_ClosePageUpgradeSubassembly: {
                uiCtrl.HideActiveArea();
                uiCtrl.HideArrawTween();
                break;
            }
        case GarageGuideStep.g19_EnterBattlePage: {
                uiCtrl.HideActiveArea();
                uiCtrl.HideArrawTween();
                break;
            }
        case GarageGuideStep.g20_StartBattle: {
                uiCtrl.HideActiveArea();
                uiCtrl.HideArrawTween();
                uiCtrl.RestoreModifiedUI();
                break;
            }
        }
    }

    /// <summary>
    /// Fixed successor table: each case enters the next step, and g99 has none. It acts on the step
    /// passed in, not on curStep, so the interrupt paths pass g20 to reach g99_Finish from any
    /// point.
    /// </summary>
    void CompleteStep(GarageGuideStep step) {
        switch (step) {
        case GarageGuideStep.g00_init:
            EnterStep(GarageGuideStep.g01_Welcome);
            break;
        case GarageGuideStep.g01_Welcome:
            EnterStep(GarageGuideStep.g02_IntroChest);
            break;
        case GarageGuideStep.g02_IntroChest:
            EnterStep(GarageGuideStep.g03_TapChest);
            break;
        case GarageGuideStep.g03_TapChest:
            EnterStep(GarageGuideStep.g04_UnlockChest);
            break;
        case GarageGuideStep.g04_UnlockChest:
            EnterStep(GarageGuideStep.g05_IntroChestTiming);
            break;
        case GarageGuideStep.g05_IntroChestTiming:
            EnterStep(GarageGuideStep.g06_OpenChest);
            break;
        case GarageGuideStep.g06_OpenChest:
            EnterStep(GarageGuideStep.g07_WaitShowReward);
            break;
        case GarageGuideStep.g07_WaitShowReward:
            EnterStep(GarageGuideStep.g08_ChangeName);
            break;
        case GarageGuideStep.g08_ChangeName:
            EnterStep(GarageGuideStep.g09_EnterGarage);
            break;
        case GarageGuideStep.g09_EnterGarage:
            EnterStep(GarageGuideStep.g10_TapBasicTank);
            break;
        case GarageGuideStep.g10_TapBasicTank:
            EnterStep(GarageGuideStep.g11_EnterUpgradeTank);
            break;
        case GarageGuideStep.g11_EnterUpgradeTank:
            EnterStep(GarageGuideStep.g12_TapUpgradeTank);
            break;
        case GarageGuideStep.g12_TapUpgradeTank:
            EnterStep(GarageGuideStep.g13_ClosePageTankUpgrade);
            break;
        case GarageGuideStep.g13_ClosePageTankUpgrade:
            EnterStep(GarageGuideStep.g14_EnterSubassembly);
            break;
        case GarageGuideStep.g14_EnterSubassembly:
            EnterStep(GarageGuideStep.g15_IntroSubassembly);
            break;
        case GarageGuideStep.g15_IntroSubassembly:
            EnterStep(GarageGuideStep.g16_TapWeapon);
            break;
        case GarageGuideStep.g16_TapWeapon:
            EnterStep(GarageGuideStep.g17_TapUpgradeWeapon);
            break;
        case GarageGuideStep.g17_TapUpgradeWeapon:
            EnterStep(GarageGuideStep.g18_ClosePageUpgradeSubassembly);
            break;
        case GarageGuideStep.g18_ClosePageUpgradeSubassembly:
            EnterStep(GarageGuideStep.g19_EnterBattlePage);
            break;
        case GarageGuideStep.g19_EnterBattlePage:
            EnterStep(GarageGuideStep.g20_StartBattle);
            break;
        case GarageGuideStep.g20_StartBattle:
            EnterStep(GarageGuideStep.g99_Finish);
            break;
        }
    }

    /// <summary>
    /// Only one delayed completion can be pending; a new call replaces the earlier one. Example:
    /// g01 calls this with 2 s, and after 2 s DoDelayCompleteStep completes g01 and enters g02.
    /// </summary>
    void CompleteStepDelay(GarageGuideStep step, float delay) {
        delayStep = step;

        CancelInvoke("DoDelayCompleteStep");
        Invoke("DoDelayCompleteStep", delay);
    }

    /// <summary>
    /// True while a delayed completion for this exact step is still scheduled.
    /// </summary>
    bool IsDelayingComplete(GarageGuideStep step) {
        if (delayStep == step && IsInvoking("DoDelayCompleteStep")) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Called only by name through Invoke, so the strings in CompleteStepDelay and
    /// IsDelayingComplete must match this name.
    /// </summary>
    void DoDelayCompleteStep() {
        CompleteStep(delayStep);
    }

    /// <summary>
    /// Goes through the Invoker singleton, so EnterStep's CancelInvoke doesn't reach it. The
    /// curStep comparison at fire time drops the action if the step has changed. It still runs if
    /// the same step was left and entered again before the delay ran out.
    /// </summary>
    void DelayIfStillInStep(GarageGuideStep checkStep, float delay, Action action) {
        Invoker.Inst.InvokeDelay(
           delegate () {
               if (curStep == checkStep) {
                   if (action != null) {
                       action();
                   }
               }
           }, delay);
    }

    void AddListener() {
        // These four subscriptions must match RemoveListener exactly so that no handler outlives
        // this object.
        Messenger<string>.AddListener("PageFinishBringInEvt", OnPageFinishBringInEvt);

        Messenger<string>.AddListener("PageBringInEvt", OnPageBringInEvt);
        Messenger<string>.AddListener("PageDismissEvt", OnPageDismissEvt);
        Messenger.AddListener("OccurError", OnOccurError);
    }

    void RemoveListener() {
        Messenger<string>.RemoveListener("PageFinishBringInEvt", OnPageFinishBringInEvt);
        Messenger<string>.RemoveListener("PageBringInEvt", OnPageBringInEvt);
        Messenger<string>.RemoveListener("PageDismissEvt", OnPageDismissEvt);
        Messenger.RemoveListener("OccurError", OnOccurError);
    }

    // 页面结束入场
    void OnPageFinishBringInEvt(string pageName) {
        // Handled in a coroutine so the page gets one frame plus 0.2 s to settle before the guide
        // reacts. A step change in between stops this coroutine through StopAllCoroutines.
        StartCoroutine(DelayHandleFinishBringInEvt(pageName));
    }

    // 页面开始入场
    void OnPageBringInEvt(string pageName) {
        // Hides the arrow and highlight as soon as the expected page starts to come in. The step
        // itself completes only after the page finishes entering.
        if (curStep == GarageGuideStep.g03_TapChest) {
            if (pageName == "PopPage_UnlockChest") {
                uiCtrl.HideActiveArea();
                uiCtrl.HideArrawTween();
            }
        } else if (curStep == GarageGuideStep.g06_OpenChest) {
            if (pageName == "PopPage_Chest_Open") {
                uiCtrl.HideArrawTween();
            }
        } else if (curStep == GarageGuideStep.g09_EnterGarage) {
            if (pageName == "Main_GaragePage") {
                uiCtrl.HideArrawTween();
                uiCtrl.HideActiveArea();
            }
        } else if (curStep == GarageGuideStep.g11_EnterUpgradeTank) {
            if (pageName == "PopPage_TankUpgrade") {
                uiCtrl.HideArrawTween();
                uiCtrl.HideActiveArea();
            }
        } else if (curStep == GarageGuideStep.g16_TapWeapon) {
            if (pageName == "PopPage_UpgradeSubassembly") {
                uiCtrl.HideArrawTween();
                uiCtrl.HideActiveArea();
            }
        }
    }

    IEnumerator DelayHandleFinishBringInEvt(string pageName) {
        yield return Yielders.EndOfFrame;
        yield return Yielders.GetWaitForSeconds(0.2f);

        // Each branch acts only when the page that just finished entering is the one the current
        // step waits for.
        if (curStep == GarageGuideStep.g03_TapChest) {
            if (pageName == "PopPage_UnlockChest") {
                CompleteStep(curStep);
            }
        } else if (curStep == GarageGuideStep.g06_OpenChest) {
            if (pageName == "PopPage_Chest_Open") {
                CompleteStep(curStep);
            }
        } else if (curStep == GarageGuideStep.g08_ChangeName) {
            if (pageName == "PopPage_ChangeName") {
                uiCtrl.OpenActiveArea();
            }
        } else if (curStep == GarageGuideStep.g09_EnterGarage) {
            if (pageName == "Main_GaragePage") {
                CompleteStep(curStep);
            }
        } else if (curStep == GarageGuideStep.g11_EnterUpgradeTank) {
            if (pageName == "PopPage_TankUpgrade") {
                CompleteStep(curStep);
            }
        } else if (curStep == GarageGuideStep.g14_EnterSubassembly) {
            if (pageName == "Garage_SubassemblyPage") {
                CompleteStep(curStep);
            }
        } else if (curStep == GarageGuideStep.g16_TapWeapon) {
            if (pageName == "PopPage_UpgradeSubassembly") {
                CompleteStep(curStep);
            }
        } else if (curStep == GarageGuideStep.g19_EnterBattlePage) {
            if (pageName == "Main_BattlePage") {
                CompleteStep(curStep);
            }
        } else if (curStep == GarageGuideStep.g20_StartBattle) {
            if (pageName == "PopPage_VersusPage") {
                // Reports tutorial completion to the server only once and sets the local flag so a
                // later run doesn't send it again.
                if (!ProfileMgr.BattleRecordProfile.IsFinishGarageTutorial) {
                    MonoSingleton<Server>.Inst.HandRequest("FinishGarageTutorial");
                    ProfileMgr.BattleRecordProfile.IsFinishGarageTutorial = true;
                }
                CompleteStep(curStep);
            }
        }

        // Checked after the step branches. A DialogPage entering during the guide creates an
        // interrupt handler and completes g20, which enters g99_Finish and calls ExitGuide.
        if (pageName == "DialogPage" && curStep != GarageGuideStep.g99_Finish) {
            CallGarageGuideInterruptHandler();
            CompleteStep(GarageGuideStep.g20_StartBattle);
        }
    }

    // 页面结束退场
    void OnPageDismissEvt(string pageName) {
        // Steps that wait for the player to close a page complete here, on the dismissal of the
        // matching page.
        if (curStep == GarageGuideStep.g04_UnlockChest) {
            if (pageName == "PopPage_UnlockChest") {
                CompleteStep(curStep);
            }
        } else if (curStep == GarageGuideStep.g07_WaitShowReward) {
            if (pageName == "PopPage_Chest_Balance") {
                CompleteStep(curStep);
            }
        } else if (curStep == GarageGuideStep.g08_ChangeName) {
            if (pageName == "PopPage_ChangeName") {
                CompleteStep(curStep);
            }
        } else if (curStep == GarageGuideStep.g13_ClosePageTankUpgrade) {
            if (pageName == "PopPage_TankUpgrade") {
                CompleteStep(curStep);
            }
        } else if (curStep == GarageGuideStep.g18_ClosePageUpgradeSubassembly) {
            if (pageName == "PopPage_UpgradeSubassembly") {
                CompleteStep(curStep);
            }
        }
    }

    /// <summary>
    /// Any "OccurError" message aborts the guide the same way a DialogPage does.
    /// </summary>
    void OnOccurError() {
        CallGarageGuideInterruptHandler();
        CompleteStep(GarageGuideStep.g20_StartBattle);
    }

    void CallGarageGuideInterruptHandler() {
        // Builds a new GameObject named "GGIH" carrying the handler, which releases itself 0.5 s
        // after its Start.
        GameObject go = new GameObject("GGIH");
        go.AddComponent<GarageGuideInterruptHandler>();
    }

    /// <summary>
    /// The sound plays even when uiCtrl is null. A sustain of -1 is passed through unchanged.
    /// </summary>
    void DisplayGuideMsg(string msg, bool doTxtTween = false, float sustain = -1f) {
        AudioHelper.PlayUIClip("GarageGuideMsg");
        if (uiCtrl != null) {
            uiCtrl.DisplayGuideMsg(msg, doTxtTween, sustain);
        }
    }

    void HideGuideMsg() {
        if (uiCtrl != null) {
            uiCtrl.HideGuideMsg();
        }
    }

}

/// <summary>
/// 引导中断处理
/// </summary>
partial class GarageGuideInterruptHandler : MonoBehaviour {

    /// <summary>
    /// Schedules OnTimer after 0.5 s through the Invoker singleton rather than
    /// MonoBehaviour.Invoke.
    /// </summary>
    void Start() {
        Invoker.Inst.InvokeDelay(OnTimer, 0.5f);
    }

    void OnTimer() {
        Debugger.Log("GarageGuideInterruptHandler OnTimer");
        // Hands the handler's own GameObject to GameObjectPoolProxy.Release.
        GameObjectPoolProxy.Release(gameObject);
    }

}
