/// <summary>
/// Base of config rows identified by an id.
/// </summary>
public class BaseData
{
    public int ID;
}
