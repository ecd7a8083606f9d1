/*
 * Fills one reward slot of a purchase-info list as either a currency entry or a chest entry,
 * adding chest fields to those inherited from IAPInfoItem. SetUp(string, int) picks the case from
 * the id: "ZS" and "JB" fill a non-interactable currency row directly, while "BX" looks up a
 * league level and passes it to SetUp(string, int, int), which builds the interactable chest row.
 * SubTitle, SubColor and BoxId are written only on the chest path.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UIBinding;

[Serializable()]
public class BoxInfoItem : IAPInfoItem
{
    /// <summary>
    /// Chest level given to the three-argument SetUp and used to pick the league subtitle; it is a
    /// plain field, not a binding property.
    /// </summary>
    public int leagueLevel;

    public readonly UIBinding.Property<string> _privateSubTitleProperty = new UIBinding.Property<string>();

    [SerializeField()]
    public string SubTitle
    {
        get
        {
            return this._privateSubTitleProperty.GetValue();
        }
        set
        {
            this._privateSubTitleProperty.SetValue(value);
        }
    }

    public readonly UIBinding.ColorProperty _privateSubColorProperty = new UIBinding.ColorProperty();

    [SerializeField()]
    public Color SubColor
    {
        get
        {
            return this._privateSubColorProperty.GetValue();
        }
        set
        {
            this._privateSubColorProperty.SetValue(value);
        }
    }

    public readonly UIBinding.BoolProperty _privateIsBoxProperty = new UIBinding.BoolProperty();

    [SerializeField()]
    public bool IsBox
    {
        get
        {
            return this._privateIsBoxProperty.GetValue();
        }
        set
        {
            this._privateIsBoxProperty.SetValue(value);
        }
    }

    public readonly UIBinding.IntProperty _privateBoxIdProperty = new UIBinding.IntProperty();

    [SerializeField()]
    public int BoxId
    {
        get
        {
            return this._privateBoxIdProperty.GetValue();
        }
        set
        {
            this._privateBoxIdProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Marks the slot active for every id, including unknown ones, which then change nothing else;
    /// the currency cases clear IsBox but leave SubTitle and BoxId as they were.
    /// </summary>
    public void SetUp(string id, int amount)
    {
        this.Active = true;
        switch (id)
        {
            case "ZS":
                this.Interactable = false;
                this.Amount = amount;
                this.Name = LanguageManager.GetValue("ZS");
                this.Icon = UIDataUtils.GetCurrencySprite("ZS", 1);
                this.IsBox = false;
                this.IconScale = 0.75f;
                break;
            case "JB":
                this.Interactable = false;
                this.Amount = amount;
                this.Name = LanguageManager.GetValue("JB");
                this.Icon = UIDataUtils.GetCurrencySprite("JB", 1);
                this.IsBox = false;
                this.IconScale = 0.75f;
                break;
            case "BX":
                // Here amount is forwarded as the chest id, and the chest level is the league
                // config level for the player's current medal value.
                this.SetUp(id, amount, CfgDataCollection.GetLeagueCfgData(true).GetLevel(ProfileMgr.TankMedalProfile.GetMedal()));
                break;
            default:
                break;
        }
    }

    public void SetUp(string id, int chestId, int chestLevel)
    {
        this.Interactable = true;
        this.Amount = 1;
        this.Name = LocalizeUtils.GetBattleChestName(chestId);
        this.Icon = UIDataUtils.GetBattleChestSpriteName(chestId);
        this.leagueLevel = chestLevel;
        // True while the profile's creation date plus three days is still ahead of the trusted
        // client time; for example, an account created one day ago has about two days left, so the
        // subtitle stays empty.
        var noneFlag = (UserProfile.Inst.CreateDate.AddDays(3) - MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime)
            .TotalSeconds > 0;
        this.SubTitle = noneFlag ? string.Empty : LocalizeUtils.GetLeagueTitle(this.leagueLevel);
        this.SubColor = new Color32(146, 207, 235, 255);
        this.IsBox = true;
        this.BoxId = chestId;
        IconScale = 1.2f;
    }

    public override void Click()
    {
    }
}
