/// <summary>
/// Named resource amounts and whether an ActivityRes is covered.
/// </summary>
public interface IMiscResProfile
{
    void LoadProfile(string content);

    int GetResAmount(string resName);

    bool IsResEnough(ActivityRes res);
}
