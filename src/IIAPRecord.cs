/// <summary>
/// Purchase record: first-purchase and any-purchase flags, and counts per data type and index.
/// </summary>
public interface IIAPRecord
{
    void LoadProfile(string txt);

    bool IsFirst { get; }

    bool HasIAPPurchase { get; }

    int GetTimes(DataType dataType, int index);
}
