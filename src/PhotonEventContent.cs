/// <summary>
/// Keys of a fire event's content: the shot itself under 0..3, then the hit, under the same
/// numbers as <see cref="E_ParamType"/>, since the server reads player and AI hits alike.
/// </summary>
public enum PhotonEventContent : byte
{
    ActorNr = 0,
    FirePos = 1,
    FireRot = 2,
    FireForce = 3,
    TargetNo = 4,
    AttackerPos = 5,
    AttackerRot = 6,
    TargetPos = 7,
    TargetRot = 8,
    DelayTimeStamp = 9,
    TimeDelta = 10,
    FlyTime = 11,
    TargetSide = 15,
    Crit = 17,
    IncidentAngle = 21,
    TargetDis = 22
}
