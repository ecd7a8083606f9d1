/*
 * A UI list item context for one reward shown on the daily activity page. Each public property is
 * backed by a readonly binding property object and reads or writes only through its GetValue and
 * SetValue. A click passes the selected object and the item's reward string to the page's bubble
 * handler.
 */
using UIBinding;
using UnityEngine;
using UnityEngine.EventSystems;


public class ActivityRewardModel : UIBinding.ItemContext
{
    /// <summary>
    /// The binding objects are created once per item and never replaced. Only their values change.
    /// </summary>
    readonly Property<string> _privateIconProperty = new Property<string>();

    public string Icon
    {
        get { return _privateIconProperty.GetValue(); }
        set { _privateIconProperty.SetValue(value); }
    }

    readonly Property<string> _privateAmountProperty = new Property<string>();
    public string Amount
    {
        get { return _privateAmountProperty.GetValue(); }
        set { _privateAmountProperty.SetValue(value); }
    }

    readonly BoolProperty _privateHasBottomProperty = new BoolProperty();
    public bool HasBottom
    {
        get { return _privateHasBottomProperty.GetValue(); }
        set { _privateHasBottomProperty.SetValue(value); }
    }

    readonly Property<string> _privateBottomIconProperty = new Property<string>();
    public string BottomIcon
    {
        get { return _privateBottomIconProperty.GetValue(); }
        set { _privateBottomIconProperty.SetValue(value); }
    }

    readonly Vector3Property _privateIconScaleProperty = new Vector3Property();
    public Vector3 IconScale
    {
        get { return _privateIconScaleProperty.GetValue(); }
        set { _privateIconScaleProperty.SetValue(value); }
    }

    readonly Vector3Property _privateBottomSizeProperty = new Vector3Property();
    public Vector3 BottomSize
    {
        get { return _privateBottomSizeProperty.GetValue(); }
        set { _privateBottomSizeProperty.SetValue(value); }
    }

    readonly ColorProperty _privateBottomColorProperty = new ColorProperty();
    public Color BottomColor
    {
        get { return _privateBottomColorProperty.GetValue(); }
        set { _privateBottomColorProperty.SetValue(value); }
    }

    readonly Vector3Property _privateIconEulerProperty = new Vector3Property();
    public Vector3 IconEuler
    {
        get { return _privateIconEulerProperty.GetValue(); }
        set { _privateIconEulerProperty.SetValue(value); }
    }

    readonly Vector3Property _privateRewardPosProperty = new Vector3Property();
    public Vector3 RewardPos
    {
        get { return _privateRewardPosProperty.GetValue(); }
        set { _privateRewardPosProperty.SetValue(value); }
    }

    /// <summary>
    /// A plain field, not a binding property. It is passed to the page on click and is not shown in
    /// the view.
    /// </summary>
    public string reward;

    public override void Click()
    {
        base.Click();
        // If the page is not found or is of a different type, the cast gives null and the click
        // does nothing beyond the base handling.
        var page = PageMgr.GetPage("Daily_ActivityPage") as Daily_ActivityPage;
        if (page != null)
        {
            // The object selected in the event system is passed along with the reward so that the
            // page can decide where to show the bubble.
            var obj = EventSystem.current.currentSelectedGameObject;
            page.ControlBubble(obj, reward);
        }
    }

}
