/*
 * Drives the garage main page: it binds the selected tank's name, rarity, type, stamina, lock
 * state, attribute bars and equipped weapon and prop, and it moves between tab pages by index.
 * OnBringIn subscribes to three messages, loads the current garage tank through GetNData and
 * starts a stamina poll once per second. OnDismiss cancels the poll and removes the same
 * listeners. GetNData stores tankId first, and GetAttr, GetWeaponAndProp, RefreshPerSec and the
 * stamina pop-up all read that shared field afterwards.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UIBinding;
using UnityEngine;
using XLua;

[Hotfix]
public class Main_GaragePage : AbstractPage
{
	/// <summary>
	/// Indexes _tabPageNames, where 0 maps to the empty name, so OnBringIn turns 0 into 1 before it
	/// shows a tab.
	/// </summary>
	public int ActiveIndex
	{
		get
		{
			return this._privateActiveIndexProperty.GetValue();
		}
		set
		{
			this._privateActiveIndexProperty.SetValue(value);
		}
	}

	/// <summary>
	/// GetNData sets 2 for an owned tank, 1 for a tank that is unlocked but not owned, and 0
	/// otherwise.
	/// </summary>
	public int STStateId
	{
		get
		{
			return this._privateSTStateIdProperty.GetValue();
		}
		set
		{
			this._privateSTStateIdProperty.SetValue(value);
		}
	}

	public global::System.String STName
	{
		get
		{
			return this._privateSTNameProperty.GetValue();
		}
		set
		{
			this._privateSTNameProperty.SetValue(value);
		}
	}

	public global::System.String STBottomSprite
	{
		get
		{
			return this._privateSTBottomSpriteProperty.GetValue();
		}
		set
		{
			this._privateSTBottomSpriteProperty.SetValue(value);
		}
	}

	public global::System.String STRarity
	{
		get
		{
			return this._privateSTRarityProperty.GetValue();
		}
		set
		{
			this._privateSTRarityProperty.SetValue(value);
		}
	}

	public global::System.String STType
	{
		get
		{
			return this._privateSTTypeProperty.GetValue();
		}
		set
		{
			this._privateSTTypeProperty.SetValue(value);
		}
	}

	public global::System.String STTypeIcon
	{
		get
		{
			return this._privateSTTypeIconProperty.GetValue();
		}
		set
		{
			this._privateSTTypeIconProperty.SetValue(value);
		}
	}

	public int STStamina
	{
		get
		{
			return this._privateSTStaminaProperty.GetValue();
		}
		set
		{
			this._privateSTStaminaProperty.SetValue(value);
		}
	}

	public global::System.String StaminaLabel
	{
		get
		{
			return this._privateStaminaLabelProperty.GetValue();
		}
		set
		{
			this._privateStaminaLabelProperty.SetValue(value);
		}
	}

	public global::System.String LockTip
	{
		get
		{
			return this._privateLockTipProperty.GetValue();
		}
		set
		{
			this._privateLockTipProperty.SetValue(value);
		}
	}

	public bool WeaponFEquiped
	{
		get
		{
			return this._privateWeaponFEquipedProperty.GetValue();
		}
		set
		{
			this._privateWeaponFEquipedProperty.SetValue(value);
		}
	}

	public global::System.String WeaponFIcon
	{
		get
		{
			return this._privateWeaponFIconProperty.GetValue();
		}
		set
		{
			this._privateWeaponFIconProperty.SetValue(value);
		}
	}

	public global::System.String WeaponFNum
	{
		get
		{
			return this._privateWeaponFNumProperty.GetValue();
		}
		set
		{
			this._privateWeaponFNumProperty.SetValue(value);
		}
	}

	public bool PropFEquiped
	{
		get
		{
			return this._privatePropFEquipedProperty.GetValue();
		}
		set
		{
			this._privatePropFEquipedProperty.SetValue(value);
		}
	}

	public global::System.String PropFIcon
	{
		get
		{
			return this._privatePropFIconProperty.GetValue();
		}
		set
		{
			this._privatePropFIconProperty.SetValue(value);
		}
	}

	public global::System.String PropFNum
	{
		get
		{
			return this._privatePropFNumProperty.GetValue();
		}
		set
		{
			this._privatePropFNumProperty.SetValue(value);
		}
	}

	public bool ShowAttr
	{
		get
		{
			return this._privateShowAttrProperty.GetValue();
		}
		set
		{
			this._privateShowAttrProperty.SetValue(value);
		}
	}

	/// <summary>
	/// CreateOrGet adds rows on demand and they are reused for each tank shown; nothing in this
	/// class removes them.
	/// </summary>
	public global::UIBinding.Collection<global::GarageAttrModel> AttrList
	{
		get
		{
			return this._privateAttrList;
		}
	}

	/// <summary>
	/// Loads every bound field for tank id and stores id in tankId first, because GetAttr and
	/// GetWeaponAndProp read tankId rather than taking a parameter. It is also the
	/// SwitchTankInGarage listener, so a message carrying a new id reloads the whole page.
	/// </summary>
	private void GetNData(int id)
	{
		this.tankId = id;
		global::TankEtcInfo etcInfo = global::MonoSingleton<global::TankInfoManager>.Inst.GetTankEtcInfo(this.tankId);
		this.STName = global::MonoSingleton<global::TankInfoManager>.Inst.GetTankName(this.tankId);
		this.STRarity = global::LocalizeUtils.GetTankRarity(etcInfo.TankRarity);
		this.STType = global::LocalizeUtils.GetTankType(etcInfo.TankType);
		this.STTypeIcon = global::UIDataUtils.GetTankTypeIcon(etcInfo.TankType);
		this.STBottomSprite = global::UIDataUtils.GetGarageBottomSpritePath(etcInfo.TankRarity);
		float nextTime = 0f;
		// Only the stamina count is used here, and the out value for the next point is discarded.
		this.STStamina = global::ProfileMgr.TankStaminaProfile.GetStaminaPoint(id, out nextTime);
		this.StaminaLabel = string.Format("{0}{1}", global::LanguageManager.GetValue("Stamina"), global::LanguageManager.GetValue(":"));
		this.GetAttr();
		// Ownership is tested before unlock, so an owned tank gets state 2 even though it is also
		// unlocked.
		if (global::MonoSingleton<global::TankInfoManager>.Inst.IsOwned(this.tankId))
		{
			this.STStateId = 2;
		}
		else if (global::MonoSingleton<global::TankInfoManager>.Inst.IsUnlocked(this.tankId))
		{
			this.STStateId = 1;
		}
		else
		{
			this.STStateId = 0;
		}
		// Cleared first so that an owned tank shows no tip carried over from the tank shown before
		// it.
		this.LockTip = string.Empty;
		if (this.STStateId == 0)
		{
			// The unlock rule comes from config data: league unlocks use LockTip2 and every other
			// unlock type uses LockTip, both formatted with UnlockArg.
			global::TankEtcInfo cfgInfo = global::CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankEtcInfo(this.tankId);
			int unlockArg = cfgInfo.UnlockArg;
			if (cfgInfo.UnlockType == global::TankUnlockType.league)
			{
				this.LockTip = global::LanguageManager.GetValue("LockTip2", unlockArg);
			}
			else
			{
				this.LockTip = global::LanguageManager.GetValue("LockTip", unlockArg);
			}
		}
		else if (this.STStateId == 1)
		{
			this.LockTip = global::LanguageManager.GetValue("TankUnlocked");
		}
		this.GetWeaponAndProp();
	}

	/// <summary>
	/// Adds one model when index equals the current count, then returns the row at index. GetAttr
	/// calls it with indices rising from 0, so each call adds at most the next missing row and
	/// existing rows are reused.
	/// </summary>
	private global::GarageAttrModel CreateOrGet(int index)
	{
		if (index >= this.AttrList.Count)
		{
			global::GarageAttrModel model = new global::GarageAttrModel();
			this.AttrList.Add(model);
		}
		return this.AttrList.GetItem(index);
	}

	/// <summary>
	/// Uses reflection to read the public instance field of TankAttr whose name matches the enum
	/// member, so TankAttrType.HP reads attr.HP. It returns 0 when no such field exists, and a
	/// matching field must hold a float for the unboxing cast to succeed.
	/// </summary>
	private float GetAttrValue(global::TankAttrType t, global::TankAttr attr)
	{
		float value = 0f;
		global::System.Reflection.FieldInfo field = typeof(global::TankAttr).GetField(t.ToString(), global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public);
		if (field != null)
		{
			value = (float)field.GetValue(attr);
		}
		return value;
	}

	private void GetAttr()
	{
		global::TankAttr primitiveAttr = global::TankAttrMgr.Inst.CalcTankPrimitiveAttr(this.tankId);
		global::TankAttr finalAttr = global::TankAttrMgr.Inst.CalcTankFinalAttr(this.tankId, -1, -1, -1, -100);
		// attrList fixes which attributes appear and in what order, and row i of AttrList shows
		// attrList[i].
		int count = this.attrList.Count;
		for (int i = 0; i < count; i++)
		{
			global::TankAttrType attrType = this.attrList[i];
			global::GarageAttrModel model = this.CreateOrGet(i);
			model.attrType = attrType;
			model.AttrName = global::LocalizeUtils.GetGarageAttrName(attrType);
			model.Icon = global::UIDataUtils.GetGarageAttrIcon(attrType);
			float maxValue = global::CfgDataCollection.GetTankAttrCfgData(true).GetAttrDisplayMaxValue(attrType);
			model.Val = this.GetAttrValue(attrType, finalAttr);
			float baseValue = this.GetAttrValue(attrType, primitiveAttr);
			// The larger value goes into Progress and the smaller into BaseProgress, and the
			// background sprite tells which one is the base. With a maximum of 200, a base of 100
			// and a final of 150 give Progress 0.75, BaseProgress 0.5 and Pb_Small_02. A final of
			// 80 gives Progress 0.5, BaseProgress 0.4 and Pb_Small_03. Equal values take the else
			// branch.
			if (baseValue > model.Val)
			{
				model.Progress = baseValue / maxValue;
				model.BaseProgress = model.Val / maxValue;
				model.BgIcon = "Pb_Small_03";
			}
			else
			{
				model.Progress = model.Val / maxValue;
				model.BaseProgress = baseValue / maxValue;
				model.BgIcon = "Pb_Small_02";
			}
		}
	}

	/// <summary>
	/// Fills the weapon slot from the active weapon for the tank's type, and the prop slot from the
	/// list of equipped props.
	/// </summary>
	private void GetWeaponAndProp()
	{
		global::IWeaponProfile weaponProfile = global::ProfileMgr.WeaponProfile;
		global::TankType tankType = global::MonoSingleton<global::TankInfoManager>.Inst.GetTankType(this.tankId);
		int weaponId = weaponProfile.GetActiveWeapon(tankType);
		this.WeaponFEquiped = true;
		this.WeaponFIcon = global::UIDataUtils.GetWeaponIconName(tankType.ToString(), weaponId);
		int weaponAmount = weaponProfile.GetWeaponAmount(tankType, weaponId);
		int maxNum = 99999999;
		// Weapon id 0 shows the localized Infinity text. Other amounts show as digits up to
		// 99999999 and as 99999999+ above that, so 100000000 shows 99999999+.
		this.WeaponFNum = weaponId == 0 ? global::LanguageManager.GetValue("Infinity") : (weaponAmount <= maxNum ? weaponAmount.ToString() : string.Format("{0}+", maxNum));
		global::IPropProfile propProfile = global::ProfileMgr.PropProfile;
		global::IPropCfgData propCfgData = global::CfgDataCollection.GetPropCfgData(true);
		global::System.Collections.Generic.List<int> equipedProps = propProfile.GetEquipedProp();
		// Reset before the scan so the slot shows empty unless a TankProp is found; when several
		// equipped props are TankProps, the last one in the list sets the icon and the count.
		this.PropFEquiped = false;
		if (equipedProps.Count > 0)
		{
			foreach (int propId in equipedProps)
			{
				global::PropCfgItem propItem = propCfgData.GetPropCfgItem(propId);
				if (propItem.propType == global::PropType.TankProp)
				{
					this.PropFIcon = global::UIDataUtils.GetPropIconName(propId);
					this.PropFEquiped = true;
					int propAmount = global::ProfileMgr.PropProfile.GetPropAmount(propId);
					this.PropFNum = propAmount <= maxNum ? propAmount.ToString() : string.Format("{0}+", maxNum);
				}
			}
		}
		else
		{
			// Only an empty list clears the count text.
			this.PropFNum = string.Empty;
		}
	}

	/// <summary>
	/// Listener for UserProfileUpdate, which reloads from the garage's current tank id rather than
	/// from the cached tankId.
	/// </summary>
	private void RefreshNData()
	{
		int currentTankId = global::MonoSingleton<global::TankGarage>.Inst.CurrentTankId;
		this.GetNData(currentTankId);
	}

	/// <summary>
	/// Listener for SwitchEquip, which refreshes the attribute bars and the weapon and prop slots
	/// without reloading the name, state or stamina.
	/// </summary>
	private void OnResponseSwitchEquip()
	{
		this.GetAttr();
		this.GetWeaponAndProp();
	}

	public override void OnCreate()
	{
		// This is the only place in the class that sets ShowAttr.
		this.ShowAttr = true;
	}

	public override void OnBringIn()
	{
		// OnDismiss removes each listener added here with a new delegate to the same method, and
		// C# delegate equality matches it.
		global::Messenger<int>.AddListener("SwitchTankInGarage", new global::Messegers.Callback<int>(this.GetNData));
		global::Messenger.AddListener("UserProfileUpdate", new global::Messegers.Callback(this.RefreshNData));
		global::Messenger.AddListener("SwitchEquip", new global::Messegers.Callback(this.OnResponseSwitchEquip));
		this.tankId = global::MonoSingleton<global::TankGarage>.Inst.CurrentTankId;
		this.GetNData(this.tankId);
		// During a tutorial the index is reset to 0, and the next check turns it into 1, so the
		// tutorial opens Garage_TankPage.
		if (global::TutorialMgr.Inst.IsWork)
		{
			this.ActiveIndex = 0;
		}
		if (this.ActiveIndex == 0)
		{
			this.ActiveIndex = 1;
		}
		this.ShowTabPage(this._tabPageNames[this.ActiveIndex], null);
		// Calls RefreshPerSec by name right away, then every second until CancelInvoke in
		// OnDismiss stops it.
		base.InvokeRepeating("RefreshPerSec", 0f, 1f);
	}

	public override void OnDismiss()
	{
		base.CancelInvoke();
		global::Messenger.RemoveListener("UserProfileUpdate", new global::Messegers.Callback(this.RefreshNData));
		global::Messenger<int>.RemoveListener("SwitchTankInGarage", new global::Messegers.Callback<int>(this.GetNData));
		global::Messenger.RemoveListener("SwitchEquip", new global::Messegers.Callback(this.OnResponseSwitchEquip));
		// Inst is used only when Exist reports the manager. After OnTapHide has opened the share
		// page, the coat preview and tank selection are kept; any other exit clears both flags.
		if (global::MonoSingleton<global::TankInfoManager>.Exist())
		{
			if (!global::MonoSingleton<global::TankInfoManager>.Inst.enterSharePage)
			{
				global::MonoSingleton<global::TankInfoManager>.Inst.keepCoatPreview = false;
				global::MonoSingleton<global::TankInfoManager>.Inst.keepTankSelect = false;
			}
			else
			{
				global::MonoSingleton<global::TankInfoManager>.Inst.keepCoatPreview = true;
				global::MonoSingleton<global::TankInfoManager>.Inst.keepTankSelect = true;
			}
		}
		base.OnDismiss();
	}

	/// <summary>
	/// param[0] is the tab index. Index 4, Garage_EquipPage, also reads param[1] as an int and
	/// passes it on with tankId. A null or empty param does nothing.
	/// </summary>
	public void TogglePage(global::System.Object[] param)
	{
		if (param != null && param.Length > 0)
		{
			this.ActiveIndex = (int)param[0];
			if (this.ActiveIndex == 4)
			{
				int index = (int)param[1];
				this.ShowTabPage(this._tabPageNames[this.ActiveIndex], global::PageParam.Hash(new object[] { "index", index, "tankId", this.tankId }));
			}
			else
			{
				this.ShowTabPage(this._tabPageNames[this.ActiveIndex], null);
			}
		}
	}

	public override global::AbstractPage ShowTabPage(global::System.String pageName, global::PageParam param = null)
	{
		// These two tabs move the free camera pivot to x 0.2 before the base class shows the page,
		// and other tabs leave the pivot as it was.
		if (pageName == "Garage_TankPage" || pageName == "Garage_SubassemblyPage")
		{
			global::MonoSingleton<global::FreeCamera>.Inst.SetPivotX(0.2f);
		}
		return base.ShowTabPage(pageName, param);
	}

	/// <summary>
	/// Sets enterSharePage before showing the share page, so that OnDismiss keeps the coat preview
	/// and tank selection.
	/// </summary>
	public void OnTapHide()
	{
		global::MonoSingleton<global::TankInfoManager>.Inst.enterSharePage = true;
		global::MonoSingleton<global::TankInfoManager>.Inst.keepCoatPreview = true;
		global::PageMgr.ShowBasePage("SharePage", null);
	}

	public void OnTapStamina()
	{
		global::PageMgr.ShowPopPage("PopPage_Stamina", global::PageParam.Hash(new object[] { "tankId", this.tankId }));
	}

	/// <summary>
	/// Writes the bound stamina only when it differs, so the view is not set again each second when
	/// nothing has changed.
	/// </summary>
	private void RefreshPerSec()
	{
		float nextTime = 0f;
		int stamina = global::ProfileMgr.TankStaminaProfile.GetStaminaPoint(this.tankId, out nextTime);
		if (stamina != this.STStamina)
		{
			this.STStamina = stamina;
		}
	}

	private int tankId;

	/// <summary>
	/// Entries are addressed by ActiveIndex, and slot 0 holds an empty name, so the real tabs start
	/// at index 1.
	/// </summary>
	private readonly global::System.Collections.Generic.List<global::System.String> _tabPageNames = new global::System.Collections.Generic.List<global::System.String>
	{
		string.Empty,
		"Garage_TankPage",
		"Garage_SubassemblyPage",
		"Garage_RefitPage",
		"Garage_EquipPage"
	};

	private readonly global::UIBinding.IntProperty _privateActiveIndexProperty = new global::UIBinding.IntProperty();

	private global::UIBinding.IntProperty _privateSTStateIdProperty = new global::UIBinding.IntProperty();

	private global::UIBinding.Property<global::System.String> _privateSTNameProperty = new global::UIBinding.Property<global::System.String>();

	private readonly global::UIBinding.Property<global::System.String> _privateSTBottomSpriteProperty = new global::UIBinding.Property<global::System.String>();

	private global::UIBinding.Property<global::System.String> _privateSTRarityProperty = new global::UIBinding.Property<global::System.String>();

	private global::UIBinding.Property<global::System.String> _privateSTTypeProperty = new global::UIBinding.Property<global::System.String>();

	private readonly global::UIBinding.Property<global::System.String> _privateSTTypeIconProperty = new global::UIBinding.Property<global::System.String>();

	private global::UIBinding.IntProperty _privateSTStaminaProperty = new global::UIBinding.IntProperty();

	private global::UIBinding.Property<global::System.String> _privateStaminaLabelProperty = new global::UIBinding.Property<global::System.String>();

	private global::UIBinding.Property<global::System.String> _privateLockTipProperty = new global::UIBinding.Property<global::System.String>();

	private global::UIBinding.BoolProperty _privateWeaponFEquipedProperty = new global::UIBinding.BoolProperty();

	private global::UIBinding.Property<global::System.String> _privateWeaponFIconProperty = new global::UIBinding.Property<global::System.String>();

	private global::UIBinding.Property<global::System.String> _privateWeaponFNumProperty = new global::UIBinding.Property<global::System.String>();

	private global::UIBinding.BoolProperty _privatePropFEquipedProperty = new global::UIBinding.BoolProperty();

	private global::UIBinding.Property<global::System.String> _privatePropFIconProperty = new global::UIBinding.Property<global::System.String>();

	private global::UIBinding.Property<global::System.String> _privatePropFNumProperty = new global::UIBinding.Property<global::System.String>();

	private global::UIBinding.BoolProperty _privateShowAttrProperty = new global::UIBinding.BoolProperty();

	private readonly global::UIBinding.Collection<global::GarageAttrModel> _privateAttrList = new global::UIBinding.Collection<global::GarageAttrModel>();

	/// <summary>
	/// Five attributes shown as rows in this order; each name must match a public float field of
	/// TankAttr, or GetAttrValue shows 0.
	/// </summary>
	private global::System.Collections.Generic.List<global::TankAttrType> attrList = new global::System.Collections.Generic.List<global::TankAttrType>
	{
		global::TankAttrType.Damage,
		global::TankAttrType.HP,
		global::TankAttrType.RateOfFire,
		global::TankAttrType.MaxSpeed,
		global::TankAttrType.MaxAngularVelocity
	};
}
