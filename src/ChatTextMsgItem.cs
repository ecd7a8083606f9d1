/*
 * Adds bindable text fields for a chat text message: alias, message text, team title and a VIP
 * flag. Each plain property reads and writes through its Property object, which is also exposed
 * for bindings. There is no separate stored copy, so the wrapper and the exposed object always
 * show the same value.
 */
using UIBinding;
using UnityEngine;

public abstract class ChatTextMsgItem : ChatMsgItem {
    private readonly Property<string> _privateAliasProperty = new Property<string>();

    public Property<string> AliasProperty
    {
        get { return _privateAliasProperty; }
    }

    /// <summary>
    /// Alias holds no value of its own; get and set pass straight to AliasProperty, the same object
    /// that bindings receive.
    /// </summary>
    public string Alias
    {
        get { return AliasProperty.GetValue(); }
        set { AliasProperty.SetValue(value); }
    }



    private readonly Property<string> _privateMsgProperty = new Property<string>();

    public Property<string> MsgProperty
    {
        get { return _privateMsgProperty; }
    }

    public string Msg
    {
        get { return MsgProperty.GetValue(); }
        set { MsgProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTeamTitleProperty = new Property<string>();

    public Property<string> TeamTitleProperty
    {
        get { return _privateTeamTitleProperty; }
    }

    public string TeamTitle
    {
        get { return TeamTitleProperty.GetValue(); }
        set { TeamTitleProperty.SetValue(value); }
    }

    private readonly BoolProperty _privateIsVipProperty = new BoolProperty();

    public BoolProperty IsVipProperty
    {
        get { return _privateIsVipProperty; }
    }

    /// <summary>
    /// IsVip uses a BoolProperty, matching IsMe in the base class.
    /// </summary>
    public bool IsVip
    {
        get { return IsVipProperty.GetValue(); }
        set { IsVipProperty.SetValue(value); }
    }
}
