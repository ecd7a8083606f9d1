/*
 * Shows a purchase popup for one painting (coat) on the current tank, exposing bindable text
 * properties and a list of purchase options for the UI. OnCreate loads the coat config and
 * subscribes to list selection, and OnBringIn reads coatId from Param, fills everything through
 * Refresh, then runs RefreshPerSec once a second. Refresh builds one list entry per timed goods
 * item plus a final permanent entry. RefreshPerSec keeps the countdown current and marks every
 * entry unbuyable once time runs out. Choosing an entry opens the confirm page, shows a tip or
 * warns about lacking currency, and OnDismiss stops the timer and clears coatId.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UIBinding;
using Data;


public class PopPage_BuyPainting : AbstractPage
{

    /// <summary>
    /// Backing stores for the public bindable properties below; each public getter and setter
    /// forwards to one of these.
    /// </summary>
    private readonly Property<string> _privateTitleProperty;
    private readonly Property<string> _privateLabelProperty;
    private readonly Property<string> _privateIconProperty;
    private readonly Property<string> _privateEffectProperty;
    private readonly Property<string> _privateCoatNameProperty;
    private readonly Property<string> _privateLeftTimeProperty;
    /// <summary>
    /// Purchase options shown in the list; Refresh refills it by index on each call.
    /// </summary>
    private readonly Collection<PaintingGoodModel> _privateGoodList;
    public PopPage_BuyPainting()
    {
        _privateTitleProperty = new Property<string>();
        _privateLabelProperty = new Property<string>();
        _privateIconProperty = new Property<string>();
        _privateEffectProperty = new Property<string>();
        _privateCoatNameProperty = new Property<string>();
        _privateLeftTimeProperty = new Property<string>();
        _privateGoodList = new Collection<PaintingGoodModel>();
    }
    /// <summary>
    /// Set in OnBringIn: coatId from Param, tankId from the garage's current tank, which the
    /// tank-specific prices depend on.
    /// </summary>
    private int coatId;
    private int tankId;
    /// <summary>
    /// coatCfg is loaded once in OnCreate; coatInfo is cached by Refresh and read later by
    /// OnItemSelect, so it holds the coat from the most recent Refresh.
    /// </summary>
    private ICoatCfgData coatCfg;
    private CoatCfgInfo coatInfo;

    public String Title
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
    public String Label
    {
        get
        {
            return _privateLabelProperty.GetValue();
        }
        set
        {
            _privateLabelProperty.SetValue(value);
        }
    }
    public String Icon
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
    public String Effect
    {
        get
        {
            return _privateEffectProperty.GetValue();
        }
        set
        {
            _privateEffectProperty.SetValue(value);
        }
    }
    public String CoatName
    {
        get
        {
            return _privateCoatNameProperty.GetValue();
        }
        set
        {
            _privateCoatNameProperty.SetValue(value);
        }
    }
    public String LeftTime
    {
        get
        {
            return _privateLeftTimeProperty.GetValue();
        }
        set
        {
            _privateLeftTimeProperty.SetValue(value);
        }
    }
    public Collection<PaintingGoodModel> GoodList
    {
        get
        {
            return _privateGoodList;
        }
    }

    /// <summary>
    /// Rebuilds all displayed text and the option list from the coat config for coatId and tankId,
    /// so it needs coatCfg from OnCreate and both ids from OnBringIn.
    /// </summary>
    private void Refresh()
    {
        // 刷新标题
        string coatName = LanguageManager.GetValue(string.Format("PaintingName_{0}", coatId));
        string tankName = LocalizeUtils.GetTankName(tankId);
        Title = coatName;
        Label = LanguageManager.GetValue("BuyPaintingFor", tankName, coatName);
        Icon = UIDataUtils.GetPaintingIconName(coatId);

        coatInfo = coatCfg.GetCoatCfgInfo(coatId);
        // The {1:0%} format multiplies by 100 and shows no decimals, so an effectValue of 0.15
        // becomes "+15%".
        Effect = string.Format("{0} +{1:0%}", LocalizeUtils.GetTankAttrName(TankAttrType.HiddenDegree), coatInfo.effectValue);
        DateTime now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        // The countdown line has three cases: a time-limited coat that is still open shows the
        // time until endTime; failing that, a VIP coat shows the VIP profile's remaining time;
        // otherwise both the countdown and the coat name are blanked. A time-limited coat that is
        // no longer open falls through to the VIP check.
        if (coatInfo.etcInfo.timeLimit == 1 && coatInfo.IsOpen(now))
        {
            const string format = "{0}{1}{2}";
            string tip1 = LanguageManager.GetValue("EndIn");
            string tip2 = LanguageManager.GetValue(":")
                + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace();
            TimeSpan leftTime = coatInfo.etcInfo.endTime - now;
            LeftTime = string.Format(format, tip1, tip2,
                TimeFormatter.FormatTime(leftTime.TotalSeconds, TimeFormatter.TimeUnitType.t1));
            CoatName = LocalizeUtils.GetPaintingDetail(coatId);
        }
        else if (coatInfo.etcInfo.vip == 1)
        {
            const string format = "{0}{1}{2}";
            string tip1 = LanguageManager.GetValue("EndIn");
            string tip2 = LanguageManager.GetValue(":")
                + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace();
            LeftTime = string.Format(format, tip1, tip2,
                ProfileMgr.VipProfile.GetLeftTime());
            CoatName = LanguageManager.GetValue("Vip");
        }
        else
        {
            LeftTime = string.Empty;
            CoatName = string.Empty;
        }
        // The list holds goodCount + 1 entries: indices below goodCount map to goodsList, and
        // index goodCount is the permanent purchase. With two goods, entries 0 and 1 are timed and
        // entry 2 is permanent.
        int goodCount = coatInfo.goodsList.Count;
        for (int i = 0; i <= goodCount; i++)
        {
            PaintingGoodModel item = UIBindingHelper.GetItem(i, GoodList);
            item.Index = i;
            // CanBuy is set back to true on every Refresh, which undoes any expiry marking left by
            // RefreshPerSec.
            item.CanBuy = true;
            if (i == goodCount)
            {
                // 永久
                Cost realCost = coatInfo.GetRealPermanentPrice(tankId);
                item.Time = string.Format("<color=#FFF478FF>{0}</color>",
                    LanguageManager.GetValue("Forever"));
                item.CostIcon = UIDataUtils.GetCurrencySprite(coatInfo.permanentPrice.CostType);
                item.price = realCost;
                item.CostValue = realCost.Value;
                item.MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(realCost);
            }
            else
            {
                CoatCfgInfo.CoatGoodsItem good = coatInfo.goodsList[i];
                int price = good.GetRealPrice(tankId);
                item.Index = i;
                // sustain is in seconds; dividing by 86400 and flooring gives whole days, so
                // 259200 gives 3 ("FormatDay") and 100000 gives 1 ("FormatDayOne"). The division
                // by 1f makes the division floating point before flooring.
                int day = Mathf.FloorToInt(good.sustain / 1f / 86400);
                item.Time = day == 1 ?
                    LanguageManager.GetValue("FormatDayOne", day) :
                    LanguageManager.GetValue("FormatDay", day);
                item.CostIcon = UIDataUtils.GetCurrencySprite(coatInfo.commonPriceType);
                // Every timed entry uses the coat's commonPriceType; only the value differs per
                // item and tank.
                item.price = new Cost { CostType = coatInfo.commonPriceType, Value = price };
                item.CostValue = price;
                item.MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(coatInfo.commonPriceType, price);
            }
        }
        // goodCount + 1 is the number of entries just filled, passed as the count of entries to
        // keep.
        PageHepler.RemoveMoreoutItem(goodCount + 1, GoodList);
    }

    /// <summary>
    /// With enough money, an entry marked unbuyable shows a festival-ended or VIP-required tip and
    /// returns early, skipping the selection reset and Hide. Otherwise the confirm popup opens with
    /// coatId and the entry's Index, which equals goodCount for the permanent entry. Without enough
    /// money, a lack-of-resource warning for the entry's cost type is shown instead. Both of those
    /// paths then clear the selection and hide the popup.
    /// </summary>
    private void OnItemSelect(ItemContext context)
    {
        PaintingGoodModel m = context as PaintingGoodModel;
        if (m.MoneyEnough)
        {
            if (!m.CanBuy)
            {
                if (coatInfo.etcInfo.timeLimit == 1)
                {
                    MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("FestivalOut"), Color.white);
                    return;
                }
                else if (coatInfo.etcInfo.vip == 1)
                {
                    MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("RequireVipTip"), Color.white);
                    return;
                }
            }
            PageMgr.ShowPopPage("PopPage_PaintingConfirm",
                PageParam.Hash("coatId", coatId, "goodIndex", m.Index));
        }
        else
        {
            PageHepler.WarnLackRes(m.price.CostType, PageName, null);
        }
        // 清空选中
        GoodList.SelectedItem = null;
        Hide();
    }

    /// <summary>
    /// Undoes the selection subscription made in OnCreate and empties the list.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        GoodList.OnItemSelect -= OnItemSelect;
        GoodList.Clear();
    }

    /// <summary>
    /// Only acts when Param carries coatId: captures the current tank, fills the page, and
    /// schedules RefreshPerSec with no delay and a one-second repeat.
    /// </summary>
    public override void OnBringIn()
    {
        if (Param.ContainsKey("coatId"))
        {
            tankId = MonoSingleton<TankGarage>.Inst.CurrentTankId;
            coatId = (int)Param["coatId"];
            Refresh();
            InvokeRepeating("RefreshPerSec", 0, 1);
        }
    }

    public override void OnDismiss()
    {
        // CancelInvoke stops the repeating RefreshPerSec; removing coatId means a later OnBringIn
        // without a new coatId does nothing.
        CancelInvoke();
        base.OnDismiss();
        if (Param.ContainsKey("coatId"))
        {
            Param.Remove("coatId");
        }
    }

    public override void OnCreate()
    {
        // Loaded once per page creation; Refresh and RefreshPerSec both read from it.
        coatCfg = CfgDataCollection.GetCoatCfgData(true);
        GoodList.OnItemSelect += OnItemSelect;
    }

    public void OnTapClose()
    {
        Hide();
    }

    /// <summary>
    /// Re-reads the coat config each tick and recomputes remaining seconds. While positive it
    /// rewrites LeftTime; at zero or below it blanks the text, sets CanBuy false on every entry so
    /// OnItemSelect shows a tip, and stops the timer. A coat matching neither condition leaves the
    /// text untouched, and the timer keeps ticking until OnDismiss.
    /// </summary>
    private void RefreshPerSec()
    {
        CoatCfgInfo info = coatCfg.GetCoatCfgInfo(coatId);
        DateTime now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
        double leftTime = 0;
        if ((info.etcInfo.timeLimit == 1 && info.IsOpen(now)) ||
            info.etcInfo.vip == 1)
        {
            // timeLimit wins over vip: a coat with both flags whose time-limited window is closed
            // still measures against endTime, which makes the entries unbuyable.
            leftTime = (info.etcInfo.timeLimit == 1)
                ? (info.etcInfo.endTime - now).TotalSeconds
                : ProfileMgr.VipProfile.GetLeftTime();
            if (leftTime > 0)
            {
                const string format = "{0}{1}{2}";
                string tip1 = LanguageManager.GetValue("EndIn");
                string tip2 = LanguageManager.GetValue(":")
                    + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace();
                LeftTime = string.Format(format, tip1, tip2,
                    TimeFormatter.FormatTime(leftTime, TimeFormatter.TimeUnitType.t1));
            }
            else
            {
                LeftTime = string.Empty;
                for (int i = 0; i < GoodList.Count; i++)
                {
                    GoodList.GetItem(i).CanBuy = false;
                }
                CancelInvoke();
            }
        }
    }
}
