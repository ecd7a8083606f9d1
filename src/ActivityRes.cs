/// <summary>
/// An amount of one activity resource, written "id:amount" in the configs.
/// </summary>
public class ActivityRes
{
    public string ID;

    public int Amount;

    public override string ToString()
    {
        return string.Format("[ActivityRes: ID={0}, Amount={1}]", ID, Amount);
    }
}
