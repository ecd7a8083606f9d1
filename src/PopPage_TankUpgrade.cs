/*
 * A popup page that shows one tank's next upgrade: blueprint progress, gold cost, reward
 * experience, current stats, stat gains and fuel recovery speed, each held in a UI binding
 * property. Every member first checks its static XLua DelegateBridge field; when one is set, the
 * call goes to that replacement and the C# body is skipped. OnCreate creates the two attribute
 * models, OnBringIn reads "tankId" from Param, runs Refresh and subscribes it to
 * "UserProfileUpdate", and OnDismiss undoes both. OnTapUpgrade relies on BpDelta and GoldEnough
 * from the last Refresh, animates the gains, and then UpgradeTip verifies, pays and applies the
 * upgrade.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DG.Tweening;
using UnityEngine;
using XLua;

public class PopPage_TankUpgrade : AbstractPage
{
	/// <summary>
	/// 标题属性
	/// </summary>
	private UIBinding.Property<string> _privateTitleProperty = new UIBinding.Property<string>();

	/// <summary>
	/// 图标属性
	/// </summary>
	private UIBinding.Property<string> _privateIconProperty = new UIBinding.Property<string>();

	/// <summary>
	/// 升级进度属性
	/// </summary>
	private UIBinding.FloatProperty _privateUpgradeProgressProperty = new UIBinding.FloatProperty();

	/// <summary>
	/// 进度标签属性
	/// </summary>
	private UIBinding.Property<string> _privateProgressLabelProperty = new UIBinding.Property<string>();

	/// <summary>
	/// 底部图标属性
	/// </summary>
	private UIBinding.Property<string> _privateBottomIconProperty = new UIBinding.Property<string>();

	/// <summary>
	/// 稀有度属性
	/// </summary>
	private UIBinding.Property<string> _privateRarityProperty = new UIBinding.Property<string>();

	/// <summary>
	/// 类型属性
	/// </summary>
	private UIBinding.Property<string> _privateTypeProperty = new UIBinding.Property<string>();

	/// <summary>
	/// 类型图标属性
	/// </summary>
	private UIBinding.Property<string> _privateTypeIconProperty = new UIBinding.Property<string>();

	/// <summary>
	/// 回复时间属性
	/// </summary>
	private UIBinding.Property<string> _privateRecoverTimeProperty = new UIBinding.Property<string>();

	/// <summary>
	/// 蓝图状态属性
	/// </summary>
	private UIBinding.IntProperty _privateBpStateIdProperty = new UIBinding.IntProperty();

	/// <summary>
	/// 蓝图差异值属性
	/// </summary>
	private UIBinding.IntProperty _privateBpDeltaProperty = new UIBinding.IntProperty();

	/// <summary>
	/// 金额足够属性
	/// </summary>
	private UIBinding.BoolProperty _privateGoldEnoughProperty = new UIBinding.BoolProperty();

	/// <summary>
	/// 消费金额属性
	/// </summary>
	private UIBinding.IntProperty _privateCostValueProperty = new UIBinding.IntProperty();

	/// <summary>
	/// 奖励经验属性
	/// </summary>
	private UIBinding.IntProperty _privateRewardExpProperty = new UIBinding.IntProperty();

	/// <summary>
	/// 经验位置属性
	/// </summary>
	private UIBinding.Vector3Property _privateExpPosProperty = new UIBinding.Vector3Property();

	/// <summary>
	/// 坦克描述属性
	/// </summary>
	private readonly UIBinding.Property<string> _privateTankDescriptionProperty = new UIBinding.Property<string>();

	/// <summary>
	/// 填充图标属性
	/// </summary>
	private readonly UIBinding.Property<string> _privateFillIconProperty = new UIBinding.Property<string>();

	/// <summary>
	/// 句柄图标属性
	/// </summary>
	private readonly UIBinding.Property<string> _privateHandleIconProperty = new UIBinding.Property<string>();

	/// <summary>
	/// 坦克识别号
	/// </summary>
	private int tankId;
	
	/// <summary>
	/// 坦克属性
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TankAttrModel attr;

	/// <summary>
	/// 添加属性
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TankAttrModel addAttr;

	/// <summary>
	/// 坦克等级
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int level;
	
	/// <summary>
	/// 动画持续时间
	/// </summary>
	public float animDuration = 1f;

	/// <summary>
	/// One hotfix bridge per member; while a field stays null the matching C# body runs unchanged.
	/// </summary>
	private static DelegateBridge _c__Hotfix0_ctor;
	private static DelegateBridge __Hotfix0_get_Title;
	private static DelegateBridge __Hotfix0_set_Title;
	private static DelegateBridge __Hotfix0_get_Icon;
	private static DelegateBridge __Hotfix0_set_Icon;
	private static DelegateBridge __Hotfix0_get_UpgradeProgress;
	private static DelegateBridge __Hotfix0_set_UpgradeProgress;
	private static DelegateBridge __Hotfix0_get_ProgressLabel;
	private static DelegateBridge __Hotfix0_set_ProgressLabel;
	private static DelegateBridge __Hotfix0_get_BottomIcon;
	private static DelegateBridge __Hotfix0_set_BottomIcon;
	private static DelegateBridge __Hotfix0_get_Rarity;
	private static DelegateBridge __Hotfix0_set_Rarity;
	private static DelegateBridge __Hotfix0_get_Type;
	private static DelegateBridge __Hotfix0_set_Type;
	private static DelegateBridge __Hotfix0_get_TypeIcon;
	private static DelegateBridge __Hotfix0_set_TypeIcon;
	private static DelegateBridge __Hotfix0_get_RecoverTime;
	private static DelegateBridge __Hotfix0_set_RecoverTime;
	private static DelegateBridge __Hotfix0_get_BpStateId;
	private static DelegateBridge __Hotfix0_set_BpStateId;
	private static DelegateBridge __Hotfix0_get_BpDelta;
	private static DelegateBridge __Hotfix0_set_BpDelta;
	private static DelegateBridge __Hotfix0_get_GoldEnough;
	private static DelegateBridge __Hotfix0_set_GoldEnough;
	private static DelegateBridge __Hotfix0_get_CostValue;
	private static DelegateBridge __Hotfix0_set_CostValue;
	private static DelegateBridge __Hotfix0_get_RewardExp;
	private static DelegateBridge __Hotfix0_set_RewardExp;
	private static DelegateBridge __Hotfix0_get_ExpPos;
	private static DelegateBridge __Hotfix0_set_ExpPos;
	private static DelegateBridge __Hotfix0_get_TankDescription;
	private static DelegateBridge __Hotfix0_set_TankDescription;
	private static DelegateBridge __Hotfix0_get_FillIcon;
	private static DelegateBridge __Hotfix0_set_FillIcon;
	private static DelegateBridge __Hotfix0_get_HandleIcon;
	private static DelegateBridge __Hotfix0_set_HandleIcon;
	private static DelegateBridge __Hotfix0_OnTapUpgrade;
	private static DelegateBridge __Hotfix0_UpgradeTip;
	private static DelegateBridge __Hotfix0_VerifyUpgrade;
	private static DelegateBridge __Hotfix0_get_Attr;
	private static DelegateBridge __Hotfix0_set_Attr;
	private static DelegateBridge __Hotfix0_get_AddAttr;
	private static DelegateBridge __Hotfix0_set_AddAttr;
	private static DelegateBridge __Hotfix0_get_TankLevel;
	private static DelegateBridge __Hotfix0_set_TankLevel;
	private static DelegateBridge __Hotfix0_Refresh;
	private static DelegateBridge __Hotfix0_OnCreate;
	private static DelegateBridge __Hotfix0_OnBringIn;
	private static DelegateBridge __Hotfix0_OnDismiss;
	private static DelegateBridge __Hotfix0_OnTapClose;

	/// <summary>
	/// When a constructor bridge is set it receives the new instance; the field initializers above
	/// have already run by then.
	/// </summary>
	public PopPage_TankUpgrade()
	{
		var luaFunc = _c__Hotfix0_ctor;
		if (luaFunc != null)
		{
			luaFunc.__Gen_Delegate_Imp21(this);
		}
	}
	
	/// <summary>
	/// 坦克升级标题
	/// </summary>
	/// <value>The title.</value>
	public string Title
	{
		get
		{
			var luaFunc = __Hotfix0_get_Title;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp36(this);
			}

			// Values live in the binding property objects, so the page and whatever binds to them
			// read the same value.
			return _privateTitleProperty.GetValue();
		}

		set
		{
			var luaFunc = __Hotfix0_set_Title;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp17(this, value);
				return;
			}

			// Writes go through the binding property rather than a plain field, so anything bound
			// to Title sees the new value.
			_privateTitleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// 坦克升级图标
	/// </summary>
	/// <value>The icon.</value>
	public string Icon
	{
		get
		{
			var luaFunc = __Hotfix0_get_Icon;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp36(this);
			}
			return _privateIconProperty.GetValue();
		}

		set
		{
			var luaFunc = __Hotfix0_set_Icon;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp17(this, value);
				return;
			}
			_privateIconProperty.SetValue(value);
		}
	}

	/// <summary>
	/// 坦克升级进度
	/// </summary>
	/// <value>The upgrade progress.</value>
	public float UpgradeProgress
	{
		get
		{
			var luaFunc = __Hotfix0_get_UpgradeProgress;
			if (luaFunc != null)
			{
				// Float members use their own bridge signatures (Imp75/Imp76) instead of the
				// string ones (Imp36/Imp17).
				return luaFunc.__Gen_Delegate_Imp75(this);
			}
			return _privateUpgradeProgressProperty.GetValue();
		}
		set
		{
			var luaFunc = __Hotfix0_set_UpgradeProgress;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp76(this, value);
				return;
			}

			// Refresh fills this from TankInfoManager's blueprint progress for the tank.
			_privateUpgradeProgressProperty.SetValue(value);
		}
	}

	/// <summary>
	/// 坦克升级进度标签
	/// </summary>
	/// <value>The progress label.</value>
	public string ProgressLabel
	{
		get
		{
			var luaFunc = __Hotfix0_get_ProgressLabel;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp36(this);
			}

			return _privateProgressLabelProperty.GetValue();
		}

		set
		{
			var luaFunc = __Hotfix0_set_ProgressLabel;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp17(this, value);
				return;
			}

			// Refresh formats this as "own/need", for example "25/30".
			_privateProgressLabelProperty.SetValue(value);
		}
	}

	/// <summary>
	/// 坦克升级底部图标
	/// </summary>
	/// <value>The bottom icon.</value>
	public string BottomIcon
	{
		get
		{
			var luaFunc = __Hotfix0_get_BottomIcon;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp36(this);
			}

			return _privateBottomIconProperty.GetValue();
		}

		set
		{
			var luaFunc = __Hotfix0_set_BottomIcon;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp17(this, value);
				return;
			}

			_privateBottomIconProperty.SetValue(value);
		}
	}

	/// <summary>
	/// 稀有度
	/// </summary>
	/// <value>The rarity.</value>
	public string Rarity
	{
		get
		{
			var luaFunc = __Hotfix0_get_Rarity;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp36(this);
			}

			return _privateRarityProperty.GetValue();
		}

		set
		{
			var luaFunc = __Hotfix0_set_Rarity;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp17(this, value);
				return;
			}

			_privateRarityProperty.SetValue(value);
		}
	}

	/// <summary>
	/// 坦克升级类型
	/// </summary>
	/// <value>The type.</value>
	public string Type
	{
		get
		{
			var luaFunc = __Hotfix0_get_Type;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp36(this);
			}
			return _privateTypeProperty.GetValue();
		}

		set
		{
			var luaFunc = __Hotfix0_set_Type;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp17(this, value);
				return;
			}
			_privateTypeProperty.SetValue(value);
		}
	}

	/// <summary>
	/// 坦克升级类型图标
	/// </summary>
	/// <value>The type icon.</value>
	public string TypeIcon
	{
		get
		{
			var luaFunc = __Hotfix0_get_TypeIcon;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp36(this);
			}
			return _privateTypeIconProperty.GetValue();
		}

		set
		{
			var luaFunc = __Hotfix0_set_TypeIcon;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp17(this, value);
				return;
			}
			_privateTypeIconProperty.SetValue(value);
		}
	}

	/// <summary>
	/// 坦克升级回复时间
	/// </summary>
	/// <value>The recover time.</value>
	public string RecoverTime
	{
		get
		{
			var luaFunc = __Hotfix0_get_RecoverTime;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp36(this);
			}
			return _privateRecoverTimeProperty.GetValue();
		}

		set
		{
			var luaFunc = __Hotfix0_set_RecoverTime;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp17(this, value);
				return;
			}
			_privateRecoverTimeProperty.SetValue(value);
		}
	}

	/// <summary>
	/// 蓝图状态识别号
	/// </summary>
	/// <value>The state identifier of the bp.</value>
	public int BpStateId
	{
		get
		{
			var luaFunc = __Hotfix0_get_BpStateId;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp69(this);
			}
			// Refresh sets 0 when blueprints are short, 1 when enough and 2 when the level is
			// full; the slider fill and handle icons are chosen from this number.
			return _privateBpStateIdProperty.GetValue();
		}

		set
		{
			var luaFunc = __Hotfix0_set_BpStateId;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp74(this, value);
				return;
			}
			_privateBpStateIdProperty.SetValue(value);
		}
	}

	/// <summary>
	/// 蓝图确认差异值
	/// </summary>
	/// <value>The bp delta.</value>
	public int BpDelta
	{
		get
		{
			var luaFunc = __Hotfix0_get_BpDelta;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp69(this);
			}
			// Blueprints still needed: need minus own, so a value of zero or less means enough are
			// owned.
			return _privateBpDeltaProperty.GetValue();
		}

		set
		{
			var luaFunc = __Hotfix0_set_BpDelta;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp74(this, value);
				return;
			}
			_privateBpDeltaProperty.SetValue(value);
		}
	}

	/// <summary>
	/// 金钱足够
	/// </summary>
	/// <value><c>true</c> if gold enough; otherwise, <c>false</c>.</value>
	public bool GoldEnough
	{
		get
		{
			var luaFunc = __Hotfix0_get_GoldEnough;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp22(this);
			}
			// Computed in Refresh from CostValue; OnTapUpgrade reads it to decide whether to warn
			// about gold.
			return _privateGoldEnoughProperty.GetValue();
		}

		set
		{
			var luaFunc = __Hotfix0_set_GoldEnough;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp73(this, value);
				return;
			}
			_privateGoldEnoughProperty.SetValue(value);
		}
	}

	/// <summary>
	/// 消费价值
	/// </summary>
	/// <value>The cost value.</value>
	public int CostValue
	{
		get
		{
			var luaFunc = __Hotfix0_get_CostValue;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp69(this);
			}
			// Gold price for the current level, taken from config in Refresh and reported to
			// analytics after a successful upgrade.
			return _privateCostValueProperty.GetValue();
		}

		set
		{
			var luaFunc = __Hotfix0_set_CostValue;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp74(this, value);
				return;
			}
			_privateCostValueProperty.SetValue(value);
		}
	}

	/// <summary>
	/// 升级奖励经验
	/// </summary>
	/// <value>The reward exp.</value>
	public int RewardExp
	{
		get
		{
			var luaFunc = __Hotfix0_get_RewardExp;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp69(this);
			}
			// UpgradeTip shows this as a "+N" reward tip after the upgrade succeeds.
			return _privateRewardExpProperty.GetValue();
		}

		set
		{
			var luaFunc = __Hotfix0_set_RewardExp;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp74(this, value);
				return;
			}
			_privateRewardExpProperty.SetValue(value);
		}
	}

	/// <summary>
	/// 升级奖励位置
	/// </summary>
	/// <value>The exp position.</value>
	public Vector3 ExpPos
	{
		get
		{
			var luaFunc = __Hotfix0_get_ExpPos;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp99(this);
			}
			// Screen position passed to the reward tip in UpgradeTip; nothing in this class sets
			// it.
			return _privateExpPosProperty.GetValue();
		}

		set
		{
			var luaFunc = __Hotfix0_set_ExpPos;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp100(this, value);
				return;
			}
			_privateExpPosProperty.SetValue(value);
		}
	}

	/// <summary>
	/// 坦克描述
	/// </summary>
	/// <value>The tank description.</value>
	public string TankDescription
	{
		get
		{
			var luaFunc = __Hotfix0_get_TankDescription;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp36(this);
			}
			return _privateTankDescriptionProperty.GetValue();
		}

		set
		{
			var luaFunc = __Hotfix0_set_TankDescription;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp17(this, value);
				return;
			}
			_privateTankDescriptionProperty.SetValue(value);
		}
	}

	/// <summary>
	/// BP填充图标
	/// </summary>
	/// <value>The bp slider fill icon.</value>
	public string FillIcon
	{
		get
		{
			var luaFunc = __Hotfix0_get_FillIcon;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp36(this);
			}
			return _privateFillIconProperty.GetValue();
		}

		set
		{
			var luaFunc = __Hotfix0_set_FillIcon;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp17(this, value);
				return;
			}
			_privateFillIconProperty.SetValue(value);
		}
	}

	/// <summary>
	/// BP句柄图标
	/// </summary>
	/// <value>The bp slider handle icon.</value>
	public string HandleIcon
	{
		get
		{
			var luaFunc = __Hotfix0_get_HandleIcon;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp36(this);
			}
			return _privateHandleIconProperty.GetValue();
		}

		set
		{
			var luaFunc = __Hotfix0_set_HandleIcon;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp17(this, value);
				return;
			}
			_privateHandleIconProperty.SetValue(value);
		}
	}

	/// <summary>
	/// 当触控升级
	/// </summary>
	public void OnTapUpgrade()
	{
		var luaFunc = __Hotfix0_OnTapUpgrade;
		if (luaFunc != null)
		{
			luaFunc.__Gen_Delegate_Imp21(this);
			return;
		}

		// Checks run in order: blueprints first, then gold, then the upgrade. For example, need 30
		// and own 25 gives BpDelta 5, which shows the red tip even when gold is short.
		if (BpDelta > 0)
		{
			// The level is read again from TankInfoManager, so the tip shows the total count
			// needed (30 in the example), not the shortfall of 5.
			var tankLevel = MonoSingleton<TankInfoManager>.Inst.GetTankLevel(tankId);
			var needBp = MonoSingleton<TankInfoManager>.Inst.GetNeedBp(tankId, tankLevel);
			MonoSingletonAC<TipsMar>.Inst.Create(string.Format(LanguageManager.GetValue("NeedMoreBlueprint"), needBp),
				Color.red);
		}
		else if (!GoldEnough)
		{
			// Opens the shared lack-of-resource warning for the JB currency, tagged with this
			// page's name.
			PageHepler.WarnLackRes(CostType.JB, PageName, null);
		}
		else
		{
			// The three joined tweens run in parallel, each counting a stat gain from 0 up to its
			// current AddAttr value over animDuration. The end value is read when the tween is
			// created, and the tween writes back into the same field, so each field ends at its
			// original value.
			var s = DOTween.Sequence();
			s.Join(DOTween.To(() => 0.0f, x => AddAttr.Damage = x, AddAttr.Damage, animDuration));
			s.Join(DOTween.To(() => 0.0f, x => AddAttr.Hp = x, AddAttr.Hp, animDuration));
			s.Join(DOTween.To(() => 0.0f, x => AddAttr.ROF = x, AddAttr.ROF, animDuration));
			// The purchase happens only when the animation completes, not at the moment of the
			// tap.
			s.OnComplete(UpgradeTip);
			s.SetAutoKill();

			// Rewinds and then replays every tween with the id "TankUpgrade", so repeated taps
			// start that animation from the beginning.
			DOTween.Rewind("TankUpgrade");
			DOTween.Restart("TankUpgrade");

			// The success sound is queued 0.1 seconds later and plays before VerifyUpgrade has
			// run.
			MonoSingletonAC<PelraRix.Invoker>.Inst.InvokeDelay(() => { AudioHelper.PlayUIClip("UpgradeTankSuccess"); }, 0.1f, 0);
		}
	}

	/// <summary>
	/// 当坦克当前等级升级完成
	/// </summary>
	private void UpgradeTip()
	{
		var luaFunc = __Hotfix0_UpgradeTip;
		if (luaFunc != null)
		{
			luaFunc.__Gen_Delegate_Imp21(this);
			return;
		}

		// VerifyUpgrade spends the gold and blueprints itself; when it returns false nothing is
		// spent and no message is shown.
		if (!VerifyUpgrade())
		{
			return;
		}

		// Only when the profile reports a successful upgrade do the experience tip and analytics
		// record happen; the cost recorded is CostValue from the last Refresh.
		if (ProfileMgr.TankLevelProfile.UpgradeTank(tankId))
		{
			MonoSingletonAC<TipsMar>.Inst.CreateRewardTip("+" + RewardExp, ExpPos,0f);
			GameAnalysis.Consume(tankId.ToString(), GameAnalysis.ConsumeType.升级坦克, new Cost()
			{
				CostType = CostType.JB, Value = CostValue
			});
		}
	}

	/// <summary>
	/// 验证坦克升级
	/// </summary>
	/// <returns><c>true</c>, if upgrade was verifyed, <c>false</c> otherwise.</returns>
	private bool VerifyUpgrade()
	{
		var luaFunc = __Hotfix0_VerifyUpgrade;
		if (luaFunc != null)
		{
			return luaFunc.__Gen_Delegate_Imp22(this);
		}

		// A tank already at full level is rejected before any resource is checked.
		var b = ProfileMgr.TankLevelProfile.IsLevelFull(tankId);
		if (b)
		{
			return false;
		}

		var tankLevel = MonoSingleton<TankInfoManager>.Inst.GetTankLevel(tankId);

		var tankEtcInfo = MonoSingleton<TankInfoManager>.Inst.GetTankEtcInfo(tankId);
		// The gold cost is recomputed from config for the current rarity and level rather than
		// taken from CostValue.
		var itemsCostEtc = CfgDataCollection.GetTankBlueprintCfgData(true).GetUpragdeGold(tankEtcInfo.TankRarity, tankLevel);
		var cost = new Cost(CostType.JB, itemsCostEtc);
		// If gold is short, for example a cost of 500 with 400 held, this returns false before
		// blueprints are checked.
		if (!ProfileMgr.PlayerWallet.IsMoneyEnough(cost))
		{
			return false;
		}

		var tankBlueprintNumOwn = ProfileMgr.BlueprintProfile.GetOwnBlueprint(tankId);
		var blueprintCostd = CfgDataCollection.GetTankBlueprintCfgData(true).GetUpgradeBlueprint(tankEtcInfo.TankRarity, tankLevel);
		if (tankBlueprintNumOwn < blueprintCostd)
		{
			return false;
		}

		// Resources are spent only after all three checks pass, with gold taken before blueprints,
		// so a false result leaves the wallet and blueprint counts unchanged.
		ProfileMgr.PlayerWallet.ConsumeCost(cost);
		ProfileMgr.BlueprintProfile.SubBlueprint(tankId, blueprintCostd);

		return true;
	}

	/// <summary>
	/// 自身Attr
	/// </summary>
	/// <value>The attr.</value>
	public TankAttrModel Attr
	{
		get
		{
			var luaFunc = __Hotfix0_get_Attr;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp297(this);
			}
			// Plain field, null until OnCreate assigns a model. Refresh writes through this
			// reference, so OnCreate must run first.
			return this.attr;
		}

		set
		{
			var luaFunc = __Hotfix0_set_Attr;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp17(this, value);
				return;
			}
			this.attr = value;
		}
	}

	/// <summary>
	/// 添加Attr
	/// </summary>
	/// <value>The add attr.</value>
	public TankAttrModel AddAttr
	{
		get
		{
			var luaFunc = __Hotfix0_get_AddAttr;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp297(this);
			}
			// Holds the per-level gains. The tweens in OnTapUpgrade overwrite these fields while
			// they run, and Refresh sets them again.
			return this.addAttr;
		}

		set
		{
			var luaFunc = __Hotfix0_set_AddAttr;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp17(this, value);
				return;
			}
			this.addAttr = value;
		}
	}

	/// <summary>
	/// 坦克等级
	/// </summary>
	/// <value>The level of the tank.</value>
	public int TankLevel
	{
		get
		{
			var luaFunc = __Hotfix0_get_TankLevel;
			if (luaFunc != null)
			{
				return luaFunc.__Gen_Delegate_Imp69(this);
			}
			return this.level;
		}

		// Only Refresh assigns the level, from TankInfoManager.
		private set
		{
			var luaFunc = __Hotfix0_set_TankLevel;
			if (luaFunc != null)
			{
				luaFunc.__Gen_Delegate_Imp74(this, value);
				return;
			}
			this.level = value;
		}
	}

	/// <summary>
	/// 刷新坦克详情
	/// </summary>
	private void Refresh()
	{
		var luaFunc = __Hotfix0_Refresh;
		if (luaFunc != null)
		{
			luaFunc.__Gen_Delegate_Imp21(this);
			return;
		}

		// Gathers the tank's config, level, full-level flag and blueprint counts once, and the
		// rest of the method works from these values.
		var tankEtc = MonoSingleton<TankInfoManager>.Inst.GetTankEtcInfo(tankId);
		var tankLevel = MonoSingleton<TankInfoManager>.Inst.GetTankLevel(tankId);
		var isLevelFull = ProfileMgr.TankLevelProfile.IsLevelFull(tankId);
		var blueprintOwn = ProfileMgr.BlueprintProfile.GetOwnBlueprint(tankId);
		var blueprintNeed = MonoSingleton<TankInfoManager>.Inst.GetNeedBp(tankId, tankLevel);

		TankLevel = tankLevel;
		Icon = UIDataUtils.GetTankBlueprintSpritePath(tankId);
		BottomIcon = UIDataUtils.GetTankBlueprintBottomSpritePath(tankEtc.TankRarity);
		ProgressLabel = string.Format("{0}/{1}", blueprintOwn, blueprintNeed);
		UpgradeProgress = MonoSingleton<TankInfoManager>.Inst.GetUpgradeBlueprintProgress(tankId);
		CostValue = CfgDataCollection.GetTankBlueprintCfgData(true).GetUpragdeGold(tankEtc.TankRarity, tankLevel);
		// Must follow the CostValue assignment above, because it checks the wallet against the
		// value just stored.
		GoldEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(CostType.JB, CostValue);
		RewardExp = CfgDataCollection.GetTankBlueprintCfgData(true).GetUpgradeRewardExp(tankEtc.TankRarity, tankLevel);
		TankDescription = LocalizeUtils.GetTankDescription(tankId);
		Title = LanguageManager.GetValue("LevelAndName", tankLevel, MonoSingleton<TankInfoManager>.Inst.GetTankName(tankId));

		Rarity = LocalizeUtils.GetTankRarity(tankEtc.TankRarity);
		Type = LocalizeUtils.GetTankType(tankEtc.TankType);
		TypeIcon = UIDataUtils.GetTankTypeIcon(tankEtc.TankType);
		var tankStaminaProfile = ProfileMgr.TankStaminaProfile;
		var totalStaminaRecoverNeedTime = tankStaminaProfile.GetTotalStaminaRecoverNeedTime(tankId);
		var maxStaminaPoint = CfgDataCollection.GetMiscCfgData(true).MaxStaminaPoint;
		// Fuel per hour: for example, MaxStaminaPoint 100 and a total recovery time of 7200 give
		// 100*3600/7200 = 50. Because 3600f makes this floating-point, a zero time gives Infinity
		// rather than an exception.
		var num = (maxStaminaPoint * 3600f / totalStaminaRecoverNeedTime);
		// The "0.##" format keeps at most two decimals, so 50 shows as "50" and 33.333 shows as
		// "33.33".
		RecoverTime = LanguageManager.GetValue("FuelRecoverSPD", string.Format("{0:0.##}", num));
		var numDelta = blueprintNeed - blueprintOwn;
		BpDelta = numDelta;
		// Full level takes priority over the blueprint count, so a maxed tank shows state 2 even
		// if BpDelta is positive.
		if (isLevelFull)
		{
			BpStateId = 2;
		}
		else if (BpDelta > 0)
		{
			BpStateId = 0;
		}
		else
		{
			BpStateId = 1;
		}

		// Both slider icons depend on BpStateId, so they must be set after it.
		FillIcon = UIDataUtils.GetBpSliderFillIcon(BpStateId);
		HandleIcon = UIDataUtils.GetBpSliderHandleIcon(BpStateId);

		// The basic attributes feed the gain calculation, while the final attributes are the ones
		// shown as current stats.
		var tankAttr = TankAttrMgr.Inst.CalcTankBasicAttr(tankId, -1);
		var tankAttrMax = TankAttrMgr.Inst.CalcTankFinalAttr(tankId, -1, -1, -1, -100);
		Attr.Damage = tankAttrMax.Damage;
		Attr.Hp = tankAttrMax.HP;
		Attr.ROF = tankAttrMax.RateOfFire;
		Attr.Speed = tankAttrMax.MaxSpeed;
		Attr.Angular = tankAttrMax.MaxAngularVelocity;

		// Each gain is the config ratio at the next level minus the ratio at the current level.
		// For example, 0.15 at level 4 minus 0.10 at level 3 is 0.05, and with basic damage 200
		// the damage gain is 10.
		var nextLevel = tankLevel + 1;
		var attrCfg = CfgDataCollection.GetTankUpgradeAttrCfgData(true);
        var addDamageRatio = attrCfg.GetAddAttr(tankEtc.TankRarity, nextLevel, TankUpgradeEffect.Damage) - attrCfg.GetAddAttr(tankEtc.TankRarity, tankLevel, TankUpgradeEffect.Damage);
        var addArmorRatio = attrCfg.GetAddAttr(tankEtc.TankRarity, nextLevel, TankUpgradeEffect.Armor) - attrCfg.GetAddAttr(tankEtc.TankRarity, tankLevel, TankUpgradeEffect.Armor);
        var addROFRatio = attrCfg.GetAddAttr(tankEtc.TankRarity, nextLevel, TankUpgradeEffect.ROF) - attrCfg.GetAddAttr(tankEtc.TankRarity, tankLevel, TankUpgradeEffect.ROF);
		AddAttr.Damage = tankAttr.Damage * addDamageRatio;
		// HP gain uses the Armor upgrade effect.
		AddAttr.Hp = tankAttr.HP * addArmorRatio;
		AddAttr.ROF = tankAttr.RateOfFire * addROFRatio;
		// Speed and turn rate never change on upgrade, so their gains are zeroed.
		AddAttr.Speed = 0;
		AddAttr.Angular = 0;
	}

	/// <summary>
	/// 当页面创建
	/// </summary>
	public override void OnCreate()
	{
		var luaFunc = __Hotfix0_OnCreate;
		if (luaFunc != null)
		{
			luaFunc.__Gen_Delegate_Imp21(this);
			return;
		}

		// The models are created only when missing, so the same objects are kept if OnCreate runs
		// again.
		if (Attr == null)
		{
			Attr = new TankAttrModel();
		}

		if (AddAttr == null)
		{
			AddAttr = new TankAttrModel();
		}
	}

	/// <summary>
	/// 当页面带进入
	/// </summary>
	public override void OnBringIn()
	{
		var luaFunc = __Hotfix0_OnBringIn;
		if (luaFunc != null)
		{
			luaFunc.__Gen_Delegate_Imp21(this);
			return;
		}

		// Without "tankId" in Param the page neither refreshes nor subscribes, and the values from
		// the previous showing remain.
		if (Param.ContainsKey("tankId"))
		{
			// The unboxing cast throws if the stored value is not a boxed int.
			tankId = (int) Param["tankId"];
			Refresh();
			// Each profile update re-reads everything; this subscription is paired with the
			// RemoveListener in OnDismiss.
			Messenger.AddListener("UserProfileUpdate", Refresh);
		}
	}

	/// <summary>
	/// 当页面被移除时
	/// </summary>
	public override void OnDismiss()
	{
		var luaFunc = __Hotfix0_OnDismiss;
		if (luaFunc != null)
		{
			luaFunc.__Gen_Delegate_Imp21(this);
			return;
		}

		// Unsubscribes before base teardown, so Refresh is not called for a dismissed page.
		Messenger.RemoveListener("UserProfileUpdate", Refresh);
		base.OnDismiss();
		// Clears the id so the next bring-in needs a fresh "tankId" to refresh.
		if (Param.ContainsKey("tankId"))
		{
			Param.Remove("tankId");
		}
	}

	/// <summary>
	/// 当触控关闭
	/// </summary>
	public void OnTapClose()
	{
		var luaFunc = __Hotfix0_OnTapClose;
		if (luaFunc != null)
		{
			luaFunc.__Gen_Delegate_Imp21(this);
			return;
		}

		// Closing only hides the page; the unsubscribe and cleanup happen in OnDismiss.
		Hide();
	}
}
