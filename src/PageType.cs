/// <summary>
/// Implicit values 0 to 5 in order; reordering changes the number each name carries.
/// </summary>
public enum PageType
{
    BasePage,
    PopPage,
    TabPage,
    MaskPage,
    BlockPage,
    CommonPage,
}
