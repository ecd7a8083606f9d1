/*
 * Tells the player a currency is short and offers a route to the store. OnBringIn reads the
 * currency type, an optional origin page name and an optional callback from Param, then picks the
 * icon and texts. Gold (JB) gets gold art and text, and every other type gets the diamond
 * versions. The action button hides the origin page, opens the matching store tab, runs the
 * callback and closes. Nothing is updated if "resType" is missing.
 */
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

public class PopPage_LackRes : AbstractPage
{
    private Property<string> _privateTitleProperty;
    private Property<string> _privateContentProperty;
    private Property<string> _privateResIconProperty;

    /// <summary>
    /// Set on each opening that supplies "resType".
    /// </summary>
    private CostType resType;
    /// <summary>
    /// Only overwritten when "fromPage" is supplied, and OnDismiss does not reset it, so a name
    /// from an earlier opening can remain.
    /// </summary>
    private string fromPageName;
    /// <summary>
    /// Optional callback run after the store is opened; it is cleared on dismiss.
    /// </summary>
    private System.Action action;

    public PopPage_LackRes()
    {
        _privateTitleProperty = new Property<string>();
        _privateContentProperty = new Property<string>();
        _privateResIconProperty = new Property<string>();
    }

    public string Title { get { return _privateTitleProperty.GetValue(); } set { _privateTitleProperty.SetValue(value); } }

    public string Content { get { return _privateContentProperty.GetValue(); } set { _privateContentProperty.SetValue(value); } }

    public string ResIcon { get { return _privateResIconProperty.GetValue(); } set { _privateResIconProperty.SetValue(value); } }

    /// <summary>
    /// The switch follows the same JB-versus-default split as GetTitle and GetContent.
    /// </summary>
    private string GetIcon()
    {
        switch (resType)
        {
            case CostType.JB:
                return "IAP_Gold_1";
            default:
                return "IAP_1";
        }
    }

    private string GetTitle()
    {
        switch (resType)
        {
            case CostType.JB:
                return LanguageManager.GetValue("NotEnoughGold");
            default:
                return LanguageManager.GetValue("NotEnoughDiamond");
        }
    }

    private string GetContent()
    {
        switch (resType)
        {
            case CostType.JB:
                return LanguageManager.GetValue("MoreGold");
            default:
                return LanguageManager.GetValue("MoreDiamond");
        }
    }

    public override void OnCreate()
    {
        
    }

    public override void OnBringIn()
    {
        if (Param.ContainsKey("resType"))
        {
            resType = (CostType) Param["resType"];
            if (Param.ContainsKey("fromPage"))
            {
                fromPageName = Param["fromPage"].ToString();
            }

            if (Param.ContainsKey("Action"))
            {
                // The value must be a System.Action, or the cast throws.
                action = (System.Action) Param["Action"];
            }
            ResIcon = GetIcon();
            Title = GetTitle();
            Content = GetContent();
        }
    }

    public override void OnDismiss()
    {
        base.OnDismiss();
        if (Param.ContainsKey("resType"))
        {
            Param.Remove("resType");
        }
        if (Param.ContainsKey("fromPage"))
        {
            Param.Remove("fromPage");
        }
        if (Param.ContainsKey("Action"))
        {
            Param.Remove("Action");
        }
        // Dropping the reference stops a later opening without "Action" from running an old
        // callback.
        action = null;
    }

    public void OnTapBtn()
    {
        // The origin page is looked up by name and hidden only if it is found, so the store is not
        // opened on top of it.
        if (!string.IsNullOrEmpty(fromPageName))
        {
            var temp = PageMgr.GetPage(fromPageName, null, false);
            if (temp != null)
            {
                temp.Hide();
            }
        }
        
        // Unlike the icon and texts, only JB and ZS open a store; any other type skips this step.
        switch (resType)
        {
            case CostType.JB:
                PageHepler.ToStore(PageHepler.StoreType.Gold);
                break;
            case CostType.ZS:
                PageHepler.ToStore(PageHepler.StoreType.Diamond);
                break;
        }
        // The callback runs after the store call and before this popup hides.
        if (action != null)
        {
            action();
        }
        Hide();
    }

    public void OnTapClose()
    {
        Hide();
    }     
}
