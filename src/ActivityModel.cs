/*
 * Bindable tab item for one activity. Title, Theme, Selected and ActiveNum each keep their value
 * in a UIBinding property and are read or written only through its GetValue and SetValue.
 */
using UIBinding;

/// <summary>
/// Tab entry for one event; type is a plain field and not bound, unlike title, theme, selection and
/// ActiveNum.
/// </summary>
public class ActivityModel : ItemContext
{
    /// <summary>
    /// Plain field read and written directly, outside the binding properties.
    /// </summary>
    public ActivityType type;

    #region Title

    private readonly Property<string> _privateTitleProperty = new Property<string>();

    public string Title
    {
        get { return _privateTitleProperty.GetValue(); }
        set { _privateTitleProperty.SetValue(value); }
    }

    #endregion

    #region Theme

    private readonly Property<string> _privateThemeProperty = new Property<string>();

    public string Theme
    {
        get { return _privateThemeProperty.GetValue(); }
        set { _privateThemeProperty.SetValue(value); }
    }

    #endregion

    #region Selected

    private readonly BoolProperty _privateSelectedProperty = new BoolProperty();

    /// <summary>
    /// Selected and ActiveNum use the typed BoolProperty and IntProperty in place of the generic
    /// Property.
    /// </summary>
    public bool Selected
    {
        get { return _privateSelectedProperty.GetValue(); }
        set { _privateSelectedProperty.SetValue(value); }
    }

    #endregion
    #region ActiveNum

    private readonly IntProperty _privateActiveNumProperty = new IntProperty();

    public int ActiveNum
    {
        get { return _privateActiveNumProperty.GetValue(); }
        set { _privateActiveNumProperty.SetValue(value); }
    }

    #endregion
}
