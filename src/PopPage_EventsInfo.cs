/*
 * Defines a bindable head/message item and a pop-up that fills a list of three such items with
 * localized text explaining one activity mode. The mode is read from the page parameter "actMode"
 * on each showing, defaulting to Classic3v3. The list is rebuilt only when the mode differs from
 * the one last shown.
 */
using UIBinding;
using UnityEngine;

public class SimpleInfoModel : ItemContext
{
    readonly Property<string> _privateHeadProperty = new Property<string>();

    readonly Property<string> _privateMessageProperty = new Property<string>();

    /// <summary>
    /// 标题
    /// </summary>
    public string Head
    {
        get { return _privateHeadProperty.GetValue(); }
        set { _privateHeadProperty.SetValue(value); }
    }

    /// <summary>
    /// 消息
    /// </summary>
    public string Message
    {
        get { return _privateMessageProperty.GetValue(); }
        set { _privateMessageProperty.SetValue(value); }
    }
}

public class PopPage_EventsInfo : AbstractPage
{

    #region UIBinding Properties 

    readonly Property<string> _privateTitleProperty = new Property<string>();

    readonly Collection<SimpleInfoModel> _privateInfoList = new Collection<SimpleInfoModel>();

    /// <summary>
    /// 标提
    /// </summary>	
    public string Title
    {
        get { return _privateTitleProperty.GetValue(); }
        set { _privateTitleProperty.SetValue(value); }
    }

    /// <summary>
    /// 文本
    /// </summary>	
    public Collection<SimpleInfoModel> InfoList
    {
        get { return _privateInfoList; }
    }

    #endregion

    public ActMode actMode;

    void Refresh()
    {
        var actCount = 3;
        // Bounty uses the "Bounty" key prefix; every other mode, Classic3v3 included, uses the
        // "Challenge" texts.
        var strHead = "Challenge";
        if (actMode == ActMode.Bounty)
        {
            Title = LanguageManager.GetValue("WhatisBountyAct");
            strHead = "Bounty";
        }
        else
        {
            Title = LanguageManager.GetValue("WhatisChallengeAct");
        }

        for (int i = 1; i <= actCount; i++)
        {
            // Example: Bounty with i = 2 fills slot 1 from keys "Bounty_Head_2" and
            // "Bounty_Msg_2".
            var at = UIBindingHelper.GetItem<SimpleInfoModel>(i - 1, InfoList);
            at.Head = LanguageManager.GetValue(strHead + "_Head_" + i);
            at.Message = LanguageManager.GetValue(strHead + "_Msg_" + i);
        }

        PageHepler.RemoveMoreoutItem(actCount, InfoList);
    }

    /// <summary>
    /// 页面创建时调用
    /// </summary>
    public override void OnCreate()
    {
    }

    /// <summary>
    /// 每次页面进入舞台都会调用
    /// </summary>
    public override void OnBringIn()
    {
        var tMode = ActMode.Classic3v3;

        if (Param.ContainsKey("actMode"))
        {
            // The parameter must hold a boxed ActMode; unboxing any other type throws
            // InvalidCastException.
            tMode = (ActMode)Param["actMode"];
        }

        // When the mode is unchanged, Refresh is skipped and the list from the previous showing
        // stays.
        if (actMode != tMode)
        {
            actMode = tMode;

            Refresh();
        }
    }

    public void OnTapClose()
    {
        Hide();
    }
}
