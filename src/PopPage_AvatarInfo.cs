/*
 * Shows details of one avatar in a popup. OnBringIn takes the avatar id from the page's Param
 * under "avatarId" and runs Refresh, which fills the bound title, icon, bottom icon, detail text
 * and ownership tip. OnDismiss removes that key from Param.
 */
using UIBinding;
using UnityEngine;

public class PopPage_AvatarInfo : AbstractPage
{
    private readonly Property<string> _privateTitleProperty;
    private readonly Property<string> _privateIconProperty;
    private readonly Property<string> _privateBottomIconProperty;
    private readonly Property<string> _privateSubTitleProperty;
    private readonly Property<string> _privateTipProperty;
    private string id;

    public PopPage_AvatarInfo()
    {
        _privateTitleProperty = new Property<string>();
        _privateIconProperty = new Property<string>();
        _privateBottomIconProperty = new Property<string>();
        _privateSubTitleProperty = new Property<string>();
        _privateTipProperty = new Property<string>();
    }

    public string Title
    {
        get
        {
            return _privateTitleProperty.GetValue();
        }
        set
        {
            _privateTitleProperty.SetValue(value);
        }
    }

    public string Icon
    {
        get
        {
            return _privateIconProperty.GetValue();
        }
        set
        {
            _privateIconProperty.SetValue(value);
        }
    }

    public string BottomIcon
    {
        get
        {
            return _privateBottomIconProperty.GetValue();
        }
        set
        {
            _privateBottomIconProperty.SetValue(value);
        }
    }

    public string SubTitle
    {
        get
        {
            return _privateSubTitleProperty.GetValue();
        }
        set
        {
            _privateSubTitleProperty.SetValue(value);
        }
    }

    public string Tip
    {
        get
        {
            return _privateTipProperty.GetValue();
        }
        set
        {
            _privateTipProperty.SetValue(value);
        }
    }

    private void Refresh()
    {
        //显示数据
        Title = string.Format("{0}", LanguageManager.GetValue("Avatar"));
        // Icon and detail text are looked up by id, while the bottom icon comes from the avatar
        // config's type.
        Icon = UIDataUtils.GetAvatarIcon(id);
        var cfg = CfgDataCollection.GetAvatarCfgData(true).GetAvatarInfo(id);
        BottomIcon = UIDataUtils.GetAvatarBottomIcon(cfg.type);
        // Owned avatars show the "OwnAvatar" text; any other avatar shows the "CantBuyOutFestival"
        // text.
        if (ProfileMgr.AvatarProfile.IsOwn(id))
        {
            Tip = LanguageManager.GetValue("OwnAvatar");
        }
        else
        {
            Tip = LanguageManager.GetValue("CantBuyOutFestival");
        }
        SubTitle = LocalizeUtils.GetAvatarDetail(id);
    }

    public override void OnBringIn()
    {
        // Without an "avatarId" entry the page keeps the id and bound values from its last
        // opening.
        if (Param.ContainsKey("avatarId"))
        {
            id = (string)Param["avatarId"];
            Refresh();
        }
    }

    public override void OnCreate()
    {
    }

    public override void OnDismiss()
    {
        base.OnDismiss();
        // The key is removed on dismiss, so a later opening that passes no id does not reuse this
        // one.
        if (Param.ContainsKey("avatarId"))
        {
            Param.Remove("avatarId");
        }
    }

    public void OnTapClose()
    {
        Hide();
    }
}
