/*
 * Drives a daily activities page whose tab list, selection and reward bubble are exposed through
 * UIBinding properties and collections. OnCreate stamps today's date, hooks item selection and
 * builds the list from ActivityManager's open activities, selecting the first. While the page is
 * shown, CheckStale runs once a second and rebuilds the list and reward counts when the day
 * changes or ActivityManager reports stale data; profile updates only refresh the counts.
 * ControlBubble toggles a reward bubble at a clicked button, and RefreshBubbleContent parses a
 * reward code into its title, info, tip or chest contents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Item context for a notice entry; every value lives in a UIBinding property object rather than a
/// plain field, and only the get and set accessors touch it.
/// </summary>
public class NoticeModel : UIBinding.ItemContext
{
	public int id;
	private readonly UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();
	private readonly UIBinding.Property<string> _privateThemeProperty = new UIBinding.Property<string>();
	private readonly UIBinding.BoolProperty _privateSelectedProperty = new UIBinding.BoolProperty();
	private readonly UIBinding.IntProperty _privateActiveNumProperty = new UIBinding.IntProperty();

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

	public string Theme
	{
		get
		{
			return _privateThemeProperty.GetValue();
		}
		set
		{
			_privateThemeProperty.SetValue(value);
		}
	}

	public bool Selected
	{
		get
		{
			return _privateSelectedProperty.GetValue();
		}
		set
		{
			_privateSelectedProperty.SetValue(value);
		}
	}

	public int ActiveNum
	{
		get
		{
            return _privateActiveNumProperty.GetValue();
		}
		set
		{
            _privateActiveNumProperty.SetValue(value);
		}
	}
}

/// <summary>
/// Page whose public properties mirror the private binding objects below, so the view reads every
/// value through GetValue and SetValue.
/// </summary>
public class Daily_ActivityPage : AbstractPage
{
    readonly UIBinding.Collection<ActivityModel> _privateActivityList = new UIBinding.Collection<ActivityModel>();
    readonly UIBinding.BoolProperty _privateBubbleVisibleProperty = new UIBinding.BoolProperty();
    readonly UIBinding.Vector3Property _privateBubblePosProperty = new UIBinding.Vector3Property();
    readonly UIBinding.Property<string> _privateBubbleTitleProperty = new UIBinding.Property<string>();
    readonly UIBinding.Property<string> _privateBubbleInfoProperty = new UIBinding.Property<string>();
    readonly UIBinding.BoolProperty _privateIsChestProperty = new UIBinding.BoolProperty();
    readonly UIBinding.BoolProperty _privateHasTipProperty = new UIBinding.BoolProperty();
    readonly UIBinding.Property<string> _privateBubbleTipProperty = new UIBinding.Property<string>();
    readonly UIBinding.Property<string> _privateGoldNumProperty = new UIBinding.Property<string>();
    readonly UIBinding.Property<string> _privateMetalNumProperty = new UIBinding.Property<string>();
    readonly UIBinding.Property<string> _privateBpNumProperty = new UIBinding.Property<string>();
    readonly UIBinding.Property<string> _privateBpCountProperty = new UIBinding.Property<string>();
    readonly UIBinding.Property<string> _privateBpIconProperty = new UIBinding.Property<string>();
    readonly UIBinding.Property<string> _privateBpNameProperty = new UIBinding.Property<string>();

    /// <summary>
    /// 记录上一个调出气泡界面的按钮
    /// </summary>
    private GameObject _lastCallBubbleGo;

    /// <summary>
    /// True from OnCreate until the first OnDismiss, so the first OnBringIn skips a Refresh that
    /// OnCreate has already done.
    /// </summary>
    private bool firstShow;
	
	/// <summary>
	/// Date of the last day check as "yyyy-MM-dd"; IsSwitchToNewDay compares against it and then
	/// overwrites it.
	/// </summary>
	private string today;

	public UIBinding.Collection<ActivityModel> ActivityList { get { return _privateActivityList; } }
	public bool BubbleVisible
	{
		get
		{
			return _privateBubbleVisibleProperty.GetValue();
		}
		set
		{
			_privateBubbleVisibleProperty.SetValue(value);
		}
	}
	public Vector3 BubblePos
	{
		get
		{
			return _privateBubblePosProperty.GetValue();
		}
		set
		{
			_privateBubblePosProperty.SetValue(value);
		}
	}
	public string BubbleTitle
	{
		get
		{
			return _privateBubbleTitleProperty.GetValue();
		}
		set
		{
			_privateBubbleTitleProperty.SetValue(value);
		}
	}
	public string BubbleInfo
	{
		get
		{
			return _privateBubbleInfoProperty.GetValue();
		}
		set
		{
			_privateBubbleInfoProperty.SetValue(value);
		}
	}
	public bool IsChest
	{
		get
		{
			return _privateIsChestProperty.GetValue();
		}
		set
		{
			_privateIsChestProperty.SetValue(value);
		}
	}
	public bool HasTip
	{
		get
		{
			return _privateHasTipProperty.GetValue();
		}
		set
		{
			_privateHasTipProperty.SetValue(value);
		}
	}
	public string BubbleTip
	{
		get
		{
			return _privateBubbleTipProperty.GetValue();
		}
		set
		{
			_privateBubbleTipProperty.SetValue(value);
		}
	}
	public string GoldNum
	{
		get
		{
			return _privateGoldNumProperty.GetValue();
		}
		set
		{
			_privateGoldNumProperty.SetValue(value);
		}
	}
	public string MetalNum
	{
		get
		{
			return _privateMetalNumProperty.GetValue();
		}
		set
		{
			_privateMetalNumProperty.SetValue(value);
		}
	}
	public string BpNum
	{
		get
		{
			return _privateBpNumProperty.GetValue();
		}
		set
		{
			_privateBpNumProperty.SetValue(value);
		}
	}
	public string BpCount
	{
		get
		{
			return _privateBpCountProperty.GetValue();
		}
		set
		{
			_privateBpCountProperty.SetValue(value);
		}
	}
	public string BpIcon
	{
		get
		{
			return _privateBpIconProperty.GetValue();
		}
		set
		{
			_privateBpIconProperty.SetValue(value);
		}
	}
	public string BpName
	{
		get
		{
			return _privateBpNameProperty.GetValue();
		}
		set
		{
			_privateBpNameProperty.SetValue(value);
		}
	}
	
	public ScrollRect scroll;

	/// <summary>
	/// Adds at most one model per call, so callers must ask for indexes in order; Refresh does this
	/// by walking 0, 1, 2 and so on.
	/// </summary>
	private ActivityModel CreateOrGet(int index)
	{
		if (index >= ActivityList.Count)
		{
			var m = new ActivityModel();
			ActivityList.Add(m);
		}
		return ActivityList.GetItem(index);
	}

	/// <summary>
	/// Trims both the models and the content children down to count; with 5 models, 5 children and
	/// count 3, it removes models 4 and 3 and destroys children 4 and 3.
	/// </summary>
	private void ClearMoreoutItem(int count)
	{
		if (count < ActivityList.Count)
		{
			for (var i = ActivityList.Count - 1; i >= count; --i)
			{
				ActivityList.Remove(i);
			}
		}

		// Runs from the last child down, so GetChild(i-1) stays valid while DestroyImmediate takes
		// objects out at once.
		for (var i = scroll.content.childCount; count < i; --i)
		{
			DestroyImmediate(scroll.content.GetChild(i-1).gameObject);
		}
	}
	
	/// <summary>
	/// Reuses existing models by index instead of clearing the list, then drops the surplus, so
	/// items that remain keep their place.
	/// </summary>
	private void Refresh()
	{
        BubbleVisible = false;
        var acts = MonoSingleton<ActivityManager>.Inst.GetAllOpenActivity();
		var count = acts.Count;
		for (int i = 0; i < count; i++)
		{
			var act = acts[i];
			var m = CreateOrGet(i);
			m.Title = act.title;
			m.Theme = act.theme;
			m.Selected = false;
			m.type = act.type;
			m.ActiveNum = act.rwdCount;
			// OnItemSelect runs before LastSelectedItem is set, so it can still deselect the item
			// that was selected before.
			if (i == 0)
			{
				OnItemSelect(m);
				ActivityList.LastSelectedItem = m;
			}
		}
		
		ClearMoreoutItem(count);
    }

    /// <summary>
    /// Selects the first item only when GetItem(0) returns a non-null model.
    /// </summary>
    private void InitSelectedItem()
    {
	    var noticeModel = ActivityList.GetItem(0);
        if (noticeModel != null)
        {
            OnItemSelect(noticeModel);
            ActivityList.LastSelectedItem = noticeModel;
        }
    }

    /// <summary>
    /// Any press while the bubble is open hides it, unless the currently selected object is the
    /// button that opened it; otherwise the click handled by ControlBubble would undo itself.
    /// </summary>
    private void LateUpdate()
    {
        if (BubbleVisible)
        {
            // touchCount stays above zero on every frame a finger is held, not only on the frame
            // it lands.
            if (Input.GetMouseButtonDown(0)||Input.touchCount>0)
            {
                if(EventSystem.current.currentSelectedGameObject==_lastCallBubbleGo)
                {
                    return;
                }
                BubbleVisible = false;
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        ActivityList.OnItemSelect -= OnItemSelect;
    }

    /// <summary>
    /// Checks for stale data before the optional Refresh; a Refresh on a page shown again picks up
    /// whatever this check reloaded.
    /// </summary>
    public override void OnBringIn()
    {
        if (scroll != null)
        {
            scroll.verticalNormalizedPosition = 1f;    
        }
        TryRefreshStaleData();
        if (!firstShow)
        {
            Refresh();
        }

        Messenger.AddListener("UserProfileUpdate", RefreshMark);
        // Cancelling first keeps repeated bring-ins from stacking more than one CheckStale timer.
        CancelInvoke("CheckStale");
        InvokeRepeating("CheckStale", 1, 1);
    }

    public override void OnFinishBringIn()
    {
        base.OnFinishBringIn();
        RefreshMark();
    }

    /// <summary>
    /// Clears the first-show flag, so every later OnBringIn rebuilds the list.
    /// </summary>
    public override void OnDismiss()
    {
        if (firstShow)
        {
            firstShow = false;
        }
        Messenger.RemoveListener("UserProfileUpdate", RefreshMark);
    }

    /// <summary>
    /// Only re-reads reward counts by each model's type and leaves titles and order as they are.
    /// </summary>
    void RefreshMark()
    {
        for (var i = 0; i < ActivityList.Count; i++)
        {
	        var m = ActivityList.GetItem(i);
	        m.ActiveNum = MonoSingleton<ActivityManager>.Inst.GetRwdCount(m.type);

        }
    }
    
    /// <summary>
    /// Called by name through InvokeRepeating, so renaming it means changing the string in
    /// OnBringIn too.
    /// </summary>
    void CheckStale()
    {
	    var needRefreshUI = TryRefreshStaleData();
	    if (needRefreshUI)
	    {
		    Refresh();
		    RefreshMark();
	    }
    }

    /// <summary>
    /// A new day forces a full reload and always asks for a UI refresh; otherwise ActivityManager
    /// decides whether anything was stale.
    /// </summary>
    bool TryRefreshStaleData()
    {
	    bool needRefreshUI = false;
	    if (IsSwitchToNewDay())
	    {
		    MonoSingleton<ActivityManager>.Inst.RefreshAllData();
		    needRefreshUI = true;
	    }
	    else
	    {
		    needRefreshUI = MonoSingleton<ActivityManager>.Inst.TryRefreshStaleData();	    
	    }
	    return needRefreshUI;
    }

    /// <summary>
    /// Compares calendar dates as text, so the change is seen on the first check after midnight of
    /// the TimeManager clock.
    /// </summary>
    bool IsSwitchToNewDay()
    {
	    var curTimeStr = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime.ToString("yyyy-MM-dd");
	    if (curTimeStr != today)
	    {
		    today = curTimeStr;
		    return true;
	    }
	    return false;
    }

    /// <summary>
    /// Sets today before any check, so the first IsSwitchToNewDay on the same day returns false.
    /// </summary>
    public override void OnCreate()
	{
		today = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime.ToString("yyyy-MM-dd");
        firstShow = true;
		ActivityList.OnItemSelect += OnItemSelect;
		Refresh();
	}

    /// <summary>
    /// Toggles rather than opens, so a second click on the same button closes the bubble; its
    /// content is rebuilt even when it is being hidden.
    /// </summary>
    public void ControlBubble(GameObject clickGo, string rewardStr)
    {
        _lastCallBubbleGo = clickGo;
        BubbleVisible = !BubbleVisible;
        BubblePos = clickGo.transform.position;
        RefreshBubbleContent(rewardStr);
    }

	/// <summary>
	/// Marks the new item and shows its tab through the static _tabPages lookup by type.
	/// SelectedItem is reset to null, so LastSelectedItem alone remembers the choice.
	/// </summary>
	void OnItemSelect(UIBinding.ItemContext context)
	{
		var m = context as ActivityModel;
        m.Selected = true;

        ShowTabPage(ActivityManager._tabPages[m.type], null);

        var last = ActivityList.LastSelectedItem as ActivityModel;
        if (last != null && last != m)
        {
            last.Selected = false;
        }
        ActivityList.SelectedItem = null;
    }

    /// <summary>
    /// Reads the part of rewardStr before the first ':' and splits it on '-' into fields. The
    /// prefix checks run in order, so "_R" must come before "R". Each branch builds a localized
    /// text whose lines become title, info and tip.
    /// </summary>
    void RefreshBubbleContent(string rewardStr)
    {
        string titleStr = string.Empty;
        var splitStr = rewardStr.Split(':');
        var rewardArr = string.Empty;
        // Split always returns at least one element, so rewardArr is the text before the first
        // colon, or the whole string when there is none.
        if (splitStr.Length > 0)
        {
            rewardArr = splitStr[0];
        }
        var typeArr = rewardArr.Split('-');
        IsChest = false;
        HasTip = false;
        if (rewardArr.StartsWith("_R"))
        {
            var resNum = ProfileMgr.MiscResProfile.GetResAmount(splitStr[0]);
            titleStr = LocalizeUtils.GetActivityRewardInfo(splitStr[0], resNum);
            HasTip = true;
        }
        else if (rewardArr.StartsWith("R"))
        {
            string resType = string.Empty;
            if (typeArr.Length > 1)
            {
                resType = LanguageManager.GetValue(typeArr[1]);
            }
            titleStr = LocalizeUtils.GetActivityRewardInfo(rewardArr, resType);
        }
        else if (rewardArr.StartsWith("LT-LV"))
        {
            string levelStr = string.Empty;
            if (typeArr.Length > 2)
            {
                levelStr = LocalizeUtils.GetBlueprintTypeByTag(typeArr[2]);
            }
            titleStr = LocalizeUtils.GetActivityRewardInfo("LT-LV", levelStr);
        }
        else if (rewardArr.StartsWith("LT-TK"))
        {
            // The active tank is only a default: when a third field is present, TryParse
            // overwrites it, and it writes 0 if parsing fails.
            int tankId = ProfileMgr.LocalUserProfile.ActiveTank;
            if (typeArr.Length > 2)
            {
                int.TryParse(typeArr[2], out tankId);
            }

            var rarity = MonoSingleton<TankInfoManager>.Inst.GetTankRarity(tankId);
            var rarityStr = LocalizeUtils.GetTankRarity(rarity);
            var tankName = LocalizeUtils.GetTankName(tankId);
            titleStr = LocalizeUtils.GetActivityRewardInfo("LT-TK", rarityStr, tankName);
        }
        else if (rewardArr.StartsWith("BX"))
        {
            IsChest = true;
        }
        else if (rewardArr.StartsWith("W1"))
        {
            var weaponAttr = string.Empty;
            int weaponRarity = 0;
            // Type and rarity are read only when there are at least three fields; otherwise the
            // attribute stays empty and the rarity stays 0.
            if (typeArr.Length > 2)
            {
                weaponAttr = LocalizeUtils.GetWeaponTypeName(typeArr[1]);
                int.TryParse(typeArr[2], out weaponRarity);
            }
            var weaponName = LocalizeUtils.GetWeaponName(weaponRarity);
            titleStr = LocalizeUtils.GetActivityRewardInfo("W1", weaponAttr, weaponName);
        }
        else if (rewardArr.StartsWith("TZ"))
        {
            // For "TZ-12-7" the skin is 12 and the duration is "7" plus the localized "d"; with no
            // third field the duration is "Forever".
            int skinId = ProfileMgr.CoatProfile.GetTankActiveCoat(ProfileMgr.LocalUserProfile.ActiveTank);
            if (typeArr.Length > 1)
            {
                int.TryParse(typeArr[1], out skinId);
            }
            var skinName = LocalizeUtils.GetPaintingName(skinId);
            var skinDetail = LocalizeUtils.GetPaintingDetail(skinId);
            var durationStr = LanguageManager.GetValue("Forever");
            if (typeArr.Length > 2)
            {
                durationStr = string.Format("{0}{1}", typeArr[2], LanguageManager.GetValue("d"));
            }
            titleStr = LocalizeUtils.GetActivityRewardInfo("TZ", skinName, skinDetail, durationStr);
        }
        else if (rewardArr.StartsWith("AV"))
        {
            // With no second field, the name comes from the user's own alias and the detail stays
            // empty.
            var avatarName = LocalizeUtils.GetAvatarName(UserProfile.Inst.UserAlias);
            string avatarDetail = string.Empty;
            if (typeArr.Length > 1)
            {
                avatarName = LocalizeUtils.GetAvatarName(typeArr[1]);
                avatarDetail = LocalizeUtils.GetAvatarDetail(typeArr[1]);
            }
            titleStr = LocalizeUtils.GetActivityRewardInfo("AV", avatarName, avatarDetail);
        }
        else if (rewardArr.StartsWith("VIP"))
        {
            var levelStr = "1";
            if (typeArr.Length > 1)
            {
                levelStr = typeArr[1];
            }
            titleStr = LocalizeUtils.GetActivityRewardInfo("VIP", levelStr);
        }

        // The first line becomes the title, the second the info and the third the tip; lines
        // beyond the third are ignored.
        var desStrArr = titleStr.Split(new[] {"\n"}, StringSplitOptions.None);
        if (!IsChest)
        {
            if (desStrArr.Length > 0)
            {
                BubbleTitle = desStrArr[0];
                if (desStrArr.Length > 1)
                {
                    BubbleInfo = desStrArr[1];
                    if (desStrArr.Length > 2)
                    {
                        BubbleTip = desStrArr[2];
                    }
                }    
            }
        }
        else
        {
            // A missing second field gives level 9, while a second field that fails to parse gives
            // 0, since TryParse writes 0 on failure.
            int chestLevel = 9;
            if (typeArr.Length > 1)
            {
                int.TryParse(typeArr[1], out chestLevel);
            }
            // The current medal maps to a league level, and that level with the chest level picks
            // the gold and metal ranges and the blueprint amounts from config.
            var curMedal = ProfileMgr.TankMedalProfile.GetMedal();
            var greatLvl = CfgDataCollection.GetLeagueCfgData(true).GetLevel(curMedal);
            var goldNumRange = CfgDataCollection.GetLeagueSupplyBoxCfgData(true).GetRewardGoldAmountRange(greatLvl, chestLevel);
            var metalNumRange = CfgDataCollection.GetLeagueSupplyBoxCfgData(true).GetRewardMetalAmountRange(greatLvl, chestLevel);
            var bpNum = CfgDataCollection.GetLeagueSupplyBoxCfgData(true).GetRewardBlueprintAmount(greatLvl, chestLevel);
            var bpDataDic = CfgDataCollection.GetSupplyBoxCfgData(true).CalcAtLeastRewardBlueprint(chestLevel, greatLvl);
            // A gold range of min 100 and max 200 is shown as "100 - 200".
            GoldNum = string.Format("{0} - {1}", goldNumRange.min, goldNumRange.max);
            MetalNum = string.Format("{0} - {1}", metalNumRange.min, metalNumRange.max);
            BpNum = string.Format("x{0}", bpNum);
            // Only the first pair of the dictionary is shown; the break leaves out any further
            // blueprint types.
            foreach (var pair in bpDataDic)
            {
                BpName = LanguageManager.GetValue(pair.Key);
                BpIcon = UIDataUtils.GetRectBlueprintIcon(pair.Key);
                BpCount = string.Format("x{0}", pair.Value);
                break;
            }
            
        }
    }
}
