/*
 * Loading page model built on AbstractMode for one page. Each public property forwards its get and
 * set to its own private UIBinding property object, and those four objects are readonly, created
 * with the model and never replaced.
 */
using UIBinding;

/// <summary>
/// Model of the loading page: logo, progress, progress text and a tip.
/// </summary>
public class LoadingModel : AbstractMode
{
    private readonly Property<string> _privateLogoProperty = new Property<string>();
    /// <summary>
    /// Progress uses FloatProperty; the other three use Property&lt;string&gt;.
    /// </summary>
    private readonly FloatProperty _privateLoadingProgressProperty = new FloatProperty();
    private readonly Property<string> _privateLoadingTextProperty = new Property<string>();
    private readonly Property<string> _privateLoadingTipProperty = new Property<string>();

    /// <summary>
    /// Only hands the page to the base; the property objects already exist from their field
    /// initializers.
    /// </summary>
    public LoadingModel(AbstractPage page)
        : base(page)
    {
    }

    public string Logo
    {
        get
        {
            return _privateLogoProperty.GetValue();
        }
        set
        {
            _privateLogoProperty.SetValue(value);
        }
    }

    public float LoadingProgress
    {
        get
        {
            return _privateLoadingProgressProperty.GetValue();
        }
        set
        {
            // No clamping here: any float passed is stored as given.
            _privateLoadingProgressProperty.SetValue(value);
        }
    }

    public string LoadingText
    {
        get
        {
            return _privateLoadingTextProperty.GetValue();
        }
        set
        {
            _privateLoadingTextProperty.SetValue(value);
        }
    }

    public string LoadingTip
    {
        get
        {
            return _privateLoadingTipProperty.GetValue();
        }
        set
        {
            _privateLoadingTipProperty.SetValue(value);
        }
    }
}
