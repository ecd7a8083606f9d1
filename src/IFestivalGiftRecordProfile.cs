/// <summary>
/// Loaded from text, then read as one bool per integer index.
/// </summary>
public interface IFestivalGiftRecordProfile
{
    void LoadProfile(string conte);

    bool this[int index] { get; }
}
