/*
 * Asks the player to confirm joining an activity mode given as "actMode" in Param. Refresh loads
 * the mode's name, description and join price from localisation and the mode profile. OnTapJoin
 * joins the mode, records the cost in analytics and closes. If "actMode" is absent on opening, the
 * previous mode and display stay as they were.
 */
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

public class PopPage_JoinAct : AbstractPage
{
    private readonly Property<string> _privateTitleProperty;
    private readonly Property<string> _privateMessageProperty;
    private Property<string> _privateCostIconProperty;
    private IntProperty _privateCostValueProperty;
    private BoolProperty _privateIsFreeProperty;

    /// <summary>
    /// Set in OnBringIn and used by both Refresh and OnTapJoin.
    /// </summary>
    private ActMode actMode;

    /// <summary>
    /// Cached by Refresh so OnTapJoin can report the same cost to analytics.
    /// </summary>
    private Cost price;

    public PopPage_JoinAct()
    {
        _privateTitleProperty = new Property<string>();
        _privateMessageProperty = new Property<string>();
        _privateCostIconProperty = new Property<string>();
        _privateCostValueProperty = new IntProperty();
        _privateIsFreeProperty = new BoolProperty();
    }

    public string Title { get { return _privateTitleProperty.GetValue(); } set { _privateTitleProperty.SetValue(value); } }

    public string Message { get { return _privateMessageProperty.GetValue(); } set { _privateMessageProperty.SetValue(value); } }

    public string CostIcon { get { return _privateCostIconProperty.GetValue(); } set { _privateCostIconProperty.SetValue(value); } }

    public int CostValue { get { return _privateCostValueProperty.GetValue(); } set { _privateCostValueProperty.SetValue(value); } }

    public bool IsFree { get { return _privateIsFreeProperty.GetValue(); } set { _privateIsFreeProperty.SetValue(value); } }

    private void Refresh()
    {
        Title = LocalizeUtils.GetActName(actMode);
        // The description key is the enum name plus "_Des".
        Message = LanguageManager.GetValue(actMode.ToString() + "_Des");
        var record = ProfileMgr.ActModeProfile.GetActModeRecord(actMode);
        price = record.GetJoinPrice();
        CostIcon = UIDataUtils.GetCurrencySprite(price.CostType);
        CostValue = price.Value;
    }

    public override void OnBringIn()
    {
        if (Param.ContainsKey("actMode"))
        {
            // The unbox cast needs an ActMode value stored under this key.
            actMode = (ActMode) Param["actMode"];
            Refresh();
        }
    }

    public override void OnCreate()
    { 
        
    }

    public override void OnDismiss()
    {
        base.OnDismiss();
        if (Param.ContainsKey("actMode"))
            Param.Remove("actMode");
    }

    public void OnTapJoin()
    {
        // Joining runs before the analytics call and Hide, using the price from the last Refresh.
        ProfileMgr.ActModeProfile.JoinActMode(actMode);
        GameAnalysis.Consume(string.Empty, GameAnalysis.ConsumeType.加入活动模式,price);
        Hide();
    }

    public void OnTapClose()
    {
        Hide();
    }
}
