/*
 * Holds the display state for the bounty activity mode and handles its three tap actions. Each
 * public property reads and writes a private UIBinding property object. StageRwdList exposes a
 * collection of StageRwdModel items. The public record and price fields are plain fields assigned
 * elsewhere: price must be set before OnTapJoin, and StateId and CurVictory before OnTapOpen.
 * OnTapJoin checks the wallet against price, OnTapFight enters the battle directly, and OnTapOpen
 * picks a reward path from StateId.
 */
using System;

//赏金赛模型
public class BountyModel : UIBinding.ItemContext {

	//主模式记录
	public ActModeRecord record;
	//报名账单
	public Cost price;

	//赛季最大失败次数
	private UIBinding.IntProperty _privateMaxFailProperty = new UIBinding.IntProperty();
	//赛季当前失败次数
	private UIBinding.IntProperty _privateCurFailProperty = new UIBinding.IntProperty();
	//赛季最大胜利场数
	private UIBinding.IntProperty _privateMaxVictoryProperty = new UIBinding.IntProperty();
	//赛季当前胜利场数
	private UIBinding.IntProperty _privateCurVictoryProperty = new UIBinding.IntProperty();
	//赛季单局胜利最小金币
	private UIBinding.Property<string> _privateMinGoldProperty = new UIBinding.Property<string>();
	//赛季单局胜利最大金币
	private UIBinding.Property<string> _privateMaxGoldProperty = new UIBinding.Property<string>();
	//赛季单局胜利最小战斗通行证
	private UIBinding.Property<string> _privateMinBpProperty = new UIBinding.Property<string>();
	//赛季单局胜利最大战斗通行证
	private UIBinding.Property<string> _privateMaxBpProperty = new UIBinding.Property<string>();
	//资费类型
	private UIBinding.Property<string> _privateCostIconProperty = new UIBinding.Property<string>();
	//资费数值
	private UIBinding.IntProperty _privateCostValueProperty = new UIBinding.IntProperty();
	//状态类型A 
	private UIBinding.IntProperty _privateStateIdProperty = new UIBinding.IntProperty();
	//是否免费 
	private UIBinding.BoolProperty _privateIsFreeProperty = new UIBinding.BoolProperty();
	//进度条 
	private UIBinding.FloatProperty _privateProgressProperty = new UIBinding.FloatProperty();
	//进度文本
	private UIBinding.Property<string> _privateProgressLabelProperty = new UIBinding.Property<string>();
	//报名货币足够
	private UIBinding.BoolProperty _privateMoneyEnoughProperty = new UIBinding.BoolProperty();
	//是否有奖励可领取
	private UIBinding.BoolProperty _privateHasRwdProperty = new UIBinding.BoolProperty();
	//领取图标
	private UIBinding.Property<string> _privateChestIconProperty = new UIBinding.Property<string>();
	//解锁倒计时
	private UIBinding.Property<string> _privateLeftTimeProperty = new UIBinding.Property<string>();
	//参赛文本提示
	private UIBinding.Property<string> _privateJoinTipProperty = new UIBinding.Property<string>();
	//提示：连胜得三倍
	private UIBinding.BoolProperty _privateWinMoreProperty = new UIBinding.BoolProperty();
	//失败动画
	private UIBinding.IntProperty _privateFailAnimProperty = new UIBinding.IntProperty();
	//ith播报文本
	private UIBinding.Property<string> _privateStageTipProperty = new UIBinding.Property<string>();
	//奖励图标
	private UIBinding.Property<string> _privateStageIconProperty = new UIBinding.Property<string>();
	//奖励文本
	private UIBinding.Property<string> _privateStageNumProperty = new UIBinding.Property<string>();
	//是否显示上面带领取图标按钮
	private UIBinding.BoolProperty _privateShowStageProperty = new UIBinding.BoolProperty();
	//奖励领取列表（上面三个）
	private UIBinding.Collection<StageRwdModel> _privateStageRwdList = new UIBinding.Collection<StageRwdModel>();

	//赛季最大失败次数
	public int MaxFail
	{
		// Every property in this class has the same shape: the getter returns GetValue of the
		// matching private binding object and the setter passes the value to SetValue, with no
		// range check or conversion here.
		get
		{
			return _privateMaxFailProperty.GetValue();
		}
		set
		{
			_privateMaxFailProperty.SetValue(value);
		}
	}
	//赛季当前失败次数
	public int CurFail
	{
		get
		{
			return _privateCurFailProperty.GetValue();
		}
		set
		{
			_privateCurFailProperty.SetValue(value);
		}
	}
	//赛季最大胜利场数
	public int MaxVictory
	{
		get
		{
			return _privateMaxVictoryProperty.GetValue();
		}
		set
		{
			_privateMaxVictoryProperty.SetValue(value);
		}
	}
	//赛季当前胜利场数
	public int CurVictory
	{
		get
		{
			return _privateCurVictoryProperty.GetValue();
		}
		set
		{
			_privateCurVictoryProperty.SetValue(value);
		}
	}
	//赛季单局胜利最小金币
	public string MinGold
	{
		get
		{
			return _privateMinGoldProperty.GetValue();
		}
		set
		{
			_privateMinGoldProperty.SetValue(value);
		}
	}
	//赛季单局胜利最大金币
	public string MaxGold
	{
		get
		{
			return _privateMaxGoldProperty.GetValue();
		}
		set
		{
			_privateMaxGoldProperty.SetValue(value);
		}
	}
	//赛季单局胜利最小战斗通行证
	public string MinBp
	{
		get
		{
			return _privateMinBpProperty.GetValue();
		}
		set
		{
			_privateMinBpProperty.SetValue(value);
		}
	}
	//赛季单局胜利最大战斗通行证
	public string MaxBp
	{
		get
		{
			return _privateMaxBpProperty.GetValue();
		}
		set
		{
			_privateMaxBpProperty.SetValue(value);
		}
	}
	//资费类型
	public string CostIcon
	{
		get
		{
			return _privateCostIconProperty.GetValue();
		}
		set
		{
			_privateCostIconProperty.SetValue(value);
		}
	}
	//资费数值
	public int CostValue
	{
		get
		{
			return _privateCostValueProperty.GetValue();
		}
		set
		{
			_privateCostValueProperty.SetValue(value);
		}
	}
	//状态类型A 
	public int StateId
	{
		// OnTapOpen compares this value against 2, 3 and 4, and any other value makes that tap do
		// nothing.
		get
		{
			return _privateStateIdProperty.GetValue();
		}
		set
		{
			_privateStateIdProperty.SetValue(value);
		}
	}
	//是否免费 
	public bool IsFree
	{
		get
		{
			return _privateIsFreeProperty.GetValue();
		}
		set
		{
			_privateIsFreeProperty.SetValue(value);
		}
	}
	//进度条 
	public float Progress
	{
		get
		{
			return _privateProgressProperty.GetValue();
		}
		set
		{
			_privateProgressProperty.SetValue(value);
		}
	}
	//进度文本
	public string ProgressLabel
	{
		get
		{
			return _privateProgressLabelProperty.GetValue();
		}
		set
		{
			_privateProgressLabelProperty.SetValue(value);
		}
	}
	//报名货币足够
	public bool MoneyEnough
	{
		get
		{
			return _privateMoneyEnoughProperty.GetValue();
		}
		set
		{
			_privateMoneyEnoughProperty.SetValue(value);
		}
	}
	//是否有奖励可领取
	public bool HasRwd
	{
		get
		{
			return _privateHasRwdProperty.GetValue();
		}
		set
		{
			_privateHasRwdProperty.SetValue(value);
		}
	}
	//领取图标
	public string ChestIcon
	{
		get
		{
			return _privateChestIconProperty.GetValue();
		}
		set
		{
			_privateChestIconProperty.SetValue(value);
		}
	}
	//解锁倒计时
	public string LeftTime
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
	//参赛文本提示
	public string JoinTip
	{
		get
		{
			return _privateJoinTipProperty.GetValue();
		}
		set
		{
			_privateJoinTipProperty.SetValue(value);
		}
	}
	//提示：连胜得三倍
	public bool WinMore
	{
		get
		{
			return _privateWinMoreProperty.GetValue();
		}
		set
		{
			_privateWinMoreProperty.SetValue(value);
		}
	}
	//失败动画
	public int FailAnim
	{
		get
		{
			return _privateFailAnimProperty.GetValue();
		}
		set
		{
			_privateFailAnimProperty.SetValue(value);
		}
	}
	//ith播报文本
	public string StageTip
	{
		get
		{
			return _privateStageTipProperty.GetValue();
		}
		set
		{
			_privateStageTipProperty.SetValue(value);
		}
	}
	//奖励图标
	public string StageIcon
	{
		get
		{
			return _privateStageIconProperty.GetValue();
		}
		set
		{
			_privateStageIconProperty.SetValue(value);
		}
	}
	//奖励文本
	public string StageNum
	{
		get
		{
			return _privateStageNumProperty.GetValue();
		}
		set
		{
			_privateStageNumProperty.SetValue(value);
		}
	}
	//是否显示上面带领取图标按钮
	public bool ShowStage
	{
		get
		{
			return _privateShowStageProperty.GetValue();
		}
		set
		{
			_privateShowStageProperty.SetValue(value);
		}
	}
	//奖励领取列表（上面三个）
	public UIBinding.Collection<StageRwdModel> StageRwdList
	{
		// Returns the same collection instance on each read, and with no setter the list cannot be
		// replaced, only its contents changed.
		get
		{
			return _privateStageRwdList;
		}
	}

	/// <summary>
	/// Gates the join popup on the wallet: the join page opens only when the player can pay price,
	/// and otherwise a shortage warning is shown.
	/// </summary>
	public void OnTapJoin()
	{
		// price is passed as it is, so it must be assigned before the tap; the check runs on each
		// tap rather than reading the MoneyEnough property.
		var enough = ProfileMgr.PlayerWallet.IsMoneyEnough(price);
		if (enough)
		{
			PageMgr.ShowPopPage("PopPage_JoinAct", PageParam.Hash(
				"actMode", ActMode.Bounty
				));
		}
		else
		{
			// The warning is keyed by the cost type of price, not by the amount.
			PageHepler.WarnLackRes(price.CostType);
		}
	}
	/// <summary>
	/// Enters battle for the bounty mode with no wallet or state check in this method.
	/// </summary>
	public void OnTapFight()
	{
		BattleEntrance.EnterActMode(ActMode.Bounty);
	}
	/// <summary>
	/// Dispatches on StateId: values 3 and 4 share the general receive workflow, value 2 shows and
	/// receives the reward for the current stage, and any other value does nothing.
	/// </summary>
	public void OnTapOpen()
	{
		if (StateId == 3 || StateId == 4)
		{
			PageHepler.Workflow_ReceiveActModeReward(ActMode.Bounty);
		}
		else if (StateId == 2)
		{
			// This local record is fetched from the profile on each tap and shadows the record
			// field, so the field is not read here.
			var record = ProfileMgr.ActModeProfile.GetActModeRecord(ActMode.Bounty);
			// The stage index is CurVictory, so the bound victory count has to match the profile's
			// stage; with CurVictory 2, for example, the reward for stage 2 is shown and then
			// received.
			var content = record.GetActModeStageReward(CurVictory).stageReward;
			// When the stage has no reward content the popup is skipped, but the receive call
			// below still runs.
			if(content != null)
			{
				PageMgr.ShowPopPage("PopPage_Chest_Include", PageParam.Hash(
					"rewardContent", content,
					"balance", false,
					"rnd", true,
					"hideLeft", true
					));
			}
			// Runs after the popup is requested and uses the same CurVictory as the lookup above.
			ProfileMgr.ActModeProfile.ReceiveStageReward(ActMode.Bounty, CurVictory);
		}
	}
}
