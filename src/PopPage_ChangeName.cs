/*
 * Runs the player-naming dialog in one of two modes, chosen in OnBringIn from the TTR_Rename flag.
 * In guided mode (the flag is not set) the player names themselves for free: the close button is
 * hidden, OnTapClose does nothing, and the confirm button sprite follows the input filter. In paid
 * mode the dialog shows the current alias and works out a cost and whether the change is free. A
 * valid name there is passed on to PopPage_ConfirmAlias. ProcessNameInput runs on every edit and
 * records in _nameContainFilterWord whether the filter found a blocked word. OnTapUseNewName reads
 * that flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UIBinding;

public class PopPage_ChangeName : AbstractPage
{
    // 原名字显示
    private readonly Property<string> _privateUserAliasProperty = new Property<string>();
    public string UserAlias { get { return _privateUserAliasProperty.GetValue(); } set { _privateUserAliasProperty.SetValue(value); } }

    // 确认名字标题
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    public string Title { get { return _privateTitleProperty.GetValue(); } set { _privateTitleProperty.SetValue(value); } }

    // 是否重新取名
    private readonly BoolProperty _privateIsFirstProperty = new BoolProperty();
    public bool IsFirst { get { return _privateIsFirstProperty.GetValue(); } set { _privateIsFirstProperty.SetValue(value); } }

    // 取名提示
    private readonly Property<string> _privateInputNameTipProperty = new Property<string>();
    public string InputNameTip { get { return _privateInputNameTipProperty.GetValue(); } set { _privateInputNameTipProperty.SetValue(value); } }

    // 金额是否足够
    private readonly BoolProperty _privateMoneyEnoughProperty = new BoolProperty();
    private static string GrayBtn = "H_BTN_Gray";
    private static string GreenBtn = "H_BTN_Green";
    public bool MoneyEnough { get { return _privateMoneyEnoughProperty.GetValue(); } set { _privateMoneyEnoughProperty.SetValue(value); } }

    // 引导改名
    private readonly BoolProperty _privateGuideRenameProperty = new BoolProperty();
    public bool GuideRename { get { return _privateGuideRenameProperty.GetValue(); } set { _privateGuideRenameProperty.SetValue(value); } }

    private readonly Property<string> _privateBtnSpriteProperty = new Property<string>();
    public string BtnSprite { get { return _privateBtnSpriteProperty.GetValue(); } set { _privateBtnSpriteProperty.SetValue(value); } }

    private Cost cost;

    public InputField NameInputField;

    private bool _nameContainFilterWord = false;

    public override void OnCreate()
    {
        NameInputField.onValueChanged.AddListener(ProcessNameInput);
        // The same MaxAliasLength is passed to InputFilter.Filter in ProcessNameInput, so the
        // field limit and the filter limit always agree.
        NameInputField.characterLimit = CfgDataCollection.GetMiscCfgData(true).MaxAliasLength;
    }

    public override void OnBringIn()
    {
        // Guided mode is the case where TTR_Rename is false.
        GuideRename = !ProfileMgr.BattleRecordProfile.TTR_Rename;
        // The cost is rebuilt from config on every opening. In guided mode it is only used when
        // MoneyEnough is false, which guided mode never sets.
        cost = new Cost { CostType = CostType.ZS, Value = CfgDataCollection.GetMiscCfgData(true).RenameCost };
        if (GuideRename)
        {
            Title = LanguageManager.GetValue("InputNameTitle");
            UserAlias = string.Empty;
            IsFirst = true;
            MoneyEnough = true;
            InputNameTip = LanguageManager.GetValue("ChangeNameTips_T");
            // The button starts gray because the alias starts empty. ProcessNameInput turns it
            // green once a non-empty, unflagged name is typed.
            BtnSprite = GrayBtn;
        }
        else
        {
            Title = LanguageManager.GetValue("ChangeName");
            UserAlias = UserProfile.Inst.UserAlias;
            IsFirst = Singleton<UserAliasRecordMgr>.Inst.CanUserAliasChange;
            // For example, with a RenameCost of 100 and a change that is not free, the tip is
            // ChangeNameTips_2 formatted with 100.
            InputNameTip = IsFirst ? LanguageManager.GetValue("ChangeNameTips_1") : LanguageManager.GetValue("ChangeNameTips_2", cost.Value);
            // A free change counts as affordable, so the wallet is checked only when IsFirst is
            // false.
            MoneyEnough = IsFirst || ProfileMgr.PlayerWallet.IsMoneyEnough(cost);
            BtnSprite = GreenBtn;
        }      

        var btnClose = transform.Find("PopWindow_B/Button_Close");
        if (btnClose != null)
        {
            // The close button is shown only in paid mode. If the path is not found, the step is
            // skipped.
            btnClose.gameObject.SetActive(!GuideRename);
        }
    }

    public void OnTapUseNewName()
    {
        // The checks run in a fixed order: funds, then an empty name, then a flagged word, then an
        // unchanged name. Only the first failure is reported.
        if (!MoneyEnough)
        {
            PageHepler.WarnLackRes(cost.CostType, string.Empty, OnTapClose);
            return;
        }
        if (string.IsNullOrEmpty(UserAlias))
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("NameIsNull"), Color.red);
            return;
        }
        if (_nameContainFilterWord)
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("SensitiveWordsWarning"), Color.red);
            return;
        }
        // This applies only to paid mode, because guided mode starts from an empty alias.
        if (!GuideRename && UserAlias == UserProfile.Inst.UserAlias)
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("NameNotChanged"), Color.red);
            return;
        }

        if (GuideRename)
        {
            // Guided mode sends the ChangeAlias request directly, with no confirm page and no
            // cost.
            MonoSingleton<Server>.Inst.HandRequest("ChangeAlias", new object[1] { UserAlias });
            Hide();
        }
        else if (MoneyEnough)
        {
            Hide();
            // The confirm page receives the new alias and whether the change is free.
            PageMgr.ShowPopPage("PopPage_ConfirmAlias", PageParam.Hash("newAlias", UserAlias, "isFirst", IsFirst));
        }
        else
        {
            PageHepler.WarnLackRes(cost.CostType, string.Empty, OnTapClose);
        }
    }

    public void OnTapClose()
    {
        // In guided mode this ignores the tap, including when PageHepler.WarnLackRes calls it
        // back.
        if (!GuideRename)
            Hide();
    }

    private void ProcessNameInput(string text)
    {
        //去除输入名称中的空格和换行符
        text = InputFilter.RemoveNewline(text);
        // The out flag is written on every edit and is read later by OnTapUseNewName.
        var resultStr = InputFilter.Filter(text, out _nameContainFilterWord, CfgDataCollection.GetMiscCfgData(true).MaxAliasLength);
        if (GuideRename)
        {
            // The sprite is updated only in guided mode. Paid mode keeps the green button set in
            // OnBringIn.
            if (string.IsNullOrEmpty(resultStr) || _nameContainFilterWord)
            {
                BtnSprite = GrayBtn;
            }
            else
            {
                BtnSprite = GreenBtn;
            }
        }
    }
}
