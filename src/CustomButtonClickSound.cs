/// <summary>
/// The sound a CustomButton plays when clicked.
/// </summary>
public enum CustomButtonClickSound
{
    None,
    VersusBtn
}
