/// <summary>
/// Plain data pairing a page name with a parent id.
/// </summary>
public class ScenePage
{
    public int ParentId;
    public string PageName;
}
