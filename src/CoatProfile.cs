/*
 * Tracks which coats each tank owns and for how long, in a table keyed by tank id and then coat
 * id. A stored value is negative for a permanent coat and otherwise a server-timestamp expiry; a
 * missing or zero entry means not owned. LoadProfile fills the table from JSON, purchases update
 * it locally before sending the server request, and the availability, active-coat and listing
 * queries all read it through GetCoatLeftTime. The active coat for each tank is kept in local
 * prefs, not in this table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CoatProfile : ICoatProfile
{
	private Dictionary<int, Dictionary<int, double>> coatDic = new Dictionary<int, Dictionary<int, double>>();

	public void LoadProfile(string content)
	{
		try
		{
			// Cleared first, so a parse failure swallowed by the empty catch leaves only the tanks
			// read before it.
			coatDic.Clear();
			Dictionary<string, object> dictionary = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
			if (dictionary != null)
			{
				Dictionary<string, object>.Enumerator enumerator = dictionary.GetEnumerator();
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, object> current = enumerator.Current;
					int key = int.Parse(current.Key);
					Dictionary<string, object> dictionary2 = current.Value as Dictionary<string, object>;
					Dictionary<int, double> dictionary3 = new Dictionary<int, double>();
					Dictionary<string, object>.Enumerator enumerator2 = dictionary2.GetEnumerator();
					while (enumerator2.MoveNext())
					{
						KeyValuePair<string, object> current2 = enumerator2.Current;
						dictionary3[int.Parse(current2.Key)] = Convert.ToDouble(current2.Value);
					}
					coatDic[key] = dictionary3;
				}
			}
		}
		catch (Exception)
		{
		}
	}

	public int GetTankActiveCoat(int tankId)
	{
		// The saved choice is checked again on every read, so an expired coat falls back to 0
		// without the pref being rewritten.
		int @int = ProfileMgr.LocalUserProfile.Prefs.GetInt("_c" + tankId);
		if (IsCoatAvailable(tankId, @int))
		{
			return @int;
		}
		return 0;
	}

	public bool SetTankActiveCoat(int tankId, int coatId)
	{
		// Coat 0 is accepted explicitly as the reset value. The broadcast and shape refresh run
		// only when the changed tank is the one shown in the garage.
		if (IsCoatAvailable(tankId, coatId) || coatId == 0)
		{
			ProfileMgr.LocalUserProfile.Prefs.SetInt("_c" + tankId, coatId);
			if (tankId == MonoSingleton<TankGarage>.Inst.CurrentTankId)
			{
				Messenger.Broadcast("ActiveCoat");
				MonoSingleton<TankInfoManager>.Inst.RefreshTankShape();
			}
			return true;
		}
		return false;
	}

	public bool IsCoatAvailable(int tankId, int coatId)
	{
		double coatLeftTime = GetCoatLeftTime(tankId, coatId);
		// Any nonzero left time means usable: negative for permanent, positive for time remaining.
		// Expired and unowned coats both yield 0.
		if (coatLeftTime < 0.0 || coatLeftTime > 0.0)
		{
			return true;
		}
		return false;
	}

	public double GetCoatLeftTime(int tankId, int coatId)
	{
		if (coatId == 0)
		{
			return -1.0;
		}
		Dictionary<int, double> value = new Dictionary<int, double>();
		// TryGetValue replaces the preallocated dictionary with null when the tank is absent,
		// which is why the null check follows.
		coatDic.TryGetValue(tankId, out value);
		if (value == null)
		{
			return 0.0;
		}
		double value2;
		if (!value.TryGetValue(coatId, out value2))
		{
			return 0.0;
		}
		if (value2 < 0.0)
		{
			return value2;
		}
		double serverTimestamp = MonoSingleton<TimeManager>.Inst.ServerTimestamp;
		// Example: expiry 1000 at server time 900 gives 100 seconds left; at server time 1200 it
		// gives -200, clamped to 0.
		double num = value2 - serverTimestamp;
		return (!(num < 0.0)) ? num : 0.0;
	}

	public bool PurchaseCoatCommon(int tankId, int coatId, int goodsIdx)
	{
		CoatCfgInfo coatCfgInfo = CfgDataCollection.GetCoatCfgData().GetCoatCfgInfo(coatId);
		if (coatCfgInfo == null)
		{
			return false;
		}
		// An out-of-range index is pulled into the goods list, e.g. 5 with three items becomes 2.
		// The wallet is only checked in this method, not charged.
		goodsIdx = Mathf.Clamp(goodsIdx, 0, coatCfgInfo.goodsList.Count - 1);
		CoatCfgInfo.CoatGoodsItem coatGoodsItem = coatCfgInfo.goodsList[goodsIdx];
		Cost price = new Cost(coatCfgInfo.commonPriceType, coatGoodsItem.price);
		bool flag = ProfileMgr.PlayerWallet.IsMoneyEnough(price);
		if (!flag)
		{
			return false;
		}
		float sustain = coatGoodsItem.sustain;
		Dictionary<int, double> value = new Dictionary<int, double>();
		coatDic.TryGetValue(tankId, out value);
		if (value == null)
		{
			value = new Dictionary<int, double>();
			coatDic[tankId] = value;
		}
		value.TryGetValue(coatId, out double value2);
		if (value2 < 0.0)
		{
			return false;
		}
		double serverTimestamp = MonoSingleton<TimeManager>.Inst.ServerTimestamp;
		double num = value2 - serverTimestamp;
		// An expired or unowned coat starts its duration from now, while a running one is extended
		// from its expiry. With sustain 3600 at time 900, expiry 1000 becomes 4600 and expiry 800
		// becomes 4500. A permanent coat was already rejected above.
		if (num < 0.0)
		{
			value[coatId] = serverTimestamp + (double)sustain;
		}
		else
		{
			value[coatId] = value2 + (double)sustain;
		}
		// The local table is updated before the request is sent, so queries reflect the purchase
		// at once.
		MonoSingleton<Server>.Inst.HandRequest("PurchaseCoatCommon", tankId, coatId, goodsIdx);
		return true;
	}

	public bool PurchaseCoatPermanent(int tankId, int coatId)
	{
		CoatCfgInfo coatCfgInfo = CfgDataCollection.GetCoatCfgData().GetCoatCfgInfo(coatId);
		if (coatCfgInfo == null)
		{
			return false;
		}
		Cost realPermanentPrice = coatCfgInfo.GetRealPermanentPrice(tankId);
		bool flag = ProfileMgr.PlayerWallet.IsMoneyEnough(realPermanentPrice);
		if (!flag)
		{
			return false;
		}
		Dictionary<int, double> value = new Dictionary<int, double>();
		coatDic.TryGetValue(tankId, out value);
		if (value == null)
		{
			value = new Dictionary<int, double>();
			coatDic[tankId] = value;
		}
		value.TryGetValue(coatId, out double value2);
		if (value2 < 0.0)
		{
			return false;
		}
		value[coatId] = -1.0;
		MonoSingleton<Server>.Inst.HandRequest("PurchaseCoatPermanent", tankId, coatId);
		return true;
	}

	public List<int> GetAllSuitedCoat(int tankId)
	{
		List<int> list = new List<int>();
		List<int> allCoat = CfgDataCollection.GetCoatCfgData().AllCoat;
		DateTime clientTrustyNowTime = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
		for (int i = 0; i < allCoat.Count; i++)
		{
			int num = allCoat[i];
			bool flag = false;
			if (IsCoatAvailable(tankId, num))
			{
				flag = true;
			}
			else
			{
				CoatCfgInfo coatCfgInfo = CfgDataCollection.GetCoatCfgData().GetCoatCfgInfo(num);
				// Owned coats are listed whatever their config says; other coats only if their
				// config fits this tank and is open at the trusted client time. The order follows
				// AllCoat.
				if (coatCfgInfo.IsSuitTank(tankId) && coatCfgInfo.IsOpen(clientTrustyNowTime))
				{
					flag = true;
				}
			}
			if (flag)
			{
				list.Add(num);
			}
		}
		return list;
	}

	public Dictionary<int, List<int>> GetOwnPermanentCoat()
	{
		// Inverts the table so that each permanent coat id maps to the tank ids that own it
		// permanently. Coat 0 appears only if it is stored in the table.
		Dictionary<int, List<int>> dictionary = new Dictionary<int, List<int>>();
		using (Dictionary<int, Dictionary<int, double>>.Enumerator enumerator = coatDic.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, Dictionary<int, double>> current = enumerator.Current;
				Dictionary<int, double> value = current.Value;
				using (Dictionary<int, double>.Enumerator enumerator2 = value.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						KeyValuePair<int, double> current2 = enumerator2.Current;
						if (current2.Value < 0.0)
						{
							if (!dictionary.ContainsKey(current2.Key))
							{
								List<int> list = new List<int>();
								list.Add(current.Key);
								dictionary.Add(current2.Key, list);
							}
							else
							{
								dictionary[current2.Key].Add(current.Key);
							}
						}
					}
				}
			}
		}
		return dictionary;
	}
}
