/// <summary>
/// Blueprint slider state, used as the id that picks the slider's fill and handle art.
/// </summary>
public enum TankBpSliderRes
{
    NeedIcon = 0,
    CanUpgradeIcon = 1,
    FullIcon = 2
}
