/*
 * Chat list entry for a team action message. SetUp turns the message's action name and JSON
 * argument array into localized text, and also sets the sender alias and a background sprite name,
 * all held in UIBinding properties.
 */
using LeanCloud.Realtime;
using UIBinding;
using UnityEngine;

public class TeamActionItem : ChatMsgItem
{
    private readonly Property<string> _privateAliasProperty = new Property<string>();
    private readonly Property<string> _privateMsgProperty = new Property<string>();
    private readonly ColorProperty _privateColorProperty = new ColorProperty();
    private readonly Property<string> _privateBKGSpriteProperty = new Property<string>();

    public string Alias
    {
        get { return _privateAliasProperty.GetValue(); }
        set { _privateAliasProperty.SetValue(value); }
    }

    public string Msg
    {
        get { return _privateMsgProperty.GetValue(); }
        set { _privateMsgProperty.SetValue(value); }
    }

    public Color Color
    {
        get { return _privateColorProperty.GetValue(); }
        set { _privateColorProperty.SetValue(value); }
    }

    public string BKGSprite
    {
        get { return _privateBKGSpriteProperty.GetValue(); }
        set { _privateBKGSpriteProperty.SetValue(value); }
    }

    public void SetUp(ActionTextMessage msg)
    {
        Visible = true;
        // 避免post text message变成浏览时重复加载
        if (!string.IsNullOrEmpty(msg.Id) && MsgId == msg.Id) return;
        MsgId = msg.Id;
        // TextContent must deserialize to a JSON array; any other content makes this cast or
        // ToArray throw.
        var args = ((System.Collections.Generic.List<object>)MiniJSON.Json.Deserialize(msg.TextContent)).ToArray();
        if (msg.Action == TEAM_OPERATION.DEMOTION.ToString() || msg.Action == TEAM_OPERATION.PEMOTION.ToString())
        {
            // For these two actions, a three-element argument list has its third entry replaced by
            // the localized team title before formatting.
            if (args.Length == 3)
            {
                args[2] = LocalizeUtils.GetTeamTitle(args[2].ToString());
            }
        }
        var teamAction = LocalizeUtils.GetTeamOperation(msg.Action, args);
        Msg = teamAction;
        Alias = msg.SendAlias;
        // The LEFT action gets the leave background; every other action uses the message
        // background.
        BKGSprite = msg.Action == TEAM_OPERATION.LEFT.ToString() ? "ClickableItem_Leave" : "ClickableItem_Message";
    }
}
