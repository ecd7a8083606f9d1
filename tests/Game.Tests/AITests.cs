/*
 * Tests the AI tanks' state machine on a booted engine. The field initializer starts the engine,
 * and the constructor then copies the shipped Android data, loads the bundles and adds a disabled
 * console. Each test spawns tanks through AddAITank, then either drives their MajorStateMachine
 * directly or steps time and reads where it ended up. The Engine collection keeps these tests from
 * running in parallel with the other classes that start the same engine, and Dispose stops that
 * engine with the root StartEngine returned.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class AITests : IDisposable
{
    /// <summary>
    /// Field initializers run before the constructor body, so the engine is already up when the
    /// constructor copies data and loads bundles; the returned root is kept only to hand back to
    /// StopEngine.
    /// </summary>
    private readonly string _root = TestHost.StartEngine(Path.Combine(TestHost.RepoRoot(), "Assets"));

    public AITests()
    {
        // The shipped data is copied first so it is in place under persistentDataPath when
        // LoadBundles runs.
        TestHost.CopyShipped("Android", Application.persistentDataPath);
        TestHost.LoadBundles();
        // The AI's mover reads the gas curve of the player's control system; the console itself
        // stays off, as no player tank is booted.
        new GameObject("TankConsole", typeof(TankControlSystem), typeof(TankConsole)).GetComponent<TankConsole>().enabled = false;
    }

    public void Dispose()
    {
        TestHost.StopEngine(_root);
    }

    [Fact]
    public void AnAITankStartsInInitAndThenEntersThePickedState()
    {
        // Actor 1001 in camp 1 at the origin; with no other tank spawned, it has no enemy to
        // target.
        AITankEntity ai = AddAITank(1001, 1, new Vector3(0, 0, 0));
        Assert.Equal(AITankStateType.Init, ai.MajorStateMachine.CurrentStateType);

        // Init waits 3 to 5 seconds; with no enemy the picker has only the target-less states,
        // and NoTargetStand weighs nothing.
        TestHost.StepSeconds(5.5f);

        Assert.Equal(AITankStateType.NoTargetMove, ai.MajorStateMachine.CurrentStateType);
        Assert.Equal(AITankStateType.Init, ai.MajorStateMachine.PreviousStateType);
    }

    [Fact]
    public void IgnoredStatesAreNeverPickedAndAZeroWeightOneIsTheLastResort()
    {
        AITankEntity ai = AddAITank(1001, 1, Vector3.zero);

        // With NoTargetMove ignored, the zero-weight NoTargetStand is the only candidate left and
        // is still returned; once both are ignored, the picker has nothing and gives Null.
        ai.IgnoreStateList.Add(AITankStateType.NoTargetMove);
        Assert.Equal(AITankStateType.NoTargetStand, ai.MajorStateMachine.StatePicker.PickAIStateType());

        ai.IgnoreStateList.Add(AITankStateType.NoTargetStand);
        Assert.Equal(AITankStateType.Null, ai.MajorStateMachine.StatePicker.PickAIStateType());
    }

    [Fact]
    public void ReselectingTooOftenIdlesAndACrowdIsAvoidedFirst()
    {
        AITankEntity ai = AddAITank(1001, 1, Vector3.zero);
        AITankStateMachine machine = ai.MajorStateMachine;

        // Two reselections in a row still land on NoTargetMove, but the third, in the same
        // instant, is expected to fall back to Idle.
        machine.ReselectState();
        machine.ReselectState();
        Assert.Equal(AITankStateType.NoTargetMove, machine.CurrentStateType);
        machine.ReselectState();
        Assert.Equal(AITankStateType.Idle, machine.CurrentStateType);

        // The crowd flag outranks the idling rule: even right after the burst above, the next
        // reselection is expected to go to AvoidCrowd.
        ai.InCrowd = true;
        machine.ReselectState();
        Assert.Equal(AITankStateType.AvoidCrowd, machine.CurrentStateType);
    }

    [Fact]
    public void ATankSupportingATeammateAimsAtTheEnemyNearIt()
    {
        AITankEntity ai = AddAITank(1001, 1, Vector3.zero);
        // The teammate stands 20 units to the right and the enemy 20 units beyond it, in camp 2,
        // so the enemy is the one near the teammate.
        AddAITank(1002, 1, new Vector3(20, 0, 0));
        AITankEntity enemy = AddAITank(1003, 2, new Vector3(40, 0, 0));

        ai.MajorStateMachine.EnterState(ai.InstanceState<AITankState_SupportTeammate_1>());

        Assert.Same(enemy.TankEntity, ai.AttackTargetEntity);
    }

    [Fact]
    public void ATankWithAClearWayAheadDrivesOnTowardItsTarget()
    {
        AITankEntity ai = AddAITank(1001, 1, Vector3.zero);
        AITankEntity enemy = AddAITank(1002, 2, new Vector3(0, 0, 60));
        // The target is set before the state is entered, so the state sees a target 60 units
        // straight ahead on z with nothing in between.
        ai.SetAttackTarget(enemy.TankEntity);

        ai.MajorStateMachine.EnterState(ai.InstanceState<AITankState_NearDisRandomForward>());
        EngineHost.Step();

        Assert.Equal(AITankStateType.NearDisRandomForward, ai.MajorStateMachine.CurrentStateType);
        Assert.True(ai.MoveControl.IsMoving);
    }

    [Fact]
    public void TwoIdleTanksThatTouchStayWhereTheyAre()
    {
        AITankEntity a = AddAITank(1001, 1, Vector3.zero);
        // Same camp and 4 units apart, close enough to count as touching for the collision
        // post-processing called below.
        AITankEntity b = AddAITank(1002, 1, new Vector3(4, 0, 0));
        a.MajorStateMachine.EnterState(a.InstanceState<AITankState_Idle>());
        b.MajorStateMachine.EnterState(b.InstanceState<AITankState_Idle>());

        // b is passed first and a second; a second of stepping then gives either tank time to
        // leave Idle if the collision had made it.
        MonoSingleton<AIMgr>.Inst.PostProcessingAICollisionAI(b, a);
        TestHost.StepSeconds(1f);

        Assert.Equal(AITankStateType.Idle, a.MajorStateMachine.CurrentStateType);
        Assert.Equal(AITankStateType.Idle, b.MajorStateMachine.CurrentStateType);
    }

    /// <summary>
    /// Spawns one AI tank the way the battlefield does: the game data goes to GameRoomMgr before
    /// the tank joins, and one frame is stepped so the entity exists before it is looked up by
    /// actor number. If the spawn fails, GetAliveEntity's result is dereferenced here and the test
    /// fails at this line.
    /// </summary>
    private static AITankEntity AddAITank(int actorNr, byte camp, Vector3 position)
    {
        var gameData = new TankGameData();
        gameData.IsAI = 1;
        gameData.Camp = camp;
        gameData.AiID = 90301;
        gameData.ActorNr = actorNr;
        gameData.TankId = 1;
        gameData.Level = 1;
        var coreData = new TankCoreData();
        coreData.ActorNr = actorNr;
        // The chained assignment gives HP and TotalHP the same 300, so the tank starts at full
        // health.
        coreData.TotalHP = coreData.HP = 300;
        coreData.MaxSpeed = 8;
        coreData.ReloadInterval = 5;
        var born = new BirthPoint();
        born.position = position;

        MonoSingleton<GameRoomMgr>.Inst.UpdateGameState(gameData);
        MonoSingleton<BattlefieldMgr>.Inst.OnJoinedBattlefield(coreData, born);
        EngineHost.Step();

        ObjectEntity entity = MonoSingleton<BattlefieldUnitsMgr>.Inst.GetAliveEntity(actorNr);
        return entity.Boot.GetComponent<AITankControl>().AiEntity;
    }
}
