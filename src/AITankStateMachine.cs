/*
 * Runs one AI tank as a main state plus global states and four sub-machines for target search,
 * fire, turret and barrel, all ticked by ExcuteMachine in a fixed order. InitStateMachine fills
 * the global states and enters the starting states, and ClearAllState exits and empties them.
 * EnterState moves the current state into previousState, exits it and enters the new one.
 * ReselectState picks the next main state through AIStatePicker, overridden by crowding and by
 * rapid reselection, while a FIFO queue lets callers line up states for TryEnterPendingState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AITankStateMachine
{
	/// <summary>
	/// The state that was current before the last EnterState call; EnterPreviousState goes back to
	/// it.
	/// </summary>
	private IAITankState previousState;
	private IAITankState currentState;
    private AIStatePicker aiStatePicker;
	
	public string CurrentStateName;
    /// <summary>
    /// States that run every tick beside the main state; filled only by InitGlobalState and emptied
    /// by ClearAllState.
    /// </summary>
    private List<IAITankState> globalStateList = new List<IAITankState>();
    /// <summary>
    /// States lined up by AppedPendingState and entered one at a time, in arrival order, by
    /// TryEnterPendingState.
    /// </summary>
    private Queue<IAITankState> pendingStateQueue = new Queue<IAITankState>();
    /// <summary>
    /// Time.time of the last reselection; reselectStateTimesInShortPeriod counts reselections that
    /// came less than 0.1 s after the one before, and ReselectState switches to Idle once that
    /// count passes 2.
    /// </summary>
    private float lastReselectStateTime = 0;
    private float reselectStateTimesInShortPeriod = 0;

    /// <summary>
    /// The picker and all four sub-machines are bound to the same entity here, but no state is
    /// entered until InitStateMachine runs.
    /// </summary>
    public AITankStateMachine(AITankEntity aiEntity)
    {
        AIEntity = aiEntity;
        aiStatePicker = new AIStatePicker(aiEntity);

        TurretStateMachine = new AITankTurretStateMachine(AIEntity);
        BarrelStateMachine = new AITankBarrelStateMachine(AIEntity);
        FireStateMachine = new AITankFireStateMachine(AIEntity);
        SearchTargetStateMachine = new AISearchTargetStateMachine(AIEntity);
    }

    public AITankEntity AIEntity { get; private set; }
    public AITankTurretStateMachine TurretStateMachine { get; private set; }
    public AITankBarrelStateMachine BarrelStateMachine { get; private set; }
    public AITankFireStateMachine FireStateMachine { get; private set; }
    public AISearchTargetStateMachine SearchTargetStateMachine { get; private set; }

    public IAITankState PreviousState
    {
        get { return previousState; }
    }

    public IAITankState CurrentState
    {
        get { return currentState; }
    }

    public AIStatePicker StatePicker
    {
        get { return aiStatePicker; }
    }

    public AITankStateType CurrentStateType
    {
        get
        {
            // Null before the first EnterState call and after ClearAllState, which ends with no
            // current state.
            if (currentState == null)
            {
                return AITankStateType.Null;
            }
            else
            {
                return currentState.StateType;
            }
        }
    }

    public AITankStateType PreviousStateType
    {
        get { return (previousState==null)? AITankStateType.Null : previousState.StateType; }
    }

    /// <summary>
    /// Does nothing while TutorialMgr reports IsWork; otherwise the global states are entered
    /// first, then the fire, turret and search machines get their starting states, and the main
    /// machine enters its Init state last.
    /// </summary>
    public void InitStateMachine()
    {
        if (TutorialMgr.Inst.IsWork)
        {
            return;
        }
        
        InitGlobalState();

        FireStateMachine.EnterState(AIEntity.InstanceState<AITankFireState_AutoFire>());
        TurretStateMachine.EnterState(AIEntity.InstanceState<AITankTurretState_Idle>());   
        SearchTargetStateMachine.EnterState(AIEntity.InstanceState<AITankSearchTarget_Default>());
        EnterState(AIEntity.InstanceState<AITankState_Init>());
    }

    /// <summary>
    /// Each global state is exited and the list emptied, queued states are dropped, and
    /// EnterState(null) exits the main state, so afterwards CurrentState is null but PreviousState
    /// still refers to the state just exited.
    /// </summary>
    public void ClearAllState()
    {
        for (int i = 0; i < globalStateList.Count; ++i)
        {
            IAITankState tmpState = globalStateList[i];
            tmpState.Exit();
        }
        globalStateList.Clear();

        ClearPendingState();
        EnterState(null);

        FireStateMachine.ClearAllState();
        TurretStateMachine.ClearAllState();
        SearchTargetStateMachine.ClearAllState();
    }

    private void InitGlobalState()
    {
        // Global states are entered here in list order and ticked in the same order by
        // ExcuteMachine.
        globalStateList.Add(AIEntity.InstanceState<AITankGlobalState_Sample>() as IAITankState);
        globalStateList.Add(AIEntity.InstanceState<AITankGlobalState_ObstacleDetector>() as IAITankState);

        for (int i=0; i<globalStateList.Count; ++i)
        {
            IAITankState tmpState = globalStateList[i];
            tmpState.Enter(AIEntity);
        }
    }

    /// <summary>
    /// The discard check reads previousState before it is overwritten, so a fresh machine skips it
    /// for two transitions: EnterState(A) and EnterState(B) both see previousState null, and only
    /// EnterState(C), with previousState A, asks the search machine to discard.
    /// DonotTryDiscardTargetNextStateChange suppresses one discard and is reset here.
    /// </summary>
    public void EnterState(IAITankState state)
    {
        if (previousState != null)
        {
            if (AIEntity.DonotTryDiscardTargetNextStateChange)
            {
                AIEntity.DonotTryDiscardTargetNextStateChange = false;
            }
            else if (SearchTargetStateMachine!= null)
            {
                SearchTargetStateMachine.TryDiscardTargetAfterStateChange();
            }
        }

        // The old state exits before the new one enters; passing the current state again runs Exit
        // then Enter on the same object, and passing null leaves no current state.
        previousState = currentState;
        if (previousState != null)
        {
            previousState.Exit();
        }

        currentState = state;
        if (currentState != null)
        {
            currentState.Enter(AIEntity);
        }
    }

    /// <summary>
    /// Swaps the two: with previous A and current B this enters A and leaves B as previous, so two
    /// calls in a row return to B.
    /// </summary>
    public void EnterPreviousState()
    {
        EnterState(previousState);
    }

    /// <summary>
    /// Returns false and changes nothing when the queue is empty; otherwise enters only the oldest
    /// queued state.
    /// </summary>
    public bool TryEnterPendingState()
    {
        if (pendingStateQueue.Count > 0)
        {
            EnterState(pendingStateQueue.Dequeue());
            return true;
        }
        return false;
    }

    public void ClearPendingState()
    {
        pendingStateQueue.Clear();
    }

    public void AppedPendingState(IAITankState state)
    {
        pendingStateQueue.Enqueue(state);
    }

    public bool HasPendingState
    {
        get { return (pendingStateQueue.Count > 0) ; }
    }

	/// <summary>
	/// One tick runs global states, then target search, then the main state, then fire, turret and
	/// barrel, so each later step acts after the earlier ones in the same tick.
	/// </summary>
	public void ExcuteMachine()
	{	
        for (int i = 0; i < globalStateList.Count; ++i)
        {
            IAITankState tmpState = globalStateList[i];
            if (tmpState != null)
            {
                tmpState.Excute();
            }
        }

        if (SearchTargetStateMachine != null)
        {
            SearchTargetStateMachine.ExcuteMachine();
        }

        if (currentState != null)
        {
			currentState.Excute();
		}

        if (FireStateMachine != null)
        {
            FireStateMachine.ExcuteMachine();
        }

        if (TurretStateMachine != null)
        {
            TurretStateMachine.ExcuteMachine();
        }

        if (BarrelStateMachine != null)
        {
            BarrelStateMachine.ExcuteMachine();
        }
    }

    public void ReselectState()
    {
        // Crowding wins over the picker and the throttle: AvoidCrowd is entered at once, updating
        // the timestamp but not the counter.
        if (AIEntity.InCrowd)
        {
            EnterState(AIEntity.InstanceState<AITankState_AvoidCrowd>());
            lastReselectStateTime = Time.time;
            return;
        }

        // The picker is asked even when the throttle below sends the tank to Idle, and its choice
        // is then discarded.
        AITankStateType aiType = aiStatePicker.PickAIStateType();
        // Throttle trace with the last reselection long past: calls at 1.00, 1.05, 1.09 and 1.12 s
        // give counts 0, 1, 2 and 3, so the fourth enters Idle; later calls under 0.1 s apart keep
        // choosing Idle until a gap of 0.1 s or more resets the count to 0.
        if ((Time.time - lastReselectStateTime) < 0.1f)
        {
            ++reselectStateTimesInShortPeriod;

            if (reselectStateTimesInShortPeriod > 2)
            {
                AITankState_Idle idleState = AIEntity.InstanceState<AITankState_Idle>();
                EnterState(idleState);
                lastReselectStateTime = Time.time;
                return;
            }
        }
        else
        {
            reselectStateTimesInShortPeriod = 0;
        }
        lastReselectStateTime = Time.time;

        IAITankState targetState = null;

        // Maps the picked type to its state instance; any type without a case here, such as Null,
        // falls to NoTargetMove.
        switch (aiType)
        {
            case AITankStateType.NoTargetMove:
                targetState = AIEntity.InstanceState<AITankState_NoTargetMove>();
                break;

            case AITankStateType.NoTargetStand:
                targetState = AIEntity.InstanceState<AITankState_NoTargetStand>();
                break;

            case AITankStateType.CloseToTarget:
                targetState = AIEntity.InstanceState<AITankState_CloseToTarget>();
                break;

            case AITankStateType.TraceTarget:
                targetState = AIEntity.InstanceState<AITankState_TraceTarget>();
                break;

            case AITankStateType.StandingStill:
                targetState = AIEntity.InstanceState<AITankState_StandingStill>();
                break;

            case AITankStateType.SlideLeft:
                targetState = AIEntity.InstanceState<AITankState_SlideLeft>();
                break;

            case AITankStateType.SlideRight:
                targetState = AIEntity.InstanceState<AITankState_SlideRight>();
                break;

            case AITankStateType.NearDisCloseTo:
                targetState = AIEntity.InstanceState<AITankState_NearDisCloseTo>();
                break;

            case AITankStateType.NearDisKeepAway:
                targetState = AIEntity.InstanceState<AITankState_NearDisKeepAway>();
                break;

            case AITankStateType.NearDisRandomForward:
                targetState = AIEntity.InstanceState<AITankState_NearDisRandomForward>();
                break;

            case AITankStateType.NearDisRandomBackward:
                targetState = AIEntity.InstanceState<AITankState_NearDisRandomBackward>();
                break;


            case AITankStateType.NearDisRandomBackward_Stiffly:
                targetState = AIEntity.InstanceState<AITankState_NearDisRandomBackward_Stiffly>();
                break;

            case AITankStateType.AvoidCrowd:
                targetState = AIEntity.InstanceState<AITankState_AvoidCrowd>();
                break;

            case AITankStateType.SupportTeammate_1:
                targetState = AIEntity.InstanceState<AITankState_SupportTeammate_1>();
                break;

            case AITankStateType.SupportTeammate_2:
                targetState = AIEntity.InstanceState<AITankState_SupportTeammate_2>();
                break;

            case AITankStateType.SupportTeammate_3:
                targetState = AIEntity.InstanceState<AITankState_SupportTeammate_3>();
                break;

            case AITankStateType.SituStand_1:
                targetState = AIEntity.InstanceState<AITankState_SituStand_1>();
                break;

            case AITankStateType.SituStand_2:
                targetState = AIEntity.InstanceState<AITankState_SituStand_2>();
                break;

            case AITankStateType.SlideShift:
                targetState = AIEntity.InstanceState<AITankState_SlideShift>();
                break;

            case AITankStateType.FastMoveToTarget:
                targetState = AIEntity.InstanceState<AITankState_FastMoveToTarget>();
                break;

            case AITankStateType.Tactic:
                targetState = AIEntity.InstanceState<AITankState_Tactic>();
                break;

            case AITankStateType.TraceFakeTarget:
                targetState = AIEntity.InstanceState<AITankState_TraceFakeTarget>();
                break;

            case AITankStateType.OverRangeTrace:
                targetState = AIEntity.InstanceState<AITankState_OverRangeTrace>();
                break;
            case AITankStateType.SeekShelter:
                targetState = AIEntity.InstanceState<AITankState_SeekShelter>();
                break;
            case AITankStateType.MovingAttak:
                targetState = AIEntity.InstanceState<AITankState_MovingAttak>();
                break;
            case AITankStateType.AroundTheBackAttack:
                targetState = AIEntity.InstanceState<AITankState_AroundTheBackAttack>();
                break;
            case AITankStateType.Ambush:
                targetState = AIEntity.InstanceState<AITankState_Ambush>();
                break;

            default:
                targetState = AIEntity.InstanceState<AITankState_NoTargetMove>();
                break;
        }

        // targetState stays null only if InstanceState returned null, and then the current state
        // keeps running.
        if (targetState != null)
        {
            EnterState(targetState);
        }
    }

}
