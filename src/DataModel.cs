/*
 * Loads turret, VIP and weapon configuration into lookup tables and answers queries against them.
 * TurretCfgData reads four JSON files in LoadConfig, keyed by a composite tankId * 100 + turretId,
 * and builds a per-tank ordered node list from the turret and barrel tables right after loading
 * them. Its list and dictionary getters insert an empty entry on a miss, so repeated calls for an
 * unknown key return the same shared instance. VipCfgData reads a JSON table into a list searched
 * linearly by id, and WeaponCfgData wraps a loaded WeaponData asset; each LoadConfig must run
 * before that class's getters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;

public class TurretCfgData : ITurretCfgData, ICfgData
{
	/// <summary>
	/// Tank id to its turret ids, sorted ascending after load.
	/// </summary>
	private Dictionary<int, List<int>> turretDic;

	/// <summary>
	/// Barrel ids keyed by tankId * 100 + turretId, so tank 3, turret 7 is stored under 307.
	/// </summary>
	private Dictionary<int, List<int>> barrelDic;

	private Dictionary<int, Cost> priceDic;

	private Dictionary<int, Dictionary<TankAttrType, float>> attrDic;

	/// <summary>
	/// Per-tank display order built by SortTurretTreeNode from turretDic and barrelDic.
	/// </summary>
	private Dictionary<int, List<TurretTreeNode>> treeNodeDic;

	/// <summary>
	/// Match factor per composite key; unlike the other tables, misses here are not stored.
	/// </summary>
	private Dictionary<int, float> matchFactorDic = new Dictionary<int, float>();

	public TurretCfgData()
	{
		turretDic = new Dictionary<int, List<int>>();
		barrelDic = new Dictionary<int, List<int>>();
		priceDic = new Dictionary<int, Cost>();
		attrDic = new Dictionary<int, Dictionary<TankAttrType, float>>();
		treeNodeDic = new Dictionary<int, List<TurretTreeNode>>();
	}

	/// <summary>
	/// The turret tree goes first because it also rebuilds the tree nodes; each loader clears only
	/// its own table, and an exception inside one is caught there, so the later loaders still run.
	/// </summary>
	public void LoadConfig()
	{
		LoadTurretTree();
		LoadTurretPrice();
		LoadTurretAttr();
		LoadTurretEtc();
	}

	private void LoadTurretTree()
	{
		try
		{
			turretDic.Clear();
			barrelDic.Clear();
			string s = ConfigDataHelper.ReadFileContent("turretTree");
			// Expected shape per tank: {"3":{"t":[2,1],"b":{"1":[10,11]}}} gives turretDic[3] =
			// [1,2] and barrelDic[301] = [10,11].
			Dictionary<string, object> dictionary = Json.Deserialize(s) as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> item in dictionary)
			{
				int key = int.Parse(item.Key);
				Dictionary<string, object> dictionary2 = item.Value as Dictionary<string, object>;
				List<object> list = dictionary2["t"] as List<object>;
				List<int> list2 = new List<int>();
				using (List<object>.Enumerator enumerator2 = list.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						object current2 = enumerator2.Current;
						// Convert.ToInt32 accepts whichever numeric type the JSON parser produced.
						list2.Add(Convert.ToInt32(current2));
					}
				}
				list2.Sort((int x, int y) => x - y);
				turretDic[key] = list2;
				Dictionary<string, object> dictionary3 = dictionary2["b"] as Dictionary<string, object>;
				foreach (KeyValuePair<string, object> item2 in dictionary3)
				{
					List<object> list3 = item2.Value as List<object>;
					List<int> list4 = new List<int>();
					foreach (object item3 in list3)
					{
						list4.Add(Convert.ToInt32(item3));
					}
					int turretId = int.Parse(item2.Key);
					int num = key * 100 + turretId;
					barrelDic[num] = list4;
				}
			}
			// Nodes are rebuilt only after both tables are filled; if parsing throws earlier, this
			// is skipped and treeNodeDic keeps its previous contents.
			SortTurretTreeNode();
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// For each tank, emits each turret followed by its barrels, then the armor nodes. A barrel
	/// listed by several turrets appears only after the first of them: turrets 1 and 2 with barrels
	/// [10,11] and [11,12] give T1, B10, B11, T2, B12, then Armor 1.
	/// </summary>
	private void SortTurretTreeNode()
	{
		treeNodeDic.Clear();
		foreach (KeyValuePair<int, List<int>> item in turretDic)
		{
			List<TurretTreeNode> value = new List<TurretTreeNode>();
			int key = item.Key;
			List<int> value2 = item.Value;
			List<int> list = new List<int>();
			using (List<int>.Enumerator enumerator2 = value2.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					int current2 = enumerator2.Current;
					TurretTreeNode turretTreeNode = new TurretTreeNode();
					turretTreeNode.Id = current2;
					turretTreeNode.NodeType = TurretTreeNodeType.Turret;
					value.Add(turretTreeNode);
					// GetAllBarrel stores an empty list for turrets without barrel entries, so
					// this pass also adds entries to barrelDic.
					List<int> allBarrel = GetAllBarrel(key, current2);
					foreach (int current3 in allBarrel)
					{
						if (!list.Contains(current3))
						{
							TurretTreeNode turretTreeNode2 = new TurretTreeNode();
							turretTreeNode2.Id = current3;
							turretTreeNode2.NodeType = TurretTreeNodeType.Barrel;
							list.Add(current3);
							value.Add(turretTreeNode2);
						}
					}
				}
			}
			List<int> allArmor = GetAllArmor(key);
			foreach (int item2 in allArmor)
			{
				TurretTreeNode turretTreeNode3 = new TurretTreeNode();
				turretTreeNode3.Id = item2;
				turretTreeNode3.NodeType = TurretTreeNodeType.Armor;
				value.Add(turretTreeNode3);
			}
			treeNodeDic[key] = value;
		}
	}

	/// <summary>
	/// Returns the stored list itself; an unknown tank gets a new empty list cached under its id,
	/// so a caller that modifies the result changes the cached table.
	/// </summary>
	public List<TurretTreeNode> GetTurretTreeNodes(int tankId)
	{
		List<TurretTreeNode> value = null;
		if (!treeNodeDic.TryGetValue(tankId, out value))
		{
			value = new List<TurretTreeNode>();
			treeNodeDic[tankId] = value;
		}
		return value;
	}

	/// <summary>
	/// Same miss handling as GetTurretTreeNodes: an empty list is cached and returned.
	/// </summary>
	public List<int> GetAllTurret(int tankId)
	{
		List<int> value = null;
		if (!turretDic.TryGetValue(tankId, out value))
		{
			value = new List<int>();
			turretDic[tankId] = value;
		}
		return value;
	}

	public List<int> GetAllBarrel(int tankId, int turretId)
	{
		int key = tankId * 100 + turretId;
		List<int> value = null;
		if (!barrelDic.TryGetValue(key, out value))
		{
			value = new List<int>();
			barrelDic[key] = value;
		}
		return value;
	}

	/// <summary>
	/// Ignores tankId: every tank gets a single armor node with id 1.
	/// </summary>
	public List<int> GetAllArmor(int tankId)
	{
		return new List<int>
		{
			1
		};
	}

	private void LoadTurretPrice()
	{
		try
		{
			priceDic.Clear();
			string s = ConfigDataHelper.ReadFileContent("turretPrice");
			Dictionary<string, object> dictionary = Json.Deserialize(s) as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> item in dictionary)
			{
				int key = int.Parse(item.Key);
				// Keys in this file are already composite, matching the tankId * 100 + turretId
				// lookup in GetTurretPrice.
				Cost value = DataUtil.ParseCost(item.Value.ToString(), ':');
				priceDic[key] = value;
			}
		}
		catch (Exception)
		{
		}
	}

	public Cost GetTurretPrice(int tankId, int turretId)
	{
		int key = tankId * 100 + turretId;
		Cost value = null;
		if (!priceDic.TryGetValue(key, out value))
		{
			// A missing price becomes a zero cost of type JB, cached so later calls return the
			// same object.
			value = new Cost(CostType.JB, 0);
			priceDic[key] = value;
		}
		return value;
	}

	private void LoadTurretAttr()
	{
		try
		{
			attrDic.Clear();
			string s = ConfigDataHelper.ReadFileContent("turretAttr");
			Dictionary<string, object> dictionary = Json.Deserialize(s) as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> item in dictionary)
			{
				int key = int.Parse(item.Key);
				// The format is "attr:value,attr:value", where attr is the integer TankAttrType.
				// For example, "2:1.5" maps type 2 to 1.5. float.Parse uses the invariant culture.
				string[] array = item.Value.ToString().Split(',');
				Dictionary<TankAttrType, float> dictionary2 = new Dictionary<TankAttrType, float>();
				string[] array2 = array;
				foreach (string text in array2)
				{
					string[] array3 = text.Split(':');
					TankAttrType key2 = (TankAttrType)int.Parse(array3[0]);
					float value = float.Parse(array3[1], CultureInfo.InvariantCulture);
					dictionary2[key2] = value;
				}
				attrDic[key] = dictionary2;
			}
		}
		catch (Exception)
		{
		}
	}

	public Dictionary<TankAttrType, float> GetAddAttr(int tankId, int turretId)
	{
		int key = tankId * 100 + turretId;
		Dictionary<TankAttrType, float> value = null;
		// On a miss an empty dictionary is cached under the key and returned, so callers never get
		// null.
		attrDic.TryGetValue(key, out value);
		if (value == null)
		{
			value = new Dictionary<TankAttrType, float>();
			attrDic[key] = value;
		}
		return value;
	}

	private void LoadTurretEtc()
	{
		try
		{
			matchFactorDic.Clear();
			string s = ConfigDataHelper.ReadFileContent("turretEtc");
			Dictionary<string, object> dictionary = Json.Deserialize(s) as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> item in dictionary)
			{
				int key = int.Parse(item.Key);
				Dictionary<string, object> dictionary2 = item.Value as Dictionary<string, object>;
				// Each entry is an object whose "fac" field holds the factor; a missing field
				// throws and stops reading the rest of the file.
				matchFactorDic[key] = Convert.ToSingle(dictionary2["fac"]);
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Returns 0 for unknown keys without caching anything.
	/// </summary>
	public float GetMatchFactor(int tankId, int turretId)
	{
		int key = tankId * 100 + turretId;
		float value = 0f;
		if (!matchFactorDic.TryGetValue(key, out value))
		{
			value = 0f;
		}
		return value;
	}
}
public class VipCfgData : IVipCfgData, ICfgData
{
	private List<VipCfgInfo> vipCfgInfos;

	public VipCfgData()
	{
		vipCfgInfos = new List<VipCfgInfo>();
	}

	/// <summary>
	/// Unlike the turret loaders there is no catch here, so malformed data propagates to the caller
	/// and the list keeps the entries read before the failure.
	/// </summary>
	public void LoadConfig()
	{
		vipCfgInfos.Clear();
		string s = ConfigDataHelper.ReadFileContent("vipData");
		Dictionary<string, object> dictionary = Json.Deserialize(s) as Dictionary<string, object>;
		foreach (KeyValuePair<string, object> item in dictionary)
		{
			int id = int.Parse(item.Key);
			Dictionary<string, object> dictionary2 = item.Value as Dictionary<string, object>;
			// "p" is parsed as a Cost and "t" as a whole number of days.
			Cost price = DataUtil.ParseCost(dictionary2["p"].ToString(), ':');
			int num = int.Parse(dictionary2["t"].ToString());
			// Days to seconds: t = 30 gives 30 * 86400 = 2,592,000.
			double num2 = num * 3600 * 24;
			VipCfgInfo item2 = new VipCfgInfo
			{
				id = id,
				price = price,
				sustain = num2
			};
			vipCfgInfos.Add(item2);
		}
	}

	/// <summary>
	/// Returns the live list, which the next LoadConfig clears and refills.
	/// </summary>
	public List<VipCfgInfo> GetAll()
	{
		return vipCfgInfos;
	}

	/// <summary>
	/// Linear scan; with duplicate ids the first entry read wins, and an unknown id gives null.
	/// </summary>
	public VipCfgInfo GetVipCfgInfo(int id)
	{
		foreach (VipCfgInfo vipCfgInfo in vipCfgInfos)
		{
			if (vipCfgInfo.id == id)
			{
				return vipCfgInfo;
			}
		}
		return null;
	}

	public bool ValidateId(int id)
	{
		foreach (VipCfgInfo vipCfgInfo in vipCfgInfos)
		{
			if (vipCfgInfo.id == id)
			{
				return true;
			}
		}
		return false;
	}
}
public class WeaponCfgData : IWeaponCfgData, ICfgData
{
	private WeaponData weaponData;

	public void LoadConfig()
	{
		// The getters dereference weaponData, so they need this to have run first.
		weaponData = Loader.ScriptableConfigLoader<WeaponData>("WeaponData");
	}

	/// <summary>
	/// Returns the stored list itself, or null when the tank type has no entry.
	/// </summary>
	public List<int> GetWeaponIdList(TankType tankType)
	{
		if (weaponData.WeaponIdDic.ContainsKey(tankType))
		{
			return weaponData.WeaponIdDic[tankType];
		}
		return null;
	}

	/// <summary>
	/// Null when either the tank type or the weapon id is missing.
	/// </summary>
	public WeaponDataItem GetWeaponDataItem(TankType tankType, int weaponId)
	{
		WeaponDataItem result = null;
		if (weaponData.RootDic.ContainsKey(tankType))
		{
			DictionaryIntWeaponDataItem dictionaryIntWeaponDataItem = weaponData.RootDic[tankType];
			dictionaryIntWeaponDataItem.WeaponData.TryGetValue(weaponId, out result);
		}
		return result;
	}

	/// <summary>
	/// Maps the local user's active tank id to its TankType through the tank etc config.
	/// </summary>
	private TankType GetActiveTankType()
	{
		int activeTank = ProfileMgr.LocalUserProfile.ActiveTank;
		TankEtcInfo tankEtcInfo = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(activeTank);
		return tankEtcInfo.TankType;
	}
}
