/// <summary>
/// Empty abstract Ad subclass; its subclasses must implement PlayAd, IsAdAvailable and RequestAd.
/// </summary>
public abstract class PointWallAd : Ad
{

}
