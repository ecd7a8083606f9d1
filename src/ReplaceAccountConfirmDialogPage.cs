/// <summary>
/// Confirmation dialog that goes ahead only when the text the user typed matches a required phrase.
/// Show fills a PageParam, creating one when null, with title, message, tip, confirm text, the
/// center-button handler and a button count of 1. It opens the page as a pop page named
/// "ReplaceAccountConfirmPage" unless the param gives a "pageName". OnBringIn stores the expected
/// text, binds Tip and, if a "Level" entry exists, builds LevelStr from the localized label, the
/// language space and the value. OnTapCenterBtn does nothing until Input equals that text exactly
/// (ordinal, case-sensitive), then defers to the base dialog.
/// </summary>
public class ReplaceAccountConfirmDialogPage : DialogPage
{
    public string Tip
    {
        get { return _privateTipProperty.GetValue(); }
        set { _privateTipProperty.SetValue(value); }
    }

    public string Input
    {
        get { return _privateInputProperty.GetValue(); }
        set { _privateInputProperty.SetValue(value); }
    }

    public string LevelStr
    {
        get { return _privateLevelStrProperty.GetValue(); }
        set { _privateLevelStrProperty.SetValue(value); }
    }

    private readonly UIBinding.Property<string> _privateTipProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateInputProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateLevelStrProperty = new UIBinding.Property<string>();

    public static void Show(string title, string message, string tip, string confirmText, System.Action btnEvtHandle, PageParam pageData = null)
    {
        string pageName = "ReplaceAccountConfirmPage";

        if (pageData == null)
        {
            pageData = new PageParam();
        }

        if (pageData.ContainsKey("pageName"))
        {
            pageName = (string)pageData["pageName"];
        }

        pageData["title"] = title;
        pageData["message"] = message;
        pageData["tip"] = tip;
        pageData["confirmText"] = confirmText;
        pageData["centerbtnEvtHandle"] = btnEvtHandle;
        pageData["btnNum"] = 1;

        PageMgr.ShowPopPage(pageName, pageData);
    }

    private string _confirmText;

    public override void OnBringIn()
    {
        base.OnBringIn();

        _confirmText = (string)Param["confirmText"];

        Tip = (string)Param["tip"];

        if (Param.ContainsKey("Level"))
        {
            LevelStr = LanguageManager.GetValue("Level") + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + Param["Level"].ToString();
        }
    }

    public override void OnTapCenterBtn()
    {
        if (Input != _confirmText)
        {
            return;
        }

        base.OnTapCenterBtn();
    }
}
