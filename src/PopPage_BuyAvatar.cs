/*
 * Shows a popup for buying one avatar: its icon, name, price and, for timed or VIP avatars, a
 * countdown that ticks every second. OnBringIn takes the avatar id from Param, Refresh fills the
 * bindable properties from the avatar config and the player's wallet, and InvokeRepeating then
 * calls RefreshPerSec once a second until the time runs out or the page is dismissed. Each public
 * property stores its value in a private Property, IntProperty or BoolProperty holder. OnTapBuy
 * relies on MoneyEnough and CanBuy, which Refresh and RefreshPerSec set, before it sends the
 * purchase request.
 */
using LeanCloud;
using System.Collections.Generic;
using System.IO;
using UIBinding;
using UnityEngine;

public class PopPage_BuyAvatar : AbstractPage
{

		// <property name="Title" region="generated property code">
		private readonly Property<string> _privateTitleProperty = new Property<string>();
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
	// </property>
	// <property name="Icon" region="generated property code">
		private readonly Property<string> _privateIconProperty = new Property<string>();
	public string Icon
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
	// </property>
	// <property name="BottomIcon" region="generated property code">
		private readonly Property<string> _privateBottomIconProperty = new Property<string>();
	public string BottomIcon
	{
		get
		{
			return _privateBottomIconProperty.GetValue();
		}
		set
		{
			_privateBottomIconProperty.SetValue(value);
		}
	}
	// </property>
	// <property name="CostIcon" region="generated property code">
		private readonly Property<string> _privateCostIconProperty = new Property<string>();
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
	// </property>
	// <property name="CostValue" region="generated property code">
		private readonly IntProperty _privateCostValueProperty = new IntProperty();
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
	// </property>
	// <property name="MoneyEnough" region="generated property code">
		private readonly BoolProperty _privateMoneyEnoughProperty = new BoolProperty();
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
	// </property>

	// <property name="CanBuy" region="generated property code">
		private readonly BoolProperty _privateCanBuyProperty = new BoolProperty();
	public bool CanBuy
	{
		get
		{
			return _privateCanBuyProperty.GetValue();
		}
		set
		{
			_privateCanBuyProperty.SetValue(value);
		}
	}
	// </property>

	// <property name="AvatarName" region="generated property code">
		private readonly Property<string> _privateAvatarNameProperty = new Property<string>();
	public string AvatarName
	{
		get
		{
			return _privateAvatarNameProperty.GetValue();
		}
		set
		{
			_privateAvatarNameProperty.SetValue(value);
		}
	}
	// </property>

	// <property name="LeftTime" region="generated property code">
		private readonly Property<string> _privateLeftTimeProperty = new Property<string>();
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
	// </property>

		//----------------------------------------------------------------------

		// <field name="id" region="for bindable field">
	private string id;
		// <field name="cost" region="for bindable field">
	private Cost cost;
                 /// <summary>
                 /// Remaining time, recomputed on each tick by RefreshPerSec; once it is zero or
                 /// less, buying is disabled.
                 /// </summary>
                 private double leftTime;
                   private AvatarType avatarType;
                    /// <summary>
                    /// Expiry read from the avatar info; only Timed avatars use it to compute
                    /// leftTime.
                    /// </summary>
                    private double endAt;
	// </field>

	private string GetSubTitle(string id)
		{
				// Switches on the avatarType field, not on the id argument, so Refresh must set
				// avatarType first; any type not listed returns an empty string.
				switch (avatarType)
				{
					case AvatarType.Free:
						return LanguageManager.GetValue("Default");
					case AvatarType.Charge:
						return LanguageManager.GetValue("OfficerAvatar");
					case AvatarType.Flag:
						return LanguageManager.GetValue("FlagAvatar");
					case AvatarType.Vip:
						return LanguageManager.GetValue("VipAvatar");
					case AvatarType.Timed:
						 return LocalizeUtils.GetAvatarDetail(id);
				
				}
				return string.Empty;
		}

		/// <summary>
		/// Needs id to be set first; OnBringIn assigns it just before calling this.
		/// </summary>
		private void Refresh()
		{
				Title = string.Format("{0}", LanguageManager.GetValue("Avatar"));
				Icon = UIDataUtils.GetAvatarIcon(id);

				// Cost is kept in a field because OnTapBuy reuses it for analytics and for the
				// lack-of-resource warning.
				cost = CfgDataCollection.GetAvatarCfgData(true).GetPrice(id);
				CostIcon = UIDataUtils.GetCurrencySprite(cost.CostType);
				CostValue = cost.Value;
				// MoneyEnough is computed only here, when the page opens, and is not checked again
				// when the buy button is tapped.
				MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(cost);
				
				var info = CfgDataCollection.GetAvatarCfgData(true).GetAvatarInfo(id);

				
				// Has to come before GetSubTitle on the AvatarName line, which reads this field.
				avatarType = info.type;
				endAt = info.endAt;
		
				// LeftTime starts empty and CanBuy starts true; only the countdown in
				// RefreshPerSec can fill LeftTime or clear CanBuy.
				LeftTime=string.Empty;
				AvatarName = GetSubTitle(id);
				CanBuy = true;
				
				BottomIcon = UIDataUtils.GetAvatarBottomIcon(info.type);			
		}
		private void RefreshPerSec()
		{
				// For other avatar types the repeating call keeps running but does nothing on each
				// tick.
				if(avatarType==AvatarType.Timed || avatarType==AvatarType.Vip)
				{
						// Timed avatars count down to endAt; for example, endAt 1000 with the
						// current time at 940 gives 60. VIP avatars use the player's remaining VIP
						// time instead.
						leftTime = avatarType == AvatarType.Timed ? endAt - MonoSingleton<TimeManager>.Inst.ClientTrustyNowTimeUnix : ProfileMgr.VipProfile.GetLeftTime() ;
						if(leftTime>0)
						{
							if(avatarType == AvatarType.Timed)
							{
							LeftTime=string.Format("{0}{1}{2}{3}", LanguageManager.GetValue("EndIn"),LanguageManager.GetValue(":"), MonoSingleton<LanguageManager>.Inst.GetLanguageSpace(), TimeFormatter.FormatTime(leftTime,TimeFormatter.TimeUnitType.t1));
							}else
							{
							LeftTime=string.Format("{0}{1}{2}", LanguageManager.GetValue("VIPRemaining"), MonoSingleton<LanguageManager>.Inst.GetLanguageSpace(), TimeFormatter.FormatTime(leftTime,TimeFormatter.TimeUnitType.t1));
							}
						}else
						{
						     LeftTime=string.Empty;
							 CanBuy=false;
							 // CancelInvoke with no arguments stops every invoke on this
							 // component, so the countdown ends once it reaches zero.
							 this.CancelInvoke();
						}
						
				}
		}
		//----------------------------------------------------------------------

		public override void OnBringIn()
		{
				// With no avatarId, nothing is refreshed and no countdown starts.
				if (Param.ContainsKey("avatarId"))
				{
						id = (string)Param["avatarId"];
						Refresh();

						// A zero delay makes the first tick run at once, so the countdown appears
						// without a one-second gap.
						this.InvokeRepeating("RefreshPerSec", 0, 1f);
				}
		}

		//----------------------------------------------------------------------

		public override void OnCreate()
		{
	
		}

		//----------------------------------------------------------------------

		public override void OnDismiss()
		{

				// Stops the countdown before the page closes; removing avatarId afterwards means a
				// later open without an id will not reuse this one.
				this.CancelInvoke();
				base.OnDismiss ();
				if (Param.ContainsKey("avatarId"))
				{
						Param.Remove("avatarId");
				}
		}

		
		//----------------------------------------------------------------------

		public void OnTapBuy()
		{
			if(MoneyEnough)
			{
				if(CanBuy)
				{
				// The request sends only the avatar id; the page hides right away, without waiting
				// for a reply.
				MonoSingleton<Server>.Inst.HandRequest("PurchaseAvatar", new object[]{id});
				
				// The analytics key is the enum's name joined directly to the id.
				GameAnalysis.Consume(avatarType+id, GameAnalysis.ConsumeType.购买头像, cost);
				Hide();
				}else
				{
				// CanBuy can only become false for Timed or Vip avatars, so these two tips cover
				// every case that reaches this branch.
				if(avatarType == AvatarType.Timed)
					MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("FestivalOut"), Color.white);
				else if(avatarType == AvatarType.Vip)
					MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("RequireVipTip"), Color.white);
				}
			}else
			{
				// Shown when the wallet could not cover the price at the time Refresh ran, and
				// uses the cost's currency type.
				PageHepler.WarnLackRes(cost.CostType , PageName, null);
			}
		}

		//----------------------------------------------------------------------

		public void OnTapClose()
		{
				Hide();
		}

		//----------------------------------------------------------------------
}
