/*
 * Plain configuration records filled by loaders and mostly read as fields, with ToString overrides
 * for logging, several of which serialize nested lists through MiniJSON. A few carry logic: coat
 * prices are scaled by the tank's CoatPriceScale from the tank parameter config and rounded up,
 * coat availability is decided from its CoatCfgEtcInfo, and festivals derive their end time from a
 * start time plus a duration in hours, checked against local time.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class ActModePeriodItem
{
	public int id;

	public DateTime startTime;

	public DateTime endTime;

	public ActModePeriodItem()
	{
	}

	public override string ToString()
	{
		return $"[ActModePeriodItem: id={id}, startTime={startTime}, endTime={endTime}]";
	}
}
public class ActModeTicketItem
{
	public bool firstFree;

	public Cost price;

	/// <summary>
	/// Raw parameters kept as parsed JSON; ToString serializes them back.
	/// </summary>
	public Dictionary<string, object> oriParam;

	public ActModeTicketItem()
	{
	}

	public override string ToString()
	{
		return $"[ActModeTicketItem: firstFree={firstFree}, price={price}, oriParam={Json.Serialize(oriParam)}]";
	}
}
public class BulletinCfgItem
{
	public int id;

	public string tag;

	public DateTime startTime;

	public DateTime endTime;

	public string reward;

	public int hideAfterCheck;

	public BulletinCfgItem()
	{
	}

	public override string ToString()
	{
		return DataUtil.ToString(this);
	}
}
public class CoatCfgInfo
{
	public class CoatGoodsItem
	{
		public int price;

		public float sustain;

		public CoatGoodsItem()
		{
		}

		/// <summary>
		/// Multiplies the base price by the tank's CoatPriceScale and rounds up: price 90 with
		/// scale 1.25 gives 112.5, returned as 113. The scale is fetched on every call.
		/// </summary>
		public int GetRealPrice(int tankId)
		{
			int result = price;
			TankParamScale tankParamScale = CfgDataCollection.GetTankParamScaleCfgData(true).GetTankParamScale(tankId);
			result = Mathf.CeilToInt((float)price * tankParamScale.CoatPriceScale);
			return result;
		}

		public override string ToString()
		{
			return $"[CoatGoodsItem: price={price}, sustain={sustain}]";
		}
	}

	public int coatId;

	/// <summary>
	/// Created at construction so IsSuitTank and IsOpen have settings to read before any are
	/// assigned.
	/// </summary>
	public CoatCfgEtcInfo etcInfo = new CoatCfgEtcInfo();

	public CostType commonPriceType;

	public Cost permanentPrice;

	public TankAttrType effectType;

	public float effectValue;

	public List<CoatGoodsItem> goodsList;

	public CoatCfgInfo(int coatId)
	{
		this.coatId = coatId;
	}

	/// <summary>
	/// suit 1 treats tanks as an allow list, suit 2 as a deny list, and any other value accepts
	/// every tank. With tanks = [5], tank 5 passes under 1 and fails under 2.
	/// </summary>
	public bool IsSuitTank(int tankId)
	{
		if (etcInfo.suit == 1)
		{
			return etcInfo.tanks.Contains(tankId);
		}
		if (etcInfo.suit == 2)
		{
			return !etcInfo.tanks.Contains(tankId);
		}
		return true;
	}

	/// <summary>
	/// A displayOrd of zero or less hides the coat outright. With timeLimit 1 the window is
	/// exclusive at both ends, so a dateTime equal to startTime or endTime counts as closed; any
	/// other timeLimit means no window applies.
	/// </summary>
	public bool IsOpen(DateTime dateTime)
	{
		if (etcInfo.displayOrd <= 0)
		{
			return false;
		}
		if (etcInfo.timeLimit == 1)
		{
			if (dateTime > etcInfo.startTime && dateTime < etcInfo.endTime)
			{
				return true;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Builds a new Cost, leaving permanentPrice untouched; the cost type is kept and the value is
	/// scaled and rounded up, so 200 at scale 1.5 becomes 300.
	/// </summary>
	public Cost GetRealPermanentPrice(int tankId)
	{
		TankParamScale tankParamScale = CfgDataCollection.GetTankParamScaleCfgData(true).GetTankParamScale(tankId);
		return new Cost
		{
			CostType = permanentPrice.CostType,
			Value = Mathf.CeilToInt((float)permanentPrice.Value * tankParamScale.CoatPriceScale)
		};
	}

	public override string ToString()
	{
		return $"[CoatCfgInfo: commonPriceType={commonPriceType}, permanentPrice={permanentPrice}, effectType={effectType}, effectValue={effectValue}, goodsList={Json.Serialize(goodsList)}, etcInfo{etcInfo}]";
	}
}
public class CoatCfgEtcInfo
{
	public int vip;

	public int suit;

	/// <summary>
	/// Only the value 1 makes IsOpen check the startTime/endTime window.
	/// </summary>
	public int timeLimit;

	public DateTime startTime;

	public DateTime endTime;

	/// <summary>
	/// Values of zero or less make IsOpen return false regardless of time.
	/// </summary>
	public int displayOrd;

	public List<int> tanks = new List<int>();

	public CoatCfgEtcInfo()
	{
	}

	public override string ToString()
	{
		return DataUtil.ToString(this);
	}
}
[Serializable]
public struct CommonTaskCfgDetail
{
	public int slot;

	public int typeId;

	public int cond;

	public int prob;

	public int tgtNum;

	public int score;

	public string name;

	public string desc;

	public override string ToString()
	{
		return $"[CommonTaskCfgDetail: slot={slot}, typeId={typeId}, cond={cond}, prob={prob}, tgtNum={tgtNum}, score={score}, name={name}, desc={desc}]";
	}
}
public class DailyPeriodRwdCfgItem
{
	public int id;

	public string tag;

	public float startOffset;

	public float sustain;

	public string reward;

	public DailyPeriodRwdCfgItem()
	{
	}

	public override string ToString()
	{
		return $"[DailyPeriodRwdCfgItem: id={id}, tag={tag}, startOffset={startOffset}, sustain={sustain}, reward={reward}]";
	}
}
public class BaseFestival : BaseData
{
	public string tag = string.Empty;

	public BaseFestival()
	{
	}
}
public class Festival : BaseFestival
{
	public DateTime startTime;

	public int duration;

	/// <summary>
	/// Computed on each read: a duration of 48 puts endTime two days after startTime, and changing
	/// either field moves it.
	/// </summary>
	public DateTime endTime => startTime.AddHours(duration);

	/// <summary>
	/// Half-open window on local time: active at startTime itself, inactive from endTime on.
	/// </summary>
	public bool IsActive
	{
		get
		{
			DateTime now = DateTime.Now;
			return now >= startTime && now < endTime;
		}
	}
}
public class FestivalPackage : Festival
{
	public int panel;

	public string BKG;

	public DataType dataType;

	public FestivalPackage()
	{
	}
}
public class FestivalTankPackage : Festival
{
	public int index;

	public string BKG;

	public DataType dataType;

	/// <summary>
	/// Reads DateTime.Now on each access and goes negative once endTime has passed.
	/// </summary>
	public TimeSpan TimeLeft => endTime - DateTime.Now;

	public FestivalTankPackage()
	{
	}
}
/// <summary>
/// Exchange offers for one activity period; vouchers are looked up by voucherId.
/// </summary>
public class FestivalExchangePeriod : BasicActivityCfgPeriod
{
	public List<FestivalExchangeVoucher> voucherList = new List<FestivalExchangeVoucher>();

	public FestivalExchangePeriod()
	{
	}

	/// <summary>
	/// Linear scan returning the first voucher with the id, or null when none matches.
	/// </summary>
	public FestivalExchangeVoucher GetFestivalExchangeVoucher(int voucherId)
	{
		for (int i = 0; i < voucherList.Count; i++)
		{
			if (voucherList[i].voucherId == voucherId)
			{
				return voucherList[i];
			}
		}
		return null;
	}

	public override string ToString()
	{
		return $"[FestivalLoginCfgItem: id={id}, tag={tag}, startTime={startTime}, endTime={endTime}, voucherList={Json.Serialize(voucherList)}]";
	}
}
public class FestivalExchangeVoucher
{
	public int voucherId;

	public int maxExchangeTimes;

	public List<ActivityRes> fromRes = new List<ActivityRes>();

	public List<ActivityRes> toRes = new List<ActivityRes>();

	public FestivalExchangeVoucher()
	{
	}

	public override string ToString()
	{
		return $"[FestivalExchangeVoucher: voucherId={voucherId}, maxExchangeTimes={maxExchangeTimes}, fromRes={Json.Serialize(fromRes)}, toRes={Json.Serialize(toRes)}]";
	}
}
public class FestivalLoginCfgItem : BasicActivityCfgPeriod
{
	public List<string> rewardList = new List<string>();

	public FestivalLoginCfgItem()
	{
	}

	public override string ToString()
	{
		return $"[FestivalLoginCfgItem: id={id}, tag={tag}, startTime={startTime}, endTime={endTime}, rewardList={Json.Serialize(rewardList)}]";
	}
}
public class FestivalOverviewCfgItem : BasicActivityCfgPeriod
{
	public FestivalOverviewCfgItem()
	{
	}

	public override string ToString()
	{
		return $"[FestivalOverviewCfgItem: id={id}, tag={tag}, startTime={startTime}, endTime={endTime}]";
	}
}
public class GiftCodeExchangePeriod : BasicActivityCfgPeriod
{
	public string reward;

	public GiftCodeExchangePeriod()
	{
	}

	public override string ToString()
	{
		return $"[GiftCodeExchangePeriod: id={id}, tag={tag}, startTime={startTime}, endTime={endTime}, reward={reward}]";
	}
}
public class IAPChestRecordItem
{
	public int boxId;

	public int leagueLevel;

	public IAPChestRecordItem()
	{
	}
}
public class PropCfgItem
{
	public int id;

	public PropType propType;

	public int unlockLevel;

	public PropEffect effect;

	public float effectValue;

	public float sustain;

	public float coolingTime;

	public int usageCount;

	public Cost price;

	public Cost advPrice;

	public PropCfgItem()
	{
	}

	public override string ToString()
	{
		return $"[PropCfgItem: id={id}, propType={propType}, unlockLevel={unlockLevel}, effect={effect}, effectValue={effectValue}, sustain={sustain}, coolingTime={coolingTime}, usageCount={usageCount}, price={price}, advPrice={advPrice}]";
	}
}
public class PvpMatchParam
{
	public int area;

	public int matchFactorMin;

	public int matchFactorMax;

	public float lower;

	public float upper;

	public float fesCoatProb;

	public float vipCoatProb;

	public float comCoatProb;

	public float flagAvatarProb;

	public float vipAvatarProb;

	public float chargeAvatarProb;

	public PvpMatchParam()
	{
	}

	public override string ToString()
	{
		return DataUtil.ToString(this);
	}
}
[Serializable]
public struct TankFixedAttr
{
	public float BrakeTorque;

	public float MaxDampingRate;

	public float Damper;

	public float TrackOffset;

	public float RecoilForce;

	public float EngineRecoilForce;

	public float Spring;

	public float SteerDelay;

	public float SteerAcceleration;

	public int TurnType;

	public int Crit;

	public TankFeature Feature;

	public override string ToString()
	{
		return DataUtil.ToString(this);
	}
}
[Serializable]
public struct TankModuleAttr
{
	public int tankSubassemblyId;

	public int requreSubassemblyLevel;

	public float attrValue;

	public override string ToString()
	{
		return $"[TankModuleAttr: tankSubassemblyId={tankSubassemblyId}, requreSubassemblyLevel={requreSubassemblyLevel}, attrValue={attrValue}]";
	}
}
[Serializable]
public struct TankParamScale
{
	/// <summary>
	/// Per-tank multipliers; CoatPriceScale feeds both coat pricing methods in CoatCfgInfo.
	/// </summary>
	public float ModulePriceScale;

	public float CoatPriceScale;

	public override string ToString()
	{
		return $"[TankParamScale: ModulePriceScale={ModulePriceScale}, CoatPriceScale={CoatPriceScale}]";
	}
}
[Serializable]
public class TankPhysicalParam
{
	public AnimationCurve EngineTorqueCurve;

	public AnimationCurve ReverseEngineTorqueCurve;

	public float SlopeCounterforceScale;

	public float TurretLookMax;

	public float TurretLookMin;

	/// <summary>
	/// The default of 20 applies unless serialized data sets another value.
	/// </summary>
	public float WheelMass = 20f;

	public TankPhysicalParam()
	{
	}

	public override string ToString()
	{
		return $"[TankPhysicalParam: EngineTorqueCurve={EngineTorqueCurve}, ReverseEngineTorqueCurve={ReverseEngineTorqueCurve}, SlopeCounterforceScale={SlopeCounterforceScale}, TurretLookMax={TurretLookMax}, TurretLookMin={TurretLookMin}, WheelMass={WheelMass}]";
	}
}
/// <summary>
/// One entry of the per-tank list built by TurretCfgData; NodeType tells whether Id is a turret,
/// barrel or armor id.
/// </summary>
public class TurretTreeNode
{
	public TurretTreeNodeType NodeType;

	public int Id;

	public TurretTreeNode()
	{
	}

	public override string ToString()
	{
		return $"[TurretTreeNode: NodeType={NodeType}, Id={Id}]";
	}
}
/// <summary>
/// One VIP offer as built by VipCfgData: price parsed from "p" and sustain in seconds from the "t"
/// day count.
/// </summary>
public class VipCfgInfo
{
	public int id;

	public Cost price;

	public double sustain;

	public VipCfgInfo()
	{
	}
}
[Serializable]
public class WeaponDataItem
{
	public int ID;

	public Cost Price;

	public int Amount;

	/// <summary>
	/// Starts as an empty table, so a newly constructed item has a non-null Effect.
	/// </summary>
	public TankAttrTypeFloatDictionary Effect = new TankAttrTypeFloatDictionary(default(TankAttrTypeComparer));

	public override string ToString()
	{
		return $"[WeaponDataItem: ID={ID}, Price={Price}, Amount={Amount}, Effect={Json.Serialize(Effect)}]";
	}
}
[Serializable]
public class WeaponDiscount
{
	public int ID;

	public string DisId;

	public int Amount;

	public int PriceVal;

	public int Limit;

	public float Mul;

	public WeaponDiscount()
	{
	}

	public override string ToString()
	{
		return $"[WeaponDiscount: ID={ID}, Amount={Amount}, PriceVal={PriceVal}, Limit={Limit}, Mul={Mul}]";
	}
}
/// <summary>
/// Adds an "AIEtcInfoData" entry to Unity's asset creation menu, with a default file name and menu
/// order 2100.
/// </summary>
[CreateAssetMenu(fileName = "AIEtcInfoData.asset", menuName = "AIEtcInfoData", order = 2100)]
public class AIEtcInfoData : ScriptableObject
{
	/// <summary>
	/// HideInInspector keeps the list out of the inspector while Unity still serializes it as a
	/// public field.
	/// </summary>
	[HideInInspector]
	public List<AIEtcInfo> AIEtcInfos;
}
