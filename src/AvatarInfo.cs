using System;

/// <summary>
/// One avatar: its price, whether it needs VIP, and for a timed avatar the Unix seconds it is
/// offered between.
/// </summary>
[Serializable]
public class AvatarInfo
{
    public string id;

    public AvatarType type;

    public Cost price;

    public bool requireVip;

    public bool timed;

    public long startAt;

    public long endAt;

    public override string ToString()
    {
        return string.Format("[AvatarInfo: id={0}, type={1}, price={2}, requireVip={3}, timed={4}, startAt={5}, endAt={6}]", id, type, price, requireVip, timed, startAt, endAt);
    }
}
