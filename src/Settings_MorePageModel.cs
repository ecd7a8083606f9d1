/// <summary>
/// Model for the settings "more" page; it adds nothing to its base.
/// </summary>
public class Settings_MorePageModel : AbstractMode
{
    public Settings_MorePageModel(AbstractPage page) : base(page)
    {
    }
}
