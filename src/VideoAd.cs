/// <summary>
/// Empty abstract Ad subclass; concrete subclasses still implement all three abstract Ad methods.
/// </summary>
public abstract class VideoAd : Ad
{

}
