/*
 * Holds the display data for one tank's blueprint slot in a list. SetUp fills it from tank config,
 * the player's level profile and their owned blueprint count, while SetUpEmpty only marks the slot
 * as empty. Every public property except TankId wraps a readonly UIBinding property field, so the
 * values SetUp computes are written into those bound objects. SetUp first works out a state id
 * from the level and blueprint counts, and that id then picks the slider sprites; it also builds
 * the count text and a fill ratio from 0 to 1.
 */
using UnityEngine;

public class BlueprintItemMode : UIBinding.ItemContext
{
	public void SetUp(int tankId)
	{
		this.TankId = tankId;
		this.TankName = LocalizeUtils.GetTankName(tankId);
		TankEtcInfo tankEtcInfo = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(tankId);
		this.TankRarity = UIDataUtils.GetTankBlueprintBottomSpritePath(tankEtcInfo.TankRarity);
		// Whether the tank is at full level decides both the level text and the state id below,
		// and it takes precedence over the blueprint counts.
		bool flag = ProfileMgr.TankLevelProfile.IsLevelFull(tankId);
		int tankLevel = ProfileMgr.TankLevelProfile.GetTankLevel(tankId);
		this.TankLevel = ((!flag) ? LanguageManager.GetValue("LevelNum", new object[]
		{
			tankLevel
		}) : LanguageManager.GetValue("MaxLevel"));
		this.LevelColor = UIDataUtils.GetTankLevelColor(tankEtcInfo.TankRarity);
		this.TankIcon = UIDataUtils.GetTankPrefabName(this.TankId);
		int ownBlueprint = ProfileMgr.BlueprintProfile.GetOwnBlueprint(tankId);
		// The number of blueprints needed is looked up for the current level read above, and it
		// feeds both the state choice and the progress values.
		int needBp = MonoSingleton<TankInfoManager>.Inst.GetNeedBp(tankId, tankLevel);
		// State 2 means full level and applies even when enough blueprints are owned. State 1
		// means the owned count meets the need, e.g. 50 owned of 50 needed. State 0 means the
		// player is short, e.g. 30 of 50.
		if (flag)
		{
			this.BpStateId = 2;
		}
		else if (ownBlueprint >= needBp)
		{
			this.BpStateId = 1;
		}
		else
		{
			this.BpStateId = 0;
		}
		// Both slider sprites depend on BpStateId, so they must be set after it.
		this.ArrowSprite = UIDataUtils.GetBpSliderHandleIcon(this.BpStateId);
		this.ProgressSprite = UIDataUtils.GetBpSliderFillIcon(this.BpStateId);
		// Example: 30 owned and 50 needed gives "30/50" and Progress 0.6; 80 owned of 50 gives
		// "80/50", with Progress clamped to 1.
		this.ProgressText = ownBlueprint + "/" + needBp;
		this.Progress = Mathf.Clamp01((float)ownBlueprint / (float)needBp);
		// This is reset here so that a slot reused after SetUpEmpty is shown again.
		this.IsEmpty = false;
	}

	public void SetUpEmpty()
	{
		// Only the flag changes, so every other property keeps whatever the last SetUp wrote.
		this.IsEmpty = true;
	}

	public string TankIcon
	{
		get
		{
			return this._privateTankIconProperty.GetValue();
		}
		set
		{
			this._privateTankIconProperty.SetValue(value);
		}
	}

	public string TankRarity
	{
		get
		{
			return this._privateTankRarityProperty.GetValue();
		}
		set
		{
			this._privateTankRarityProperty.SetValue(value);
		}
	}

	public string ProgressText
	{
		get
		{
			return this._privateProgressTextProperty.GetValue();
		}
		set
		{
			this._privateProgressTextProperty.SetValue(value);
		}
	}

	public string ArrowSprite
	{
		get
		{
			return this._privateArrowSpriteProperty.GetValue();
		}
		set
		{
			this._privateArrowSpriteProperty.SetValue(value);
		}
	}

	public int BpStateId
	{
		get
		{
			return this._privateBpStateIdProperty.GetValue();
		}
		set
		{
			this._privateBpStateIdProperty.SetValue(value);
		}
	}

	public string ProgressSprite
	{
		get
		{
			return this._privateProgressSpriteProperty.GetValue();
		}
		set
		{
			this._privateProgressSpriteProperty.SetValue(value);
		}
	}

	public string TankName
	{
		get
		{
			return this._privateTankNameProperty.GetValue();
		}
		set
		{
			this._privateTankNameProperty.SetValue(value);
		}
	}

	public string TankLevel
	{
		get
		{
			return this._privateTankLevelProperty.GetValue();
		}
		set
		{
			this._privateTankLevelProperty.SetValue(value);
		}
	}

	public float Progress
	{
		get
		{
			return this._privateProgressProperty.GetValue();
		}
		set
		{
			this._privateProgressProperty.SetValue(value);
		}
	}

	public bool IsEmpty
	{
		get
		{
			return this._privateIsEmptyProperty.GetValue();
		}
		set
		{
			this._privateIsEmptyProperty.SetValue(value);
		}
	}

	public bool CanRequest
	{
		get
		{
			return this._privateCanRequestProperty.GetValue();
		}
		set
		{
			this._privateCanRequestProperty.SetValue(value);
		}
	}

	public int Index
	{
		get
		{
			return this._privateIndexProperty.GetValue();
		}
		set
		{
			this._privateIndexProperty.SetValue(value);
		}
	}

	public bool ShowProgress
	{
		get
		{
			return this._privateShowProgressProperty.GetValue();
		}
		set
		{
			this._privateShowProgressProperty.SetValue(value);
		}
	}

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

	/// <summary>
	/// This is a plain field, not bound like the properties; SetUp stores the id here and reads it
	/// back to get the icon name.
	/// </summary>
	public int TankId;

	private readonly UIBinding.Property<string> _privateTankIconProperty = new UIBinding.Property<string>();

	private readonly UIBinding.Property<string> _privateTankRarityProperty = new UIBinding.Property<string>();

	private readonly UIBinding.Property<string> _privateProgressTextProperty = new UIBinding.Property<string>();

	private readonly UIBinding.Property<string> _privateArrowSpriteProperty = new UIBinding.Property<string>();

	private readonly UIBinding.IntProperty _privateBpStateIdProperty = new UIBinding.IntProperty();

	private readonly UIBinding.Property<string> _privateProgressSpriteProperty = new UIBinding.Property<string>();

	private readonly UIBinding.Property<string> _privateTankNameProperty = new UIBinding.Property<string>();

	private readonly UIBinding.Property<string> _privateTankLevelProperty = new UIBinding.Property<string>();

	private readonly UIBinding.FloatProperty _privateProgressProperty = new UIBinding.FloatProperty();

	private readonly UIBinding.BoolProperty _privateIsEmptyProperty = new UIBinding.BoolProperty();

	private readonly UIBinding.BoolProperty _privateCanRequestProperty = new UIBinding.BoolProperty();

	private readonly UIBinding.IntProperty _privateIndexProperty = new UIBinding.IntProperty();

	private readonly UIBinding.BoolProperty _privateShowProgressProperty = new UIBinding.BoolProperty();

	private readonly UIBinding.ColorProperty _privateLevelColorProperty = new UIBinding.ColorProperty();
}
