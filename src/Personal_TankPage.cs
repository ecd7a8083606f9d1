/*
 * Lists the tanks owned by a user, taken from the TankProfile and TankLevelProfile passed in
 * Param, as PersonalTankModel items in OwnTankList. OnBringIn resets the scroll, reads the
 * profiles and "userId", runs Refresh and subscribes Refresh to "UserProfileUpdate"; OnDismiss
 * unsubscribes and removes the keys. Refresh sorts the owned ids by their configured Ord and fills
 * one item per tank. Selecting an item opens the Personal_TankInfo popup with that tank's id, the
 * user id and the item's level; OnCreate and OnDestroy add and remove that selection handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using UIBinding;

/// <summary>
/// One row of the owned-tank list; id is a plain field that only records which tank to open, while
/// the other members go through binding properties.
/// </summary>
public class PersonalTankModel : UIBinding.ItemContext
{
    public int id;
    public string Icon
    {
        get
        {
            return this._privateIconProperty.GetValue();
        }
        set
        {
            this._privateIconProperty.SetValue(value);
        }
    }

    UIBinding.Property<string> _privateIconProperty = new UIBinding.Property<string> {};

    public string Name
    {
        get
        {
            return this._privateNameProperty.GetValue();
        }
        set
        {
            this._privateNameProperty.SetValue(value);
        }
    }

    UIBinding.Property<string> _privateNameProperty = new UIBinding.Property<string> {};

    public int Level
    {
        get
        {
            return this._privateLevelProperty.GetValue();
        }
        set
        {
            this._privateLevelProperty.SetValue(value);
        }
    }

    UIBinding.IntProperty _privateLevelProperty = new UIBinding.IntProperty {};

    public int Medal
    {
        get
        {
            return this._privateMedalProperty.GetValue();
        }
        set
        {
            this._privateMedalProperty.SetValue(value);
        }
    }

    UIBinding.IntProperty _privateMedalProperty = new UIBinding.IntProperty {};

    public string BottomIcon
    {
        get
        {
            return this._privateBottomIconProperty.GetValue();
        }
        set
        {
            this._privateBottomIconProperty.SetValue(value);
        }
    }

    UIBinding.Property<string> _privateBottomIconProperty = new UIBinding.Property<string> {};

    /// <summary>
    /// Set to true only when the listed user is the current user.
    /// </summary>
    public bool Clickable
    {
        get
        {
            return this._privateClickableProperty.GetValue();
        }
        set
        {
            this._privateClickableProperty.SetValue(value);
        }
    }

    UIBinding.BoolProperty _privateClickableProperty = new UIBinding.BoolProperty {};

    public Color LevelColor
    {
        get
        {
            return this._privateLevelColorProperty.GetValue();
        }
            set
        {
            this._privateLevelColorProperty.SetValue(value);
        }
    }

    readonly UIBinding.ColorProperty _privateLevelColorProperty = new UIBinding.ColorProperty {};
}

public class Personal_TankPage : AbstractPage
{
    public int OwnNum
    {
        get
        {
            return this._privateOwnNumProperty.GetValue();
        }
        set
        {
            this._privateOwnNumProperty.SetValue(value);
        }
    }

    UIBinding.IntProperty _privateOwnNumProperty = new UIBinding.IntProperty{};

    public string OwnNumLabel
    {
        get
        {
            return this._privateOwnNumLabelProperty.GetValue();
        }
        set
        {
            this._privateOwnNumLabelProperty.SetValue(value);
        }
    }

    UIBinding.Property<string> _privateOwnNumLabelProperty = new UIBinding.Property<string>{};

    public UIBinding.Collection<PersonalTankModel> OwnTankList
    {
        get
        {
            return this._privateOwnTankList;
        }
    }

    UIBinding.Collection<PersonalTankModel> _privateOwnTankList = new UIBinding.Collection<PersonalTankModel>{};

    TankProfile pro = null;

    TankLevelProfile levelPro = null;

    List<int> ownTankIdList = new List<int>();

    int clickTankId;

    int userId;

    private void Refresh ()
    {
        ownTankIdList = pro.GetOwnedTanks();
        // Ascending by the Ord value of each tank's config entry: the comparer returns x.Ord -
        // y.Ord, so for Ord 3 and 7 it returns -4 and the first tank sorts earlier. List.Sort is
        // not stable, so tanks with equal Ord may come out in any order.
        ownTankIdList.Sort((x, y) =>
            CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(x).Ord -
            CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(y).Ord);
        OwnNum = ownTankIdList.Count;
        OwnNumLabel = OwnNum.ToString();
        for (int i = 0; i < OwnNum; i++)
        {
            TankEtcInfo etcInfo = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(ownTankIdList[i]);
            int tankId = etcInfo.Id;
            // Gets the item for index i through GetItem and overwrites all its fields, so each
            // refresh rewrites the first OwnNum items.
            PersonalTankModel model = UIBinding.UIBindingHelper.GetItem<PersonalTankModel>(i, OwnTankList);
            model.id = tankId;
            model.Level = levelPro.GetTankLevel(tankId);
            model.LevelColor = UIDataUtils.GetTankLevelColor(etcInfo.TankRarity);
            model.Name = LocalizeUtils.GetTankName(tankId);
            model.Icon = UIDataUtils.GetTankBlueprintSpritePath(tankId);
            model.BottomIcon = UIDataUtils.GetTankBlueprintBottomSpritePath(etcInfo.TankRarity);
            model.Clickable = userId == UserProfile.Inst.id;
        }
        // Called after indexes 0 to OwnNum - 1 are filled, with OwnNum as the count to keep.
        PageHepler.RemoveMoreoutItem(OwnNum, OwnTankList);
    }

    private void ShowTankInfo (UIBinding.ItemContext itemContext)
    {
        PersonalTankModel model = itemContext as PersonalTankModel;
        clickTankId = model.id;
        // The item's Level, read from the passed TankLevelProfile, is sent as "tankLevel", so the
        // popup shows that profile's level instead of reading the local one.
        PageMgr.ShowPopPage("Personal_TankInfo", PageParam.Hash(new object[] { "tankId", clickTankId, "userId", userId, "tankLevel", model.Level }));
        // Clears the selection once the popup has been requested.
        OwnTankList.SelectedItem = null;
    }

    public override void OnDestroy ()
    {
        base.OnDestroy();
        // Undoes the subscription made in OnCreate before emptying the list.
        if (OwnTankList != null)
        {
            OwnTankList.OnItemSelect -= ShowTankInfo;
            OwnTankList.Clear();
        }
    }

    public override void OnCreate ()
    {
        OwnTankList.OnItemSelect += ShowTankInfo;
    }

    public override void OnBringIn ()
    {
        // A verticalNormalizedPosition of 1 is the top of a Unity ScrollRect, so each showing
        // starts at the first tank.
        if (scroll != null)
        {
            scroll.verticalNormalizedPosition = 1f;
        }
        if (Param.ContainsKey("tankProfile"))
        {
            pro = (TankProfile)Param["tankProfile"];
            // Read together with "tankProfile"; Refresh runs only when both profiles are non-null,
            // and "userId" is read only in that case.
            levelPro = (TankLevelProfile)Param["tankLevelProfile"];
            if (pro != null && levelPro != null)
            {
                if (Param.ContainsKey("userId"))
                {
                    userId = (int)Param["userId"];
                }
                Refresh();
            }
        }
        // Added on every bring-in; OnDismiss removes it with a new Callback over the same method
        // of the same instance, which C# delegate equality treats as equal to this one.
        Messenger.AddListener("UserProfileUpdate", new Messegers.Callback(Refresh));
    }

    public override void OnDismiss ()
    {
        Messenger.RemoveListener("UserProfileUpdate", new Messegers.Callback(Refresh));
        // Removes the three keys read in OnBringIn so that a reused Param does not carry old
        // profiles or an old user id.
        if (Param.ContainsKey("tankProfile"))
        {
            Param.Remove("tankProfile");
        }
        if (Param.ContainsKey("userId"))
        {
            Param.Remove("userId");
        }
        if (Param.ContainsKey("tankLevelProfile"))
        {
            Param.Remove("tankLevelProfile");
        }
        base.OnDismiss();
    }

    /// <summary>
    /// Optional; when unassigned, OnBringIn skips the scroll reset.
    /// </summary>
    public ScrollRect scroll;
}
