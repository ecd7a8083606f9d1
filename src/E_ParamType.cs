/// <summary>
/// Keys of a fire event's hit content; the numbers are the ones the receivers read.
/// </summary>
public enum E_ParamType : byte
{
    TargetNumber = 4,
    FirePosition = 5,
    FireRotation = 6,
    EnemyMovingPosition = 7,
    EnemyMovingRotation = 8,
    ExecuteTime = 9,
    VerticalError = 10,
    CannonBallTimeToTarget = 11,
    FireDirection = 12,
    HitPoint = 13,
    p2posistion = 14,
    p2RelativePostion = 15,
    p2HitType = 17,
    HitSideAngle = 21,
    HitCenterDis = 22
}
