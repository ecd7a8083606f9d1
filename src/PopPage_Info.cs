/*
 * Shows a simple message popup whose title, content and optional tip come from Param each time it
 * opens. If title or content is missing, the page hides itself at once. On dismiss it removes only
 * its own three keys, so other Param entries stay.
 */
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

public class PopPage_Info : AbstractPage
{
    private Property<string> _privateTitleProperty;
    private Property<string> _privateContentProperty;
    private Property<string> _privateTipProperty;

    public PopPage_Info()
    {
        _privateTitleProperty = new Property<string>();
        _privateContentProperty = new Property<string>();
        _privateTipProperty = new Property<string>();
    }

    public string Title { get { return _privateTitleProperty.GetValue(); } set { _privateTitleProperty.SetValue(value); } }

    public string Content { get { return _privateContentProperty.GetValue(); } set { _privateContentProperty.SetValue(value); } }

    public string Tip { get { return _privateTipProperty.GetValue(); } set { _privateTipProperty.SetValue(value); } }

    private void Refresh()
    {
        // Both "title" and "content" are required; without either the popup closes instead of
        // showing stale text.
        if (Param.Count <= 0 || !Param.ContainsKey("title") || !Param.ContainsKey("content"))
        {
            Hide();
            return;
        }
        Title = Param["title"].ToString();
        Content = Param["content"].ToString();
        if (Param.ContainsKey("tip"))
        {
            Tip = Param["tip"].ToString();
        }
        else
        {
            // The tip is reset when absent, so a tip from an earlier opening does not carry over.
            Tip = string.Empty;
        }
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

        // Other keys that share the Param dictionary are left untouched.
        if (Param.ContainsKey("title"))
        {
            Param.Remove("title");
        }
        if (Param.ContainsKey("content"))
        {
            Param.Remove("content");
        }
        if (Param.ContainsKey("tip"))
        {
            Param.Remove("tip");
        }
    }

    public void OnTapClose()
    {
        Hide();
    }
}
