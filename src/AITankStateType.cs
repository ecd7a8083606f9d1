/// <summary>
/// AI坦克状态类型
/// </summary>
public enum AITankStateType
{
    /// <summary>
    /// Zero value, returned as StateType by the barrel aim and auto-fire states.
    /// </summary>
    Null = 0,

    // 主状态
    Init,
    Idle,
    Wander,
    MoveToPos,
    MouseCtl,
    NoTargetMove,
    NoTargetStand,
    CloseToTarget,
    TraceTarget,
    FastMoveToTarget,
    StandingStill,
    SlideLeft,
    SlideRight,
    SlideShift,
    SituStand_1,
    SituStand_2,
    NearDisCloseTo,
    NearDisKeepAway,
    NearDisRandomForward,
    NearDisRandomBackward,
    NearDisRandomBackward_Stiffly,
    SupportTeammate_1,
    SupportTeammate_2,
    SupportTeammate_3,
    Tactic,
    TraceFakeTarget,
    OverRangeTrace,
    SeekShelter,
    MovingAttak,
    AroundTheBackAttack,
    Ambush,
    AvoidCrowd,
    AvoidObstacle,
    AvoidObstaclePending,
    AvoidBuildingObstacle,
    StifflyByTankCollision,
    BreakAway,
    TutorialNpc1,
    TutorialNpc2,

    // 全局状态
    Sample,
    /// <summary>
    /// Each member after Null is one above the one before it, in declaration order. Inserting a
    /// member therefore shifts every later value, and anything that stores these as numbers must be
    /// kept in step.
    /// </summary>
    ObstacleDetector,

    // 索敌状态
    SearchTarget_Default,
    SearchTarget_Idle,
}
