/*
 * Holds bindable data for a league view: LeaguesItem describes one league tier row, and
 * Ranking_MyLeaguePageModel holds a collection of those rows plus a medal count, a tip string and
 * a league-up flag for its page. Every property reads and writes through its own property object.
 * Only the page model checks a DelegateBridge first and forwards to it when set; LeaguesItem has
 * no such checks.
 */
using System.Diagnostics;
using XLua;
using UnityEngine;
using UIBinding;

public class LeaguesItem : ItemContext
{
	
	/// <summary>
	/// Each store holds one value; the public property of matching name reads it with GetValue and
	/// writes it with SetValue, with no other logic.
	/// </summary>
	private readonly IntProperty _privateMedalNumProperty = new IntProperty();
	private readonly Property<string> _privateBKGProperty = new Property<string>();
	private readonly IntProperty _privateRankLevelProperty = new IntProperty();
	private readonly Property<string> _privateRankNameProperty = new Property<string>();
	private readonly BoolProperty _privateIsThisLevelProperty = new BoolProperty();
	private readonly Property<string> _privateIconProperty = new Property<string>();
	private readonly Property<string> _privateLevelIconProperty = new Property<string>();
	private readonly IntProperty _privateResetMedelNumProperty = new IntProperty();
	private readonly BoolProperty _privateResetMedelProperty = new BoolProperty();
	private readonly BoolProperty _privateSegmentingProperty = new BoolProperty();
	private readonly Property<string> _privateRankTitleProperty = new Property<string>();
	private readonly BoolProperty _privatePlayDotweenProperty = new BoolProperty();

	[DoNotGen]
	public LeaguesItem()
	{
	}

	public int MedalNum
	{
		[DebuggerHidden]
		get
		{
			return _privateMedalNumProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			_privateMedalNumProperty.SetValue(value);
		}
	}

	public string BKG
	{
		[DebuggerHidden]
		get
		{
			return _privateBKGProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			_privateBKGProperty.SetValue(value);
		}
	}

	public int RankLevel
	{
		[DebuggerHidden]
		get
		{
			return _privateRankLevelProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			_privateRankLevelProperty.SetValue(value);
		}
	}

	public string RankName
	{
		[DebuggerHidden]
		get
		{
			return _privateRankNameProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			_privateRankNameProperty.SetValue(value);
		}
	}

	public bool IsThisLevel
	{
		[DebuggerHidden]
		get
		{
			return _privateIsThisLevelProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			_privateIsThisLevelProperty.SetValue(value);
		}
	}

	public string Icon
	{
		[DebuggerHidden]
		get
		{
			return _privateIconProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			_privateIconProperty.SetValue(value);
		}
	}

	public string LevelIcon
	{
		[DebuggerHidden]
		get
		{
			return _privateLevelIconProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			_privateLevelIconProperty.SetValue(value);
		}
	}

	public int ResetMedelNum
	{
		[DebuggerHidden]
		get
		{
			return _privateResetMedelNumProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			_privateResetMedelNumProperty.SetValue(value);
		}
	}

	public bool ResetMedel
	{
		[DebuggerHidden]
		get
		{
			return _privateResetMedelProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			_privateResetMedelProperty.SetValue(value);
		}
	}

	public bool Segmenting
	{
		[DebuggerHidden]
		get
		{
			return _privateSegmentingProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			_privateSegmentingProperty.SetValue(value);
		}
	}

	public string RankTitle
	{
		[DebuggerHidden]
		get
		{
			return _privateRankTitleProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			_privateRankTitleProperty.SetValue(value);
		}
	}

	public bool PlayDotween
	{
		[DebuggerHidden]
		get
		{
			return _privatePlayDotweenProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			_privatePlayDotweenProperty.SetValue(value);
		}
	}

    /// <summary>
    /// Only RankLevel is passed, under the key "RankLevel", so the popup receives no other field of
    /// this row.
    /// </summary>
    public void OnTapInfo()
    {
        PageMgr.ShowPopPage("PopPage_LeagueAwardInfo", PageParam.Hash("RankLevel", RankLevel));
    }
}

/// <summary>
/// Page-level model built with the page it serves; its collection and values are set from outside
/// through the public properties.
/// </summary>
public class Ranking_MyLeaguePageModel : AbstractMode
{
	
	/// <summary>
	/// Readonly, so the getter hands out the same collection instance for the model's lifetime
	/// unless a replacement getter is registered.
	/// </summary>
	private readonly Collection<LeaguesItem> _privateLeaguesItem = new Collection<LeaguesItem>();
	private readonly IntProperty _privateMedalNumProperty = new IntProperty();
	private readonly Property<string> _privateTipProperty = new Property<string>();
	private readonly BoolProperty _privateLeagueUpProperty = new BoolProperty();
	/// <summary>
	/// Each field is checked by the member of matching name; when non-null, that member calls it
	/// instead of using the backing store.
	/// </summary>
	private static DelegateBridge _c__Hotfix0_ctor;
	private static DelegateBridge __Hotfix0_get_LeaguesItem;
	private static DelegateBridge __Hotfix0_get_MedalNum;
	private static DelegateBridge __Hotfix0_set_MedalNum;
	private static DelegateBridge __Hotfix0_get_Tip;
	private static DelegateBridge __Hotfix0_set_Tip;
	private static DelegateBridge __Hotfix0_get_LeagueUp;
	private static DelegateBridge __Hotfix0_set_LeagueUp;

	/// <summary>
	/// The base constructor receives basePage first; a registered replacement then runs with the
	/// same page.
	/// </summary>
	[DoNotGen]
	public Ranking_MyLeaguePageModel(AbstractPage basePage) : base(basePage)
	{
		if (null != _c__Hotfix0_ctor)
		{
			 _c__Hotfix0_ctor.__Gen_Delegate_Imp17(this, basePage);
		}
	}

	/// <summary>
	/// Named the same as the LeaguesItem class; getter-only, so callers fill the returned
	/// collection rather than replacing it.
	/// </summary>
	public Collection<LeaguesItem> LeaguesItem
	{
		[DebuggerHidden]
		get
		{
			if (null != __Hotfix0_get_LeaguesItem)
			{
				return __Hotfix0_get_LeaguesItem.__Gen_Delegate_Imp358(this);
			}
			return this._privateLeaguesItem;
		}
	}

	public int MedalNum
	{
		[DebuggerHidden]
		get
		{
			if (null != __Hotfix0_get_MedalNum)
			{
				return __Hotfix0_get_MedalNum.__Gen_Delegate_Imp69(this);
			}
			return _privateMedalNumProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			if (null != __Hotfix0_set_MedalNum)
			{
				 __Hotfix0_set_MedalNum.__Gen_Delegate_Imp74(this, value);
			}
			else
			{
				_privateMedalNumProperty.SetValue(value);
			}
		}
	}

	public string Tip
	{
		[DebuggerHidden]
		get
		{
			if (null != __Hotfix0_get_Tip)
			{
				return __Hotfix0_get_Tip.__Gen_Delegate_Imp36(this);
			}
			return _privateTipProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			if (null != __Hotfix0_set_Tip)
			{
				 __Hotfix0_set_Tip.__Gen_Delegate_Imp17(this, value);
			}
			else
			{
				_privateTipProperty.SetValue(value);
			}
		}
	}

	public bool LeagueUp
	{
		[DebuggerHidden]
		get
		{
			if (null != __Hotfix0_get_LeagueUp)
			{
				return __Hotfix0_get_LeagueUp.__Gen_Delegate_Imp22(this);
			}
			return _privateLeagueUpProperty.GetValue();
		}
		[DebuggerHidden]
		set
		{
			if (null != __Hotfix0_set_LeagueUp)
			{
				 __Hotfix0_set_LeagueUp.__Gen_Delegate_Imp73(this, value);
			}
			else
			{
				_privateLeagueUpProperty.SetValue(value);
			}
		}
	}
}
