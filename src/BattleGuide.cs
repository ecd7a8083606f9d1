/*
 * Runs a scripted tank-battle tutorial as a linear state machine over BattleGuideStep values.
 * EnterStep sets up a step's UI, any NPC it spawns and any timed advance, and CompleteStep maps
 * each finished step to its successor. A step ends in one of three ways: a per-frame check in
 * Update (tap, view drag, arrival at a point, aiming), a delayed Invoke armed by
 * CompleteStepDelay, or a battlefield message handled by the On* listeners. curStep and delayStep
 * are the state all of these paths read. Player hits use the guide's own damage rules, and the
 * last step reports completion and opens the result page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The static inst field holds the most recently created or started guide, which is how the static
/// ManualFinishTutorial reaches it.
/// </summary>
public class BattleGuide : MonoBehaviour
{
    /// <summary>
    /// Both NPC actor ids start at -1, so OnObjectEntityDestroy compares against -1 until the
    /// matching NPC has been spawned.
    /// </summary>
    public BattleGuide()
    {
        inst = this;
        allEnterSteps = new List<BattleGuideStep>();
        npc1ActorId = -1;
        npc2ActorId = -1;
    }

    /// <summary>
    /// Resets the per-run counters and the step history so the same component can run the guide
    /// again. CancelInvoke first drops any delayed completion still pending from an earlier run.
    /// EnterStep and later steps call uiCtrl without a null check, so InitUICtrl must have run
    /// before the guide reaches them.
    /// </summary>
    public void StartGuide()
    {
        inst = this;
        CancelInvoke();
        allEnterSteps.Clear();
        slipSustain = 0;
        tapGuideFingerArea = 0;

        npc1ActorId = -1;
        hitNpc1Cnt = 0;
        npc2ActorId = -1;
        hitNpc2Cnt = 0;

        if (uiCtrl != null)
        {
            uiCtrl.HideNavigateArrow();
        }

        // View dragging stays locked from here until a05_SlipLeft unlocks it.
        LockScreenSlip(true);
        isFinishGuide = false;
        EnterStep(BattleGuideStep.a00_init);
    }

    /// <summary>
    /// The UI controller is built with this guide as its owner, and the steps call into it from
    /// their first frames.
    /// </summary>
    public void InitUICtrl()
    {
        uiCtrl = new BattleGuideUICtrl(this);
        uiCtrl.InitGuideUI();
    }

    void Start()
    {
        // Listeners added here are removed in OnDestroy, so the two lists must stay in step.
        AddListener();
    }

    void OnDestroy()
    {
        RemoveListener();
        if (uiCtrl != null)
        {
            uiCtrl.DoDestroy();
        }

        // inst is cleared only while it still points at this component, so destroying an older
        // instance leaves a newer one registered.
        if (inst == this)
        {
            inst = null;
        }
    }

    void Update()
    {
        if (uiCtrl != null)
        {
            uiCtrl.DoUpdate();
        }

        // Only the current step's branch runs each frame. Steps missing from this chain advance
        // only through timers or message handlers.
        if (curStep == BattleGuideStep.a02_TapScreen)
        {
            // While a finger is down, the first touch with a positive tapCount completes the step.
            // The mouse-button release is checked only when no touch is present.
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    if (touch.tapCount > 0)
                    {
                        CompleteStep(curStep);
                        break;
                    }
                }
            }
            else if (Input.GetKeyUp(KeyCode.Mouse0))
            {
                CompleteStep(curStep);
            }
        }
        else if (curStep == BattleGuideStep.a05_SlipLeft)
        {
            // slipSustain adds each frame's deltaTime while the view input points left and is not
            // reset inside the step, so the 0.3 s need not be continuous. At 60 fps about 19
            // qualifying frames are enough.
            if (MonoSingleton<TankConsole>.Inst.ViewSystem.FinalInput.x < -0.001f)
            {
                slipSustain += Time.deltaTime;
            }
            // IsDelayingComplete stops later frames from re-arming the 2 s timer. Otherwise the
            // completion would be pushed back on every frame for as long as the threshold holds.
            if (slipSustain > 0.3f && !IsDelayingComplete(curStep))
            {
                CompleteStepDelay(curStep, 2);
            }
        }
        else if (curStep == BattleGuideStep.a07_SlipRight)
        {
            // Mirrors the left-drag check. EnterStep reset slipSustain to 0 for this step, so time
            // from the left drag does not carry over.
            if (MonoSingleton<TankConsole>.Inst.ViewSystem.FinalInput.x > 0.001f)
            {
                slipSustain += Time.deltaTime;
            }
            if (slipSustain > 0.3f && !IsDelayingComplete(curStep))
            {
                CompleteStepDelay(curStep, 2);
            }
        }
        else if (curStep == BattleGuideStep.a09_MoveToPosA)
        {
            if (IsPlayerNearPosition(MoveTargetPosA, ArrivePosDis))
            {
                CompleteStep(curStep);
            }

            float gasInput = MonoSingleton<TankConsole>.Inst.ControlSystem.GasInput;
            float steerInput = MonoSingleton<TankConsole>.Inst.ControlSystem.SteerInput;
            // The joystick hint stops once the combined absolute gas and steer exceed 0.2; for
            // example, gas 0.15 with steer -0.1 gives 0.25.
            if (Mathf.Abs(gasInput) + Mathf.Abs(steerInput) > 0.2f)
            {
                uiCtrl.StopTwinkleJoystick();
            }
        }
        else if (curStep == BattleGuideStep.a11_MoveToPosB)
        {
            if (IsPlayerNearPosition(MoveTargetPosB, ArrivePosDis))
            {
                CompleteStep(curStep);
            }
        }
        else if (curStep == BattleGuideStep.a14_AimEnemy)
        {
            // Aiming counts as done as soon as the view system reports an outlined tank.
            if (MonoSingleton<TankConsole>.Inst.ViewSystem.IsOutlineTank)
            {
                CompleteStep(curStep);
            }
        }
        else if (curStep == BattleGuideStep.a15_FireCannon)
        {
            // Losing the outline sends the player back to a14. The exception is when a hit has
            // already armed the 1 s delayed completion in OnAttackEvent; then the step is left to
            // finish.
            if (!MonoSingleton<TankConsole>.Inst.ViewSystem.IsOutlineTank && !IsDelayingComplete(curStep))
            {
                EnterStep(BattleGuideStep.a14_AimEnemy);
            }
        }
        else if (curStep == BattleGuideStep.a17_MoveToPosC)
        {
            if (IsPlayerNearPosition(MoveTargetPosC, ArrivePosDis))
            {
                CompleteStep(curStep);
            }
        }
        else if (curStep == BattleGuideStep.a20_MoveToPosD)
        {
            if (IsPlayerNearPosition(MoveTargetPosD, ArrivePosDis))
            {
                CompleteStep(curStep);
            }
        }
    }

    /// <summary>
    /// Measures horizontal distance only: y is zeroed and squared lengths are compared, which
    /// avoids a square root. With ArrivePosDis 6, a tank at (125, 30, 96) counts as near
    /// MoveTargetPosA (122, 21.5, 92), because 3² + 4² = 25 &lt; 36 despite the height gap. Returns
    /// false while there is no player tank.
    /// </summary>
    private bool IsPlayerNearPosition(Vector3 position, float dis)
    {
        PhotonTank playerTank = MonoSingleton<BattlefieldMgr>.Inst.PlayerTank;
        if (playerTank != null)
        {
            Vector3 dir = playerTank.TankPosition - position;
            dir.y = 0;
            if (dir.sqrMagnitude < dis * dis)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Records the step once, makes it current, then cancels every pending Invoke on this component
    /// before the switch. This drops a delayed completion left by the previous step, while a
    /// CompleteStepDelay armed inside the switch comes after the cancel and survives. Steps with no
    /// delay wait for Update or a handler.
    /// </summary>
    private void EnterStep(BattleGuideStep step)
    {
        if (!allEnterSteps.Contains(step))
        {
            allEnterSteps.Add(step);
        }

        curStep = step;
        CancelInvoke();
        switch (step)
        {
            case BattleGuideStep.a00_init:
                // This goes through the shared Invoker's InvokeDelay, which CancelInvoke does not
                // touch, so the wall is created 0.2 s after entry even if the step has already
                // changed.
                MonoSingletonAC<PelraRix.Invoker>.Inst.InvokeDelay(delegate ()
                {
                    uiCtrl.CreateVirtualWall();
                }, 0.2f);
                CompleteStepDelay(curStep, 1);
                break;
            case BattleGuideStep.a01_Welcome:
                CompleteStepDelay(curStep, 2);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_Welcome"));
                break;
            case BattleGuideStep.a02_TapScreen:
                // No timer: only a tap detected in Update ends this step.
                uiCtrl.WarnTapScreen();
                break;
            case BattleGuideStep.a03_HoldDevice:
                // Ends when OnTapGuideFingerArea has collected exactly the area bits 0x06.
                uiCtrl.WarnHoldDevice();
                DisplayGuideMsg(LanguageManager.GetValue("TTR_HoldDevice"));
                break;
            case BattleGuideStep.a04_HoldDeviceGood:
                DisplayGuideMsg(LanguageManager.GetValue("TTR_Good"));
                CompleteStepDelay(curStep, 2);
                break;
            case BattleGuideStep.a05_SlipLeft:
                uiCtrl.WarnSlipLeft();
                slipSustain = 0;
                // This is the only unlock of view dragging in the sequence. Dragging then stays
                // unlocked for the rest of the run.
                LockScreenSlip(false);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_SlipLeft"));
                break;
            case BattleGuideStep.a06_SlipeLeftGood:
                uiCtrl.HideWarnSlip();
                CompleteStepDelay(curStep, 2);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_SlipGood"));
                break;
            case BattleGuideStep.a07_SlipRight:
                uiCtrl.WarnSlipRight();
                slipSustain = 0;
                DisplayGuideMsg(LanguageManager.GetValue("TTR_SlipRight"));
                break;
            case BattleGuideStep.a08_SlipGood:
                uiCtrl.HideWarnSlip();
                CompleteStepDelay(curStep, 2);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_SlipeGood"));
                break;
            case BattleGuideStep.a09_MoveToPosA:
                uiCtrl.SetUIActive("Joystick", true);
                uiCtrl.NavigateArrow(MoveTargetPosA);
                // The twinkle starts 0.2 s after entry and is not tied to the step. Update stops
                // it once the player steers.
                MonoSingletonAC<PelraRix.Invoker>.Inst.InvokeDelay(delegate ()
                {
                    uiCtrl.StartTwinkleJoystick();
                }, 0.2f);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_MoveToPosA"));
                break;
            case BattleGuideStep.a10_MoveToPosAGood:
                CompleteStepDelay(curStep, 2);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_Good"));
                break;
            case BattleGuideStep.a11_MoveToPosB:
                uiCtrl.SetUIActive("Joystick", true);
                uiCtrl.NavigateArrow(MoveTargetPosB);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_MoveToPosB"));
                break;
            case BattleGuideStep.a12_MoveToGood:
                CompleteStepDelay(curStep, 2);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_Good"));
                break;
            case BattleGuideStep.a13_FindEnemy1:
                // Spawns NPC1 and moves on to aiming after 1.5 s. InitNpc1State sets NPC1's AI
                // state at least one frame later.
                AddNpc1();
                CompleteStepDelay(curStep, 1.5f);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_FindEnemy"));
                break;
            case BattleGuideStep.a14_AimEnemy:
                // Waits for Update to see an outlined tank. It is re-entered from a15 when aim is
                // lost, which shows this message again.
                DisplayGuideMsg(LanguageManager.GetValue("TTR_AimEnemy"));
                break;
            case BattleGuideStep.a15_FireCannon:
                // Ends through OnAttackEvent, where a player hit arms a 1 s delayed completion.
                uiCtrl.SetUIActive("BulletLoading", true);
                MonoSingletonAC<PelraRix.Invoker>.Inst.InvokeDelay(delegate ()
                {
                    uiCtrl.StartTwinkleBullet();
                }, 0.2f);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_FireCannon"));
                break;
            case BattleGuideStep.a16_IntroArmor:
                CompleteStepDelay(curStep, 4);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_IntroArmor"));
                break;
            case BattleGuideStep.a17_MoveToPosC:
                uiCtrl.NavigateArrow(MoveTargetPosC);
                uiCtrl.SetUIActive("Joystick", true);
                // The fire control is hidden while driving to C, and CompleteStep for a17 shows it
                // again for a18.
                uiCtrl.SetUIActive("BulletLoading", false);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_MoveToPosC"));
                break;
            case BattleGuideStep.a18_DestroyNpc1:
                // No setup is needed. OnObjectEntityDestroy completes this step when NPC1's entity
                // is destroyed, and OnAttackEvent applies scripted damage in the meantime.
                break;
            case BattleGuideStep.a19_Npc1Destroyed:
                CompleteStepDelay(curStep, 3);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_Npc1Destroyed"));
                break;
            case BattleGuideStep.a20_MoveToPosD:
                uiCtrl.NavigateArrow(MoveTargetPosD);
                uiCtrl.SetUIActive("Joystick", true);
                uiCtrl.SetUIActive("BulletLoading", false);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_MoveTargetPosD"));
                break;
            case BattleGuideStep.a21_MoveToGood:
                CompleteStepDelay(curStep, 2);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_Good"));
                break;
            case BattleGuideStep.a22_FindEnemy2:
                AddNpc2();
                CompleteStepDelay(curStep, 1.5f);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_FindEnemy"));
                break;
            case BattleGuideStep.a23_IntroSnipe:
                uiCtrl.SetUIActive("TelescopeBtn", true);
                // Advances after 3 s even without a sniper switch; OnSwitchSniperMode can end it
                // sooner.
                CompleteStepDelay(curStep, 3);
                MonoSingletonAC<PelraRix.Invoker>.Inst.InvokeDelay(delegate ()
                {
                    uiCtrl.StartTwinkleTelescope();
                }, 0.2f);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_IntroSnipe"));
                break;
            case BattleGuideStep.a24_OpenSnipeMode:
                // Ends only when OnSwitchSniperMode confirms sniper mode 0.5 s after a switch.
                DisplayGuideMsg(LanguageManager.GetValue("TTR_OpenSnipeMode"));
                break;
            case BattleGuideStep.a25_HitNpc2:
                // The hit counter restarts here. Each player hit in this step re-arms a 1 s
                // delayed completion.
                hitNpc2Cnt = 0;
                uiCtrl.SetUIActive("BulletLoading", true);
                MonoSingletonAC<PelraRix.Invoker>.Inst.InvokeDelay(delegate ()
                {
                    uiCtrl.StartTwinkleBullet();
                }, 0.2f);
                break;
            case BattleGuideStep.a26_EngageWithNpc2:
                // Puts NPC2 into its patrol loop. The step ends only when NPC2's entity is
                // destroyed.
                LetNpc2Move();
                uiCtrl.SetUIActive("Joystick", true);
                DisplayGuideMsg(LanguageManager.GetValue("TTR_HitNpc2"));
                break;
            case BattleGuideStep.a27_Npc2Destroyed:
                DisplayGuideMsg(LanguageManager.GetValue("TTR_Npc2Destroyed"));
                // Completion is reported at once, and ShowGameOverPage opens the result page 4 s
                // later.
                DoFinishBattleTutorial();
                break;
        }
    }

    /// <summary>
    /// Maps a finished step to its successor, first tearing down that step's UI where needed. It
    /// does not compare step with curStep, so handlers such as OnObjectEntityDestroy can pass a
    /// fixed step.
    /// </summary>
    private void CompleteStep(BattleGuideStep step)
    {
        switch (step)
        {
            case BattleGuideStep.a00_init:
                EnterStep(BattleGuideStep.a01_Welcome);
                break;
            case BattleGuideStep.a01_Welcome:
                EnterStep(BattleGuideStep.a02_TapScreen);
                break;
            case BattleGuideStep.a02_TapScreen:
                uiCtrl.HideWarnTapScreen();
                EnterStep(BattleGuideStep.a03_HoldDevice);
                break;
            case BattleGuideStep.a03_HoldDevice:
                uiCtrl.HideWarnHoldDevice();
                EnterStep(BattleGuideStep.a04_HoldDeviceGood);
                break;
            case BattleGuideStep.a04_HoldDeviceGood:
                EnterStep(BattleGuideStep.a05_SlipLeft);
                break;
            case BattleGuideStep.a05_SlipLeft:
                EnterStep(BattleGuideStep.a06_SlipeLeftGood);
                break;
            case BattleGuideStep.a06_SlipeLeftGood:
                EnterStep(BattleGuideStep.a07_SlipRight);
                break;
            case BattleGuideStep.a07_SlipRight:
                EnterStep(BattleGuideStep.a08_SlipGood);
                break;
            case BattleGuideStep.a08_SlipGood:
                EnterStep(BattleGuideStep.a09_MoveToPosA);
                break;
            case BattleGuideStep.a09_MoveToPosA:
                EnterStep(BattleGuideStep.a10_MoveToPosAGood);
                uiCtrl.HideNavigateArrow();
                break;
            case BattleGuideStep.a10_MoveToPosAGood:
                EnterStep(BattleGuideStep.a11_MoveToPosB);
                break;
            case BattleGuideStep.a11_MoveToPosB:
                uiCtrl.SetUIActive("Joystick", false);
                uiCtrl.HideNavigateArrow();
                EnterStep(BattleGuideStep.a12_MoveToGood);
                break;
            case BattleGuideStep.a12_MoveToGood:
                EnterStep(BattleGuideStep.a13_FindEnemy1);
                break;
            case BattleGuideStep.a13_FindEnemy1:
                EnterStep(BattleGuideStep.a14_AimEnemy);
                break;
            case BattleGuideStep.a14_AimEnemy:
                EnterStep(BattleGuideStep.a15_FireCannon);
                break;
            case BattleGuideStep.a15_FireCannon:
                EnterStep(BattleGuideStep.a16_IntroArmor);
                break;
            case BattleGuideStep.a16_IntroArmor:
                EnterStep(BattleGuideStep.a17_MoveToPosC);
                break;
            case BattleGuideStep.a17_MoveToPosC:
                uiCtrl.HideNavigateArrow();
                uiCtrl.SetUIActive("Joystick", false);
                // Shows the fire control again for a18 after a17 hid it.
                uiCtrl.SetUIActive("BulletLoading", true);
                EnterStep(BattleGuideStep.a18_DestroyNpc1);
                break;
            case BattleGuideStep.a18_DestroyNpc1:
                EnterStep(BattleGuideStep.a19_Npc1Destroyed);
                break;
            case BattleGuideStep.a19_Npc1Destroyed:
                EnterStep(BattleGuideStep.a20_MoveToPosD);
                break;
            case BattleGuideStep.a20_MoveToPosD:
                uiCtrl.HideNavigateArrow();
                uiCtrl.SetUIActive("Joystick", false);
                EnterStep(BattleGuideStep.a21_MoveToGood);
                break;
            case BattleGuideStep.a21_MoveToGood:
                EnterStep(BattleGuideStep.a22_FindEnemy2);
                break;
            case BattleGuideStep.a22_FindEnemy2:
                EnterStep(BattleGuideStep.a23_IntroSnipe);
                break;
            case BattleGuideStep.a23_IntroSnipe:
                EnterStep(BattleGuideStep.a24_OpenSnipeMode);
                break;
            case BattleGuideStep.a24_OpenSnipeMode:
                EnterStep(BattleGuideStep.a25_HitNpc2);
                break;
            case BattleGuideStep.a25_HitNpc2:
                EnterStep(BattleGuideStep.a26_EngageWithNpc2);
                break;
            case BattleGuideStep.a26_EngageWithNpc2:
                EnterStep(BattleGuideStep.a27_Npc2Destroyed);
                break;
            case BattleGuideStep.a27_Npc2Destroyed:
                EnterStep(BattleGuideStep.z99_Finish);
                break;
        }
    }

    /// <summary>
    /// Only one delayed completion can be pending. Arming it replaces delayStep and restarts the
    /// named Invoke, so a second call within the delay restarts the countdown from the new delay.
    /// </summary>
    private void CompleteStepDelay(BattleGuideStep step, float delay)
    {
        delayStep = step;
        CancelInvoke("DoDelayCompleteStep");
        Invoke("DoDelayCompleteStep", delay);
    }

    /// <summary>
    /// True only while the pending Invoke belongs to the given step, so a timer armed for a
    /// different step does not count.
    /// </summary>
    private bool IsDelayingComplete(BattleGuideStep step)
    {
        if (delayStep == step && IsInvoking("DoDelayCompleteStep"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Called by name from CompleteStepDelay, so renaming this method breaks the string lookup. It
    /// completes whatever delayStep holds when it fires.
    /// </summary>
    private void DoDelayCompleteStep()
    {
        CompleteStep(delayStep);
    }

    /// <summary>
    /// Uses the shared Invoker instead of Invoke, so EnterStep's CancelInvoke does not cancel it.
    /// The curStep check at fire time drops the action if the step changed during the delay.
    /// </summary>
    private void DelayIfStillInStep(BattleGuideStep checkStep, float delay, Action action)
    {
        MonoSingletonAC<PelraRix.Invoker>.Inst.InvokeDelay(delegate ()
        {
            if (curStep == checkStep && action != null)
            {
                action();
            }
        }, delay);
    }

    /// <summary>
    /// Builds a fixed level-1 tank with id 1 for the player, registers its game state, then joins
    /// the battlefield with core stats and a spawn point. Actor id 0 is the id OnAttackEvent treats
    /// as the player.
    /// </summary>
    public void CreatePlayer()
    {
        byte tankId = 1;
        int level = 1;
        TankAttr baseAttr = TankAttrMgr.Inst.CalcTankPrimitiveAttr(tankId);
        TankCoreData coreData = new TankCoreData();
        TankGameData gameData = new TankGameData();
        BirthPoint born = new BirthPoint();
        int actorId = 0;

        gameData.IsAI = 0;
        gameData.Camp = 0x02;
        gameData.AiID = 0;
        gameData.ActorNr = actorId;
        gameData.ArmorIndex = 0;
        gameData.BarrelIndex = 0;
        gameData.TurretIndex = 0;
        gameData.CoatId = 0;
        gameData.HiddenDegree = baseAttr.HiddenDegree;
        gameData.Level = (byte)level;
        gameData.TankId = tankId;
        // Flooring truncates the attribute; for example, 149.7 becomes 149.
        gameData.SightRange = Mathf.FloorToInt(baseAttr.SightRange);

        born.angle = new Vector3(0, PlayerAngle, 0);
        born.position = TerrainUtils.FindTankBornPos(PlayerPos);
        coreData.ActorNr = actorId;
        coreData.Damage = 90;
        // TotalHP and HP both start at 1000. OnAttackEvent then keeps the player's HP above 10.
        coreData.TotalHP = coreData.HP = 1000;
        coreData.MaxSpeed = baseAttr.MaxSpeed;
        coreData.ReloadInterval = 5;

        MonoSingleton<GameRoomMgr>.Inst.UpdateGameState(gameData);
        MonoSingleton<BattlefieldMgr>.Inst.OnJoinedBattlefield(coreData, born);
    }

    /// <summary>
    /// Same setup as the player, but with IsAI 1, camp 0x01, AI id 1 and an offline NPC actor id.
    /// That id is kept in npc1ActorId for lookups and destroy checks. The 260 HP pairs with the
    /// scripted player damage in OnAttackEvent.
    /// </summary>
    private void AddNpc1()
    {
        byte tankId = 1;
        int level = 1;
        TankAttr baseAttr = TankAttrMgr.Inst.CalcTankPrimitiveAttr(tankId);
        TankCoreData coreData = new TankCoreData();
        TankGameData gameData = new TankGameData();
        BirthPoint born = new BirthPoint();
        int actorId = TankAgent_Offline.GetOfflineNpcActorID();
        npc1ActorId = actorId;

        gameData.IsAI = 1;
        gameData.Camp = 0x01;
        gameData.AiID = 1;
        gameData.ActorNr = actorId;
        gameData.ArmorIndex = 0;
        gameData.BarrelIndex = 0;
        gameData.TurretIndex = 0;
        gameData.CoatId = 0;
        gameData.HiddenDegree = baseAttr.HiddenDegree;
        gameData.Level = (byte)level;
        gameData.TankId = tankId;
        gameData.SightRange = Mathf.FloorToInt(baseAttr.SightRange);

        born.angle = new Vector3(0, Npc1Angle, 0);
        born.position = TerrainUtils.FindTankBornPos(Npc1Pos);
        coreData.ActorNr = actorId;
        coreData.Damage = 50;
        coreData.TotalHP = coreData.HP = 260;
        coreData.MaxSpeed = baseAttr.MaxSpeed;
        // Reload time is 60 divided by RateOfFire; a rate of 12 gives 5 s. A rate of 0 gives float
        // infinity rather than an exception.
        coreData.ReloadInterval = 60.0f / baseAttr.RateOfFire;

        MonoSingleton<GameRoomMgr>.Inst.UpdateGameState(gameData);
        MonoSingleton<BattlefieldMgr>.Inst.OnJoinedBattlefield(coreData, born);
        // The AI state is set in a coroutine because it has to wait for the spawned entity's state
        // machine.
        StartCoroutine(InitNpc1State());
    }

    /// <summary>
    /// Waits one end of frame before looking up the new entity, then polls each frame until its AI
    /// has a major state machine. The search-target sub-machine is set before the major machine
    /// enters the NPC1 tutorial state.
    /// </summary>
    private IEnumerator InitNpc1State()
    {
        yield return Yielders.EndOfFrame;
        ObjectEntity objectEntity = MonoSingleton<BattlefieldUnitsMgr>.Inst.GetAliveEntity(npc1ActorId);
        AITankControl tankControl = objectEntity.Boot.GetComponent<AITankControl>();
        AITankEntity aiEntity = tankControl.AiEntity;
        while (aiEntity.MajorStateMachine == null)
        {
            yield return Yielders.EndOfFrame;
        }

        aiEntity.MajorStateMachine.SearchTargetStateMachine.EnterState(aiEntity.InstanceState<AITankSearchTarget_Default>());
        aiEntity.MajorStateMachine.EnterState(aiEntity.InstanceState<AITankState_TutorialNpc1>());
    }

    /// <summary>
    /// Differs from AddNpc1 only in spawn point, angle, damage 60 and HP 360, and in storing
    /// npc2ActorId.
    /// </summary>
    private void AddNpc2()
    {
        byte tankId = 1;
        int level = 1;
        TankAttr baseAttr = TankAttrMgr.Inst.CalcTankPrimitiveAttr(tankId);
        TankCoreData coreData = new TankCoreData();
        TankGameData gameData = new TankGameData();
        BirthPoint born = new BirthPoint();
        int actorId = TankAgent_Offline.GetOfflineNpcActorID();
        npc2ActorId = actorId;

        gameData.IsAI = 1;
        gameData.Camp = 0x01;
        gameData.AiID = 1;
        gameData.ActorNr = actorId;
        gameData.ArmorIndex = 0;
        gameData.BarrelIndex = 0;
        gameData.TurretIndex = 0;
        gameData.CoatId = 0;
        gameData.HiddenDegree = baseAttr.HiddenDegree;
        gameData.Level = (byte)level;
        gameData.TankId = tankId;
        gameData.SightRange = Mathf.FloorToInt(baseAttr.SightRange);

        born.angle = new Vector3(0, Npc2Angle, 0);
        born.position = TerrainUtils.FindTankBornPos(Npc2Pos);
        coreData.ActorNr = actorId;
        coreData.Damage = 60;
        coreData.TotalHP = coreData.HP = 360;
        coreData.MaxSpeed = baseAttr.MaxSpeed;
        coreData.ReloadInterval = 60.0f / baseAttr.RateOfFire;

        MonoSingleton<GameRoomMgr>.Inst.UpdateGameState(gameData);
        MonoSingleton<BattlefieldMgr>.Inst.OnJoinedBattlefield(coreData, born);
        StartCoroutine(InitNpc2State());
    }

    /// <summary>
    /// Same sequence as InitNpc1State, ending in the NPC2 tutorial state.
    /// </summary>
    private IEnumerator InitNpc2State()
    {
        yield return Yielders.EndOfFrame;
        ObjectEntity objectEntity = MonoSingleton<BattlefieldUnitsMgr>.Inst.GetAliveEntity(npc2ActorId);
        AITankControl tankControl = objectEntity.Boot.GetComponent<AITankControl>();
        AITankEntity aiEntity = tankControl.AiEntity;
        while (aiEntity.MajorStateMachine == null)
        {
            yield return Yielders.EndOfFrame;
        }

        aiEntity.MajorStateMachine.SearchTargetStateMachine.EnterState(aiEntity.InstanceState<AITankSearchTarget_Default>());
        aiEntity.MajorStateMachine.EnterState(aiEntity.InstanceState<AITankState_TutorialNpc2>());
    }

    /// <summary>
    /// The loop runs at most once and acts as a block that break can leave when NPC1 is gone or has
    /// no AI control. Fire2Player is called only while NPC1 is still in its tutorial state;
    /// OnAttackEvent schedules this 2 s after each player hit in a15 or a18.
    /// </summary>
    private void LetNpc1FireToPlayer()
    {
        for (int entityIndex = 0; entityIndex < 1; entityIndex++)
        {
            ObjectEntity objectEntity = MonoSingleton<BattlefieldUnitsMgr>.Inst.GetAliveEntity(npc1ActorId);
            if (objectEntity == null)
            {
                break;
            }

            AITankControl tankControl = objectEntity.Boot.GetComponent<AITankControl>();
            if (tankControl == null)
            {
                break;
            }
            AITankEntity aiEntity = tankControl.AiEntity;

            if (aiEntity.MajorStateMachine.CurrentState is AITankState_TutorialNpc1)
            {
                ((AITankState_TutorialNpc1)aiEntity.MajorStateMachine.CurrentState).Fire2Player();
            }
        }
    }

    /// <summary>
    /// Reuses NPC2's current tutorial state or enters a new one, then starts a loop over two
    /// points. The second point equals Npc2Pos, the spawn position.
    /// </summary>
    private void LetNpc2Move()
    {
        for (int entityIndex = 0; entityIndex < 1; entityIndex++)
        {
            ObjectEntity objectEntity = MonoSingleton<BattlefieldUnitsMgr>.Inst.GetAliveEntity(npc2ActorId);
            if (objectEntity == null)
            {
                break;
            }

            AITankControl tankControl = objectEntity.Boot.GetComponent<AITankControl>();
            if (tankControl == null)
            {
                break;
            }
            AITankEntity aiEntity = tankControl.AiEntity;
            AITankState_TutorialNpc2 npc2 = null;
            if (aiEntity.MajorStateMachine.CurrentState is AITankState_TutorialNpc2)
            {
                npc2 = (AITankState_TutorialNpc2)aiEntity.MajorStateMachine.CurrentState;
            }
            else
            {
                npc2 = aiEntity.InstanceState<AITankState_TutorialNpc2>();
                aiEntity.MajorStateMachine.EnterState(npc2);
            }

            List<Vector3> pathPoints = new List<Vector3>()
            {
                new Vector3(-37.5f, 17, 105),
                new Vector3(-73, 17, 84),
            };
            npc2.StartMoveLoop(pathPoints);
        }
    }

    private void DoFinishBattleTutorial()
    {
        isFinishGuide = true;
        // The profile flag is read before it is set, so the first-time branch and the chest run
        // once per profile. isFinishGuide also makes OnObjectEntityDestroy ignore later
        // destructions.
        bool isFirstBattle = !ProfileMgr.BattleRecordProfile.IsFinishBattleTutorial;
        if (isFirstBattle)
        {
            MonoSingleton<Server>.Inst.HandRequest("FinishBattleTutorial");
            AnalyseHelper.CompleteTrainingCampStage(1);
            ProfileMgr.BattleRecordProfile.IsFinishBattleTutorial = true;
            SGData.Put("IncreaseTrainingCampStep", true, SGData.DataScope.Game);
        }

        StartCoroutine(ShowGameOverPage(isFirstBattle));
    }

    /// <summary>
    /// After 4 s, hides the guide UI and BattlePage and opens GameOverPage with gameResult 1. Chest
    /// 2002 is attached only when firstBattle is true.
    /// </summary>
    private IEnumerator ShowGameOverPage(bool firstBattle)
    {
        yield return Yielders.GetWaitForSeconds(4);
        uiCtrl.HideGuideUI();
        PageMgr.Hide("BattlePage");
        BattleResultStatus resultStatus = new BattleResultStatus();
        resultStatus.gameResult = 1;

        if (firstBattle)
        {
            BattleChest bc = new BattleChest();
            bc.chestId = 2002;
            resultStatus.chest = bc;
        }
        PageMgr.ShowBasePage("GameOverPage", PageParam.Hash("GameResult", resultStatus));
    }

    /// <summary>
    /// Locks or unlocks both view axes together.
    /// </summary>
    private void LockScreenSlip(bool doLock)
    {
        MonoSingleton<TankConsole>.Inst.ViewSystem.LockX = doLock;
        MonoSingleton<TankConsole>.Inst.ViewSystem.LockY = doLock;
    }

    private void AddListener()
    {
        Messenger<int>.AddListener("TapGuideFingerArea", OnTapGuideFingerArea);
        Messenger<ObjectEntity>.AddListener("ObjectEntityDestroy", OnObjectEntityDestroy);
        Messenger.AddListener("SwitchSniperMode", OnSwitchSniperMode);
        MonoSingletonAC<BattlefiledMsgBroadcaster>.Inst.AttackEvent += OnAttackEvent;
        Messenger.AddListener("Fire", OnPlayerFire);
    }

    private void RemoveListener()
    {
        Messenger<int>.RemoveListener("TapGuideFingerArea", OnTapGuideFingerArea);
        Messenger<ObjectEntity>.RemoveListener("ObjectEntityDestroy", OnObjectEntityDestroy);
        Messenger.RemoveListener("SwitchSniperMode", OnSwitchSniperMode);
        Messenger.RemoveListener("Fire", OnPlayerFire);
        // Exist is checked first because the broadcaster singleton may already be gone during
        // teardown.
        if (MonoSingletonAC<BattlefiledMsgBroadcaster>.Exist())
        {
            MonoSingletonAC<BattlefiledMsgBroadcaster>.Inst.AttackEvent -= OnAttackEvent;
        }
    }

    /// <summary>
    /// Each area id sets bit 1 &lt;&lt; areaId, and the step completes when the set equals 0x06.
    /// Tapping area 1 gives 0x02, then area 2 gives 0x06. A bit from any other area keeps the set
    /// from matching until StartGuide resets it. Taps before a03 also set bits.
    /// </summary>
    private void OnTapGuideFingerArea(int areaId)
    {
        tapGuideFingerArea = tapGuideFingerArea | 1 << (int)areaId;
        if (tapGuideFingerArea == 0x06 && curStep == BattleGuideStep.a03_HoldDevice)
        {
            CompleteStep(curStep);
        }
    }

    /// <summary>
    /// Destroying NPC1 or NPC2 completes a18 or a26 whatever curStep is. Other entities match
    /// neither stored id and are ignored.
    /// </summary>
    private void OnObjectEntityDestroy(ObjectEntity objectEntity)
    {
        if (isFinishGuide)
        {
            return;
        }

        if (objectEntity.Proxy.ActorNr == npc1ActorId)
        {
            CompleteStep(BattleGuideStep.a18_DestroyNpc1);
        }
        else if (objectEntity.Proxy.ActorNr == npc2ActorId)
        {
            CompleteStep(BattleGuideStep.a26_EngageWithNpc2);
        }
    }

    /// <summary>
    /// Applies the tutorial's own damage. The attacker's Damage is scaled by the hit part read from
    /// hitContent entry 15: part 1 gives 0.5, parts 2 and 4 give 0.75, and any other value gives 1.
    /// Nothing happens unless both entities are still alive.
    /// </summary>
    private void OnAttackEvent(int attackerId, int sufferId, Dictionary<byte, object> hitContent)
    {
        // 0 is the actor id CreatePlayer gives the player.
        int playerId = 0;
        ObjectEntity attackEntity = MonoSingleton<BattlefieldUnitsMgr>.Inst.GetAliveEntity(attackerId);
        ObjectEntity sufferEntity = MonoSingleton<BattlefieldUnitsMgr>.Inst.GetAliveEntity(sufferId);
        if (attackEntity != null && sufferEntity != null)
        {
            float damage = attackEntity.Proxy.CoreData.Damage;
            byte hitPart = 0;
            if (hitContent.ContainsKey((byte)15))
            {
                hitPart = (byte)hitContent[(byte)15];
            }
            float partRate = 1;
            switch (hitPart)
            {
                case 1:
                    partRate = 0.5f;
                    break;
                case 2:
                case 4:
                    partRate = 0.75f;
                    break;
                case 3:
                    partRate = 1;
                    break;
            }
            damage *= partRate;

            if (sufferId == playerId) // suffer player
            {
                // Damage lands only if HP stays above 10, so this path never kills the player.
                // NPC1's 50 at part 1 becomes 25: it is applied at HP 36 but skipped at HP 35.
                if (sufferEntity.Proxy.CoreData.HP > damage + 10)
                {
                    sufferEntity.Proxy.CoreData.HP -= damage;
                    BattlefieldMgr.Inst.UpdateBattleState(sufferEntity.Proxy.CoreData);
                }
            }
            else if (attackerId == playerId) // attack enemy
            {
                // In a15 every player hit deals a flat 35, arms the 1 s advance once, and makes
                // NPC1 fire back 2 s later.
                if (curStep == BattleGuideStep.a15_FireCannon)
                {
                    hitNpc1Cnt += 1;
                    damage = 35;
                    if (!IsDelayingComplete(curStep))
                    {
                        this.CompleteStepDelay(curStep, 1);
                    }
                    MonoSingletonAC<PelraRix.Invoker>.Inst.InvokeDelay(LetNpc1FireToPlayer, 2);
                }
                else if (curStep == BattleGuideStep.a18_DestroyNpc1)
                {
                    // With one hit from a15, NPC1's 260 HP becomes 225. The second hit then deals
                    // 75 (down to 150), and the next two deal 78 each (down to 72, then -6).
                    hitNpc1Cnt += 1;
                    if (hitNpc1Cnt == 2)
                    {
                        damage = 75;
                    }
                    else
                    {
                        damage = 78;
                    }
                    MonoSingletonAC<PelraRix.Invoker>.Inst.InvokeDelay(LetNpc1FireToPlayer, 2);
                }
                else if (curStep == BattleGuideStep.a25_HitNpc2)
                {
                    // The attacker's own Damage applies here; for example, 90 at part 2 is 67.5.
                    // The step advances 1 s after the latest hit.
                    this.CompleteStepDelay(curStep, 1);
                }
                else if (curStep == BattleGuideStep.a26_EngageWithNpc2)
                {
                    hitNpc2Cnt += 1;
                }

                sufferEntity.Proxy.CoreData.HP -= damage;
                // The HP change is pushed with a delay read as a float from hitContent entry 11,
                // or 0 when that entry is absent.
                float delayCost = hitContent.ContainsKey((byte)11) ? (float)hitContent[(byte)11] : 0;
                BattlefieldMgr.Inst.UpdateBattleStateDelay(sufferEntity.Proxy.CoreData, delayCost);
            }
        }
    }

    /// <summary>
    /// During a23 a switch completes the step and enters a24, so the second check also runs in the
    /// same call and starts the 0.5 s confirmation. The step then advances only if it is still a24
    /// and the view is in sniper mode.
    /// </summary>
    private void OnSwitchSniperMode()
    {
        if (curStep == BattleGuideStep.a23_IntroSnipe)
        {
            this.CompleteStep(curStep);
        }
        if (curStep == BattleGuideStep.a24_OpenSnipeMode)
        {
            MonoSingletonAC<PelraRix.Invoker>.Inst.InvokeDelay(delegate ()
            {
                if (curStep == BattleGuideStep.a24_OpenSnipeMode && MonoSingleton<TankConsole>.Inst.ViewSystem.InSniperMode)
                {
                    CompleteStep(curStep);
                }
            }, 0.5f);
            uiCtrl.StopTwinkleTelescope();
        }
    }

    private void OnPlayerFire()
    {
        // Any player shot ends the bullet hint, whatever the step.
        uiCtrl.StopTwinkleBullet();
    }

    private void DisplayGuideMsg(string msg, float sustain = -1)
    {
        // Shown 0.2 s after the call, and only if the step current at call time is still current.
        // A sustain of -1 is passed unchanged to the UI controller.
        DelayIfStillInStep(curStep, 0.2f, delegate ()
        {
            uiCtrl.DisplayGuideMsg(msg, sustain);
            AudioHelper.PlayUIClip("BattleGuideMsg");
        });
    }

    private void HideGuideMsg()
    {
        uiCtrl.HideGuideMsg();
    }

    /// <summary>
    /// Stops Invoke timers and coroutines, including a pending ShowGameOverPage. It then leaves
    /// after 2 s through the shared Invoker, which neither stop affects.
    /// </summary>
    private void DoManualFinishBattleTutorial()
    {
        isFinishGuide = true;
        uiCtrl.HideGuideUI();
        HideGuideMsg();
        CancelInvoke();
        StopAllCoroutines();
        MonoSingletonAC<PelraRix.Invoker>.Inst.InvokeDelay(BackToGarage, 2);
    }

    /// <summary>
    /// Shuts down console systems and AI, fades music and destroys the sprite packer before loading
    /// the level, then stops the tutorial manager.
    /// </summary>
    public static void BackToGarage()
    {
        MonoSingleton<TankConsole>.Inst.ShutdownSystems();
        MonoSingleton<BattlefieldUnitsMgr>.Inst.ShutdownAllAI();
        MonoSingleton<BGMController>.Inst.FadeOut();
        MonoSingletonAC<RuntimeSpriteMaker>.Inst.DestroyPacker();
        LevelManager.LoadToLevel5();
        TutorialMgr.Inst.StopWork();
    }

    public static void ManualFinishTutorial()
    {
        // Does nothing when no guide instance is registered.
        if (inst != null)
        {
            inst.DoManualFinishBattleTutorial();
        }
    }

    #region fields

    /// <summary>
    /// Spawn points go through TerrainUtils.FindTankBornPos before use, and the angles become the y
    /// component of BirthPoint.angle.
    /// </summary>
    private static Vector3 PlayerPos = new Vector3(103, 21, 140);
    private static float PlayerAngle = -200;

    /// <summary>
    /// Only x and z matter for arrival, because IsPlayerNearPosition zeroes the height difference.
    /// </summary>
    private static Vector3 MoveTargetPosA = new Vector3(122, 21.5f, 92);
    private static Vector3 MoveTargetPosB = new Vector3(129, 21.5f, 30);
    private static Vector3 MoveTargetPosC = new Vector3(88, 21.5f, 34);
    private static Vector3 MoveTargetPosD = new Vector3(12, 20.5f, 33);

    private static Vector3 Npc1Pos = new Vector3(101, 21.5f, 11);
    private static float Npc1Angle = 56;

    private static Vector3 Npc2Pos = new Vector3(-73, 17, 84);
    private static float Npc2Angle = 111;

    /// <summary>
    /// Matches the tankId hard-coded in CreatePlayer.
    /// </summary>
    public const int PlayerTankId = 1;
    private BattleGuideStep curStep;
    /// <summary>
    /// The step that DoDelayCompleteStep will complete.
    /// </summary>
    private BattleGuideStep delayStep;
    /// <summary>
    /// Holds each entered step once, in first-entry order; StartGuide clears it.
    /// </summary>
    private List<BattleGuideStep> allEnterSteps;
    /// <summary>
    /// Bit set of tapped finger areas, tested by OnTapGuideFingerArea.
    /// </summary>
    private int tapGuideFingerArea;
    /// <summary>
    /// Seconds of qualifying view input within the current drag step.
    /// </summary>
    private float slipSustain;
    /// <summary>
    /// Arrival radius in world units, squared before the comparison.
    /// </summary>
    private static int ArrivePosDis = 6;
    private int npc1ActorId;
    /// <summary>
    /// Player hits on NPC1 across a15 and a18; OnAttackEvent uses it to pick the scripted damage in
    /// a18.
    /// </summary>
    private int hitNpc1Cnt;
    private int npc2ActorId;
    private int hitNpc2Cnt;
    private BattleGuideUICtrl uiCtrl;
    /// <summary>
    /// Set when the guide finishes normally or manually, after which destroy events no longer
    /// advance steps.
    /// </summary>
    private bool isFinishGuide;
    private static BattleGuide inst = null;
    #endregion
}
