/*
 * Shows a text popup whose title, content and optional tip come from page parameters; each
 * bring-in re-reads them, and dismissing deletes those keys so the next showing needs fresh ones.
 */
using UIBinding;

public class PopPage_LegendInfo : AbstractPage
{
    public string Title { get { return _privateTitleProperty.GetValue(); } set { _privateTitleProperty.SetValue(value); } } readonly Property<string> _privateTitleProperty = new Property<string>();
    public string Content { get { return _privateContentProperty.GetValue(); } set { _privateContentProperty.SetValue(value); } } readonly Property<string> _privateContentProperty = new Property<string>();
    public string Tip { get { return _privateTipProperty.GetValue(); } set { _privateTipProperty.SetValue(value); } } readonly Property<string> _privateTipProperty = new Property<string>();


    private void Refresh()
    {
        // Without both title and content the page hides itself and leaves the bound values
        // unchanged.
        if (Param.Count <= 0 || !Param.ContainsKey("title") || !Param.ContainsKey("content"))
        {
            Hide();
            return;
        }
        Title = Param["title"].ToString();
        Content = Param["content"].ToString();
        // Tip is reset to empty when absent, so a tip from an earlier showing is not kept.
        if (Param.ContainsKey("tip"))
            Tip = Param["tip"].ToString();
        else Tip = string.Empty;
    }

    public override void OnBringIn()
    {
        Refresh();
    }

    public override void OnCreate()
    {

    }

    public override void OnDismiss()
    {
        base.OnDismiss();
        if (Param.ContainsKey("title"))
            Param.Remove("title");
        if (Param.ContainsKey("content"))
            Param.Remove("content");
        if (Param.ContainsKey("tip"))
            Param.Remove("tip");
    }

    public void OnTapClose()
    {
        Hide();
    }
}
