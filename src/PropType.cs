/// <summary>
/// Prop categories where TankProp is 1 and MemberProp follows at 2; zero is not a member.
/// </summary>
public enum PropType
{
    TankProp=1,

    MemberProp,
}
