/*
 * Builds and keeps current the bound data for a store page of gift bags: novice, lucky, team
 * supply, holiday, push-tank, league and holiday tank packages, each with an item collection and
 * usually an open flag. OnCreate fills the collections once from config and profile data and
 * decides which sections start open. OnBringIn optionally scrolls to the push-tank section,
 * subscribes Refalsh to "UserProfileUpdate", runs it once and starts RefreshPerSec every second.
 * OnDismiss stops the repeat and removes the listener. Refalsh re-reads purchase and config state
 * into the items already created, while RefreshPerSec only rewrites countdown text and closes
 * sections whose time has run out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Public properties only forward to the private UIBinding fields below: bool and string properties
/// go through GetValue/SetValue on BoolProperty or Property&lt;string&gt;, and collection
/// properties return the same readonly instances, so callers add to or edit those shared
/// collections.
/// </summary>
public class Store_GiftBagPage : AbstractPage
{
	private readonly Collection<LuckyGiftItem> _privateLuckyGiftList = new Collection<LuckyGiftItem>();

	private readonly Collection<TeamSupplyPackageItem> _privateTeamSupplyPackageList = new Collection<TeamSupplyPackageItem>();

	/// <summary>
	/// Mirrors UserProfile.Inst.InTeam, copied in by OnRefresh.
	/// </summary>
	private readonly BoolProperty _privateInTeamProperty = new BoolProperty();

	private readonly Collection<HolidayPackageItem> _privateHolidayPackage = new Collection<HolidayPackageItem>();

	private readonly Collection<PushTankItem> _privatePushTank = new Collection<PushTankItem>();

	private readonly Collection<LeagueItem> _privateLeague = new Collection<LeagueItem>();

	/// <summary>
	/// Formatted time left in the active festival, rewritten on every RefreshPerSec tick while the
	/// holiday section is open.
	/// </summary>
	private readonly UIBinding.Property<string> _privateHolidayOpenDateProperty = new UIBinding.Property<string>();

	private readonly UIBinding.Property<string> _privateHolidayGiftTitleProperty = new UIBinding.Property<string>();

	private readonly BoolProperty _privateHolidayPackageIsOpenProperty = new BoolProperty();

	private readonly BoolProperty _privatePushTankOpenProperty = new BoolProperty();

	private readonly BoolProperty _privateLeagueOpenProperty = new BoolProperty();

	private readonly Collection<NoviceGiftItem> _privateNoviceGift = new Collection<NoviceGiftItem>();

	private readonly BoolProperty _privateNoviceGiftOpenProperty = new BoolProperty();

	private readonly BoolProperty _privateHolidayTankPackageOpenProperty = new BoolProperty();

	private readonly UIBinding.Property<string> _privateHolidayTankPackageTitleProperty = new UIBinding.Property<string>();

	private readonly Collection<PushTankItemRe> _privateHolidayTankPackage = new Collection<PushTankItemRe>();

	/// <summary>
	/// scroll and pushTankTrans are used only by OnBringIn when the "pushTank" parameter is
	/// present; if either is null, no scrolling happens.
	/// </summary>
	public ScrollRect scroll;

	public RectTransform pushTankTrans;

	public Collection<LuckyGiftItem> LuckyGiftList
	{
		get
		{
			return this._privateLuckyGiftList;
		}
	}

	public Collection<TeamSupplyPackageItem> TeamSupplyPackageList
	{
		get
		{
			return this._privateTeamSupplyPackageList;
		}
	}

	public bool InTeam
	{
		get
		{
			return this._privateInTeamProperty.GetValue();
		}
		set
		{
			this._privateInTeamProperty.SetValue(value);
		}
	}

	public Collection<HolidayPackageItem> HolidayPackage
	{
		get
		{
			return this._privateHolidayPackage;
		}
	}

	public Collection<PushTankItem> PushTank
	{
		get
		{
			return this._privatePushTank;
		}
	}

	public Collection<LeagueItem> League
	{
		get
		{
			return this._privateLeague;
		}
	}

	public string HolidayOpenDate
	{
		get
		{
			return this._privateHolidayOpenDateProperty.GetValue();
		}
		set
		{
			this._privateHolidayOpenDateProperty.SetValue(value);
		}
	}

	public string HolidayGiftTitle
	{
		get
		{
			return this._privateHolidayGiftTitleProperty.GetValue();
		}
		set
		{
			this._privateHolidayGiftTitleProperty.SetValue(value);
		}
	}

	public bool HolidayPackageIsOpen
	{
		get
		{
			return this._privateHolidayPackageIsOpenProperty.GetValue();
		}
		set
		{
			this._privateHolidayPackageIsOpenProperty.SetValue(value);
		}
	}

	public bool PushTankOpen
	{
		get
		{
			return this._privatePushTankOpenProperty.GetValue();
		}
		set
		{
			this._privatePushTankOpenProperty.SetValue(value);
		}
	}

	public bool LeagueOpen
	{
		get
		{
			return this._privateLeagueOpenProperty.GetValue();
		}
		set
		{
			this._privateLeagueOpenProperty.SetValue(value);
		}
	}

	public Collection<NoviceGiftItem> NoviceGift
	{
		get
		{
			return this._privateNoviceGift;
		}
	}

	public bool NoviceGiftOpen
	{
		get
		{
			return this._privateNoviceGiftOpenProperty.GetValue();
		}
		set
		{
			this._privateNoviceGiftOpenProperty.SetValue(value);
		}
	}

	public bool HolidayTankPackageOpen
	{
		get
		{
			return this._privateHolidayTankPackageOpenProperty.GetValue();
		}
		set
		{
			this._privateHolidayTankPackageOpenProperty.SetValue(value);
		}
	}

	public string HolidayTankPackageTitle
	{
		get
		{
			return this._privateHolidayTankPackageTitleProperty.GetValue();
		}
		set
		{
			this._privateHolidayTankPackageTitleProperty.SetValue(value);
		}
	}

	public Collection<PushTankItemRe> HolidayTankPackage
	{
		get
		{
			return this._privateHolidayTankPackage;
		}
	}

	/// <summary>
	/// Decides each section's starting state and appends its items. Later refresh paths only update
	/// items created here, except that the first push-tank or league item is added if missing.
	/// </summary>
	public override void OnCreate()
	{
		// In the training camp the novice gift is hidden and no item is added, so NoviceGift stays
		// empty and the other novice paths have nothing to update.
		bool flag = TutorialMgr.Inst.IsInTrainingCamp();
		if (flag)
		{
			this.NoviceGiftOpen = false;
		}
		else
		{
			DateTime dateTime = this.NoviceGiftPushTime();
			// The novice window lasts three days from NoviceGiftPushTime. For example, a push time
			// at 12:00 on day 0 and a trusted now of 12:00 on day 2 leave one day, which is
			// positive, so the gift opens.
			TimeSpan timeSpan = dateTime.AddDays(3.0) - MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
			if (timeSpan.TotalSeconds > 0.0)
			{
				this.NoviceGiftOpen = true;
				// The first configured product of type XSLB supplies the price, scale, diamonds,
				// chest and product id of the single novice item.
				IAPProduct iAPProduct = (from p in CfgDataCollection.GetIapCfgData(true).GetIapProuductByDataType(DataType.XSLB)
				select p).FirstOrDefault<IAPProduct>();
				NoviceGiftItem noviceGiftItem = new NoviceGiftItem();
				noviceGiftItem.Scale = iAPProduct.scale;
				noviceGiftItem.Price = iAPProduct.price;
				// Counts as bought as soon as the XSLB purchase record for 1 reports any non-zero
				// count.
				noviceGiftItem.IsBuy = (ProfileMgr.IAPRecordProfile.GetTimes(DataType.XSLB, 1) != 0);
				noviceGiftItem.BuyTip = LanguageManager.GetValue("IsPurchase");
				// Countdown text is the "LeftIn" string, the language's separator space, then the
				// formatted span; every countdown on this page uses the same pattern.
				noviceGiftItem.RemainingTime = (LanguageManager.GetValue("LeftIn") + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + DataTimeEx.GetTimeStr(timeSpan));
				noviceGiftItem.ProductId = iAPProduct.productId;
				noviceGiftItem.Diamond = iAPProduct.ZS;
				noviceGiftItem.ChestName = LocalizeUtils.GetBattleChestName(iAPProduct.chestID);
				noviceGiftItem.ChestID = iAPProduct.chestID;
				this.NoviceGift.Add(noviceGiftItem);
			}
			else
			{
				this.NoviceGiftOpen = false;
			}
		}
		List<LuckyGiftItem> allLuckyGiftItem = CfgDataCollection.GetLuckyGiftCfgData(true).GetAllLuckyGiftItem();
		using (List<LuckyGiftItem>.Enumerator enumerator = allLuckyGiftItem.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				LuckyGiftItem current = enumerator.Current;
				// The config items themselves are given a fixed 427x325 icon size and a title from
				// the "ChestName_" key plus their ChestId, then added to the bound list.
				current.IconSize = new Vector3(427f, 325f, 0f);
				current.Title = LanguageManager.GetValue("ChestName_" + current.ChestId);
				this.LuckyGiftList.Add(current);
			}
		}
		// Team supply items come straight from the IAP config with no changes.
		List<TeamSupplyPackageItem> allTeamSupplyPackageItem = CfgDataCollection.GetIapCfgData(true).GetAllTeamSupplyPackageItem();
		using (List<TeamSupplyPackageItem>.Enumerator enumerator2 = allTeamSupplyPackageItem.GetEnumerator())
		{
			while (enumerator2.MoveNext())
			{
				TeamSupplyPackageItem current2 = enumerator2.Current;
				this.TeamSupplyPackageList.Add(current2);
			}
		}
		// GetActivePeriod gives the running festival or null; null keeps the whole holiday section
		// closed and empty.
		FestivalPackage festivalData = CfgDataCollection.GetEventsLimitCfgData(true).GetActivePeriod();
		if (festivalData != null)
		{
			this.HolidayPackageIsOpen = true;
			List<IAPProduct> list = CfgDataCollection.GetIapCfgData(true).GetIapProuductByDataType(DataType.JRLB);
			// Time left is start plus duration hours minus trusted now. For example, start 10:00,
			// duration 48 and now 12:00 the next day give 22 hours.
			TimeSpan timeLeft = festivalData.startTime.AddHours((double)festivalData.duration) - MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
			this.HolidayOpenDate = DataTimeEx.GetTimeStr(timeLeft);
			this.HolidayGiftTitle = LanguageManager.GetValue("SpecialGiftTitle_" + festivalData.tag);
			// Panel 3 festivals get an extra free, collectible item first, tracked in slot 7 of
			// FestivalGiftRecordProfile. IsBuy is that slot negated, so a true slot shows the item
			// as still available.
			if (festivalData.panel == 3)
			{
				HolidayPackageItem holidayPackageItem = new HolidayPackageItem();
				holidayPackageItem.item1 = "IAP_1";
				holidayPackageItem.Item1SubTitle = CfgDataCollection.GetMiscCfgData(true).JRLBDiamond.ToString();
				holidayPackageItem.Title = LanguageManager.GetValue("ZSAndJB");
				holidayPackageItem.item2 = "IAP_Gold_1";
				holidayPackageItem.Item2SubTitle = CfgDataCollection.GetMiscCfgData(true).JRLBGold.ToString();
				holidayPackageItem.Scale = 3;
				holidayPackageItem.index = 7;
				holidayPackageItem.LocalScale = 0.8f;
				holidayPackageItem.IsBuy = !ProfileMgr.FestivalGiftRecordProfile[7];
				holidayPackageItem.BuyTip = LanguageManager.GetValue("IsCollect");
				holidayPackageItem.Price = LanguageManager.GetValue("Free");
				holidayPackageItem.tag = festivalData.tag;
				// The item's 1-based position in HolidayPackage at the moment it is added is
				// combined with the festival's BKG: the free item gets 1, and the products that
				// follow get 2, 3 and so on.
				holidayPackageItem.BKG = festivalData.BKG + (this.HolidayPackage.Count + 1);
				this.HolidayPackage.Add(holidayPackageItem);
			}
			// Only JRLB products whose panel equals the active festival's panel are shown.
			IEnumerable<IAPProduct> source = from items in list
			where items.panel == festivalData.panel
			select items;
			foreach (IAPProduct current3 in source)
			{
				HolidayPackageItem holidayPackageItem2 = new HolidayPackageItem();
				holidayPackageItem2.ProductId = current3.productId;
				// Product items read their record slot by their own Index, with the same negation
				// as the free item.
				holidayPackageItem2.IsBuy = !ProfileMgr.FestivalGiftRecordProfile[current3.Index];
				holidayPackageItem2.BuyTip = LanguageManager.GetValue("IsPurchase");
				holidayPackageItem2.Price = current3.price;
				holidayPackageItem2.tag = festivalData.tag;
				holidayPackageItem2.BKG = festivalData.BKG + (this.HolidayPackage.Count + 1);
				holidayPackageItem2.item1 = "IAP_1";
				holidayPackageItem2.Item1SubTitle = current3.ZS.ToString();
				holidayPackageItem2.Scale = current3.scale;
				holidayPackageItem2.index = current3.Index;
				holidayPackageItem2.diamondAmout = current3.ZS;
				// A non-zero gold amount (JB) selects the diamonds-and-gold layout. Otherwise the
				// item shows diamonds plus a chest, and the player's league level is derived from
				// their current medal count.
				if (current3.JB != 0)
				{
					holidayPackageItem2.Title = LanguageManager.GetValue("ZSAndJB");
					holidayPackageItem2.item2 = "IAP_Gold_1";
					holidayPackageItem2.Item2SubTitle = current3.JB.ToString();
					holidayPackageItem2.LocalScale = 0.8f;
					holidayPackageItem2.HasChest = false;
					holidayPackageItem2.LeagueStr = string.Empty;
				}
				else
				{
					holidayPackageItem2.Title = LanguageManager.GetValue("ZSAndBX");
					holidayPackageItem2.item2 = UIDataUtils.GetBattleChestSpriteName(current3.chestID);
					holidayPackageItem2.Item2SubTitle = LanguageManager.GetValue("ChestName_" + current3.chestID);
					holidayPackageItem2.chestId = current3.chestID;
					holidayPackageItem2.LocalScale = 1.4f;
					holidayPackageItem2.HasChest = true;
					int medal = ProfileMgr.TankMedalProfile.GetMedal();
					holidayPackageItem2.leagueLevel = CfgDataCollection.GetLeagueCfgData(true).GetLevel(medal);
					holidayPackageItem2.LeagueStr = LocalizeUtils.GetLeagueTitle(holidayPackageItem2.leagueLevel);
				}
				this.HolidayPackage.Add(holidayPackageItem2);
			}
			// Set only after all items are added, so every item carries the final total. For
			// example, panel 3 with two matching products gives 3 on all of them.
			foreach (HolidayPackageItem current4 in this.HolidayPackage.Items)
			{
				current4.HolidayNum = this.HolidayPackage.Count;
			}
		}
		else
		{
			this.HolidayPackageIsOpen = false;
		}
		// Shows one push-tank item only when the profile says to show it; the empty item is then
		// filled by UpdateTankIAPData.
		if (ProfileMgr.PushTankProfile.IsShow())
		{
			this.PushTankOpen = true;
			this.PushTank.Add(new PushTankItem());
			this.UpdateTankIAPData();
		}
		else
		{
			this.PushTankOpen = false;
		}
		// Shown only when a festival tank package exists and reports IsActive; its product is
		// looked up by type JRTKLB and the package's index.
		FestivalTankPackage activeFestivalTankPackage = CfgDataCollection.GetEventsLimitCfgData(true).GetActiveFestivalTankPackage();
		if (activeFestivalTankPackage != null && activeFestivalTankPackage.IsActive)
		{
			IAPProduct iAPProduct2 = CfgDataCollection.GetIapCfgData(true).GetIapProduct(DataType.JRTKLB, activeFestivalTankPackage.index);
			this.HolidayTankPackageOpen = true;
			PushTankItemRe pushTankItemRe = new PushTankItemRe();
			pushTankItemRe.TankID = iAPProduct2.TankID;
			pushTankItemRe.Icon = UIDataUtils.GetTankBlueprintSpritePath(pushTankItemRe.TankID);
			pushTankItemRe.Title = LanguageManager.GetValue("recommendTank") + LocalizeUtils.GetTankName(pushTankItemRe.TankID);
			// A non-zero diamond amount (ZS) shows a diamond reward. Otherwise the reward is the
			// tank blueprint itself, with a background chosen by the tank's rarity and the LT
			// amount.
			if (iAPProduct2.ZS != 0)
			{
				pushTankItemRe.IsTank = false;
				pushTankItemRe.Icon2 = "IAP_1";
				pushTankItemRe.Amount = iAPProduct2.ZS;
			}
			else
			{
				pushTankItemRe.TankBKG = UIDataUtils.GetTankBlueprintBottomSpritePath(CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankRarity(pushTankItemRe.TankID));
				pushTankItemRe.Icon2 = pushTankItemRe.Icon;
				pushTankItemRe.Amount = iAPProduct2.LT;
				pushTankItemRe.IsTank = true;
			}
			pushTankItemRe.ProductID = iAPProduct2.productId;
			pushTankItemRe.Price = iAPProduct2.price;
			// Bought state comes from whether the tank is owned, not from a purchase record.
			pushTankItemRe.IsBuy = ProfileMgr.TankProfile.IsOwned(iAPProduct2.TankID);
			pushTankItemRe.Scale = iAPProduct2.scale;
			pushTankItemRe.Index = iAPProduct2.Index;
			pushTankItemRe.IconCoat = UIDataUtils.GetPaintingIconName(iAPProduct2.TZ);
			this.HolidayTankPackage.Add(pushTankItemRe);
		}
	}

	public override void OnRefresh()
	{
		if (UserProfile.Inst.InTeam)
		{
			this.InTeam = true;
		}
		else
		{
			this.InTeam = false;
		}
	}

	/// <summary>
	/// Ensures a first push-tank item exists and fills it from the config entry for the profile's
	/// current push tank. Clearing PushTankOpen does not stop the update. When no config entry
	/// matches, only TankID changes. Offer fields are rewritten only while IsBuy is false, and
	/// IsBuy is then re-read from tank ownership, so once the tank is owned the last offer shown is
	/// kept.
	/// </summary>
	public void UpdateTankIAPData()
	{
		if (!ProfileMgr.PushTankProfile.IsShow())
		{
			this.PushTankOpen = false;
		}
		if (this.PushTank.Count == 0)
		{
			this.PushTank.Add(new PushTankItem());
		}
		PushTankItem item = this.PushTank.GetItem(0);
		item.TankID = ProfileMgr.PushTankProfile.GetPushTankID();
		IAPProduct pushTankData = CfgDataCollection.GetIapCfgData(true).GetPushTankData(item.TankID);
		if (pushTankData != null)
		{
			item.Icon = UIDataUtils.GetTankBlueprintSpritePath(item.TankID);
			TimeSpan remainingTime = ProfileMgr.PushTankProfile.GetRemainingTime();
			item.RemainingTime = (LanguageManager.GetValue("LeftIn") + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + DataTimeEx.GetTimeStr(remainingTime));
			if (!item.IsBuy)
			{
				item.Title = LanguageManager.GetValue("recommendTank") + LocalizeUtils.GetTankName(item.TankID);
				// Same diamond-or-blueprint choice as the holiday tank item in OnCreate.
				if (pushTankData.ZS != 0)
				{
					item.IsTank = false;
					item.Icon2 = "IAP_1";
					item.Amount = pushTankData.ZS;
				}
				else
				{
					item.TankBKG = UIDataUtils.GetTankBlueprintBottomSpritePath(CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankRarity(item.TankID));
					item.Icon2 = item.Icon;
					item.Amount = pushTankData.LT;
					item.IsTank = true;
				}
				item.ProductID = pushTankData.productId;
				item.Price = pushTankData.price;
				item.IsBuy = ProfileMgr.TankProfile.IsOwned(item.TankID);
				item.Scale = pushTankData.scale;
				item.Index = pushTankData.Index;
			}
		}
	}

	/// <summary>
	/// Acts only when a holiday tank item exists and the section is open. It closes the section if
	/// the package is gone, otherwise it refreshes tag, countdown and title. It sets IsBuy when the
	/// tank becomes owned and never clears it.
	/// </summary>
	public void UpdateHolidayPushTankData()
	{
		int count = this.HolidayTankPackage.Count;
		if (count > 0 && this.HolidayTankPackageOpen)
		{
			FestivalTankPackage activeFestivalTankPackage = CfgDataCollection.GetEventsLimitCfgData(true).GetActiveFestivalTankPackage();
			if (activeFestivalTankPackage == null)
			{
				this.HolidayTankPackageOpen = false;
				return;
			}
			this.HolidayTankPackageTitle = LanguageManager.GetValue("TankPackageTitle_" + activeFestivalTankPackage.tag);
			foreach (PushTankItemRe current in this.HolidayTankPackage.Items)
			{
				current.Tag = activeFestivalTankPackage.tag;
				current.RemainingTime = (LanguageManager.GetValue("LeftIn") + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + DataTimeEx.GetTimeStr(activeFestivalTankPackage.TimeLeft));
				if (ProfileMgr.TankProfile.IsOwned(current.TankID))
				{
					current.IsBuy = true;
				}
			}
			TimeSpan timeLeft = activeFestivalTankPackage.TimeLeft;
			// Closes only on a negative span; a span of exactly zero stays open here, while
			// RefreshPerSec closes at zero because it requires more than zero seconds.
			if (timeLeft.Ticks < 0L)
			{
				this.HolidayTankPackageOpen = false;
			}
		}
	}

	/// <summary>
	/// Reuses the first League item or adds one if there is none, then fills it from the league IAP
	/// chosen by the profile's push index. When no product matches, the item keeps its earlier
	/// values.
	/// </summary>
	public void UpdateLeagueIAPData()
	{
		LeagueItem leagueItem = new LeagueItem();
		if (this.League.Count == 0)
		{
			leagueItem = new LeagueItem();
			this.League.Add(leagueItem);
		}
		else
		{
			leagueItem = this.League.GetItem(0);
		}
		IAPProduct pushLeagueIAP = CfgDataCollection.GetIapCfgData(true).GetPushLeagueIAP(ProfileMgr.PushLeagueIAP.GetPushIapIndex());
		if (pushLeagueIAP != null)
		{
			leagueItem.ProductID = pushLeagueIAP.productId;
			leagueItem.ChestID = pushLeagueIAP.chestID;
			leagueItem.Chest = UIDataUtils.GetBattleChestSpriteName(leagueItem.ChestID);
			leagueItem.ChestName = LocalizeUtils.GetBattleChestName(leagueItem.ChestID);
			leagueItem.Diamond = pushLeagueIAP.ZS;
			leagueItem.Gold = pushLeagueIAP.JB;
			leagueItem.IsBuy = ProfileMgr.PushLeagueIAP.IsBuyCurPackage;
			leagueItem.BuyTip = LanguageManager.GetValue("IsPurchase");
			leagueItem.Price = pushLeagueIAP.price;
			TimeSpan remainingTime = ProfileMgr.PushLeagueIAP.GetRemainingTime();
			leagueItem.RemainingTime = (LanguageManager.GetValue("LeftIn") + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + DataTimeEx.GetTimeStr(remainingTime));
			leagueItem.Scale = pushLeagueIAP.scale;
			// Title and subtitle come from the product's Index and are set only while the current
			// package is not bought.
			if (!leagueItem.IsBuy)
			{
				int index = pushLeagueIAP.Index;
				leagueItem.Title = LocalizeUtils.GetLeagueTitle(index);
				leagueItem.SubTitle = LocalizeUtils.GetLeagueName(index);
			}
		}
	}

	/// <summary>
	/// Items with a ProductId are paid products: they use their own record slot, a price looked up
	/// by product id and the "IsPurchase" tip. An item without one is the free panel-3 item: it
	/// uses slot 7, the "Free" price and the "IsCollect" tip.
	/// </summary>
	public void UpdateFestivalPackageData()
	{
		foreach (HolidayPackageItem current in this.HolidayPackage.Items)
		{
			current.IsBuy = ((!string.IsNullOrEmpty(current.ProductId)) ? (!ProfileMgr.FestivalGiftRecordProfile[current.index]) : (!ProfileMgr.FestivalGiftRecordProfile[7]));
			current.Price = ((!string.IsNullOrEmpty(current.ProductId)) ? CfgDataCollection.GetIapCfgData(true).GetIapProduct(current.ProductId).price : LanguageManager.GetValue("Free"));
			current.BuyTip = ((!string.IsNullOrEmpty(current.ProductId)) ? LanguageManager.GetValue("IsPurchase") : LanguageManager.GetValue("IsCollect"));
		}
	}

	public void UpdateNoviceGiftData()
	{
		// Closes the novice section once the three-day window has passed but never reopens it;
		// IsBuy only changes from false to true.
		DateTime dateTime = this.NoviceGiftPushTime();
		TimeSpan timeSpan = dateTime.AddDays(3.0) - MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
		if (timeSpan.TotalSeconds < 0.0)
		{
			this.NoviceGiftOpen = false;
		}
		else if (this.NoviceGift.Count > 0)
		{
			// Only updates the item OnCreate added; if the page opened in the training camp or
			// after expiry, the collection is empty and nothing is updated.
			NoviceGiftItem item = this.NoviceGift.GetItem(0);
			item.RemainingTime = (LanguageManager.GetValue("LeftIn") + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + DataTimeEx.GetTimeStr(timeSpan));
			if (ProfileMgr.IAPRecordProfile.GetTimes(DataType.XSLB, 1) >= 1)
			{
				item.IsBuy = true;
			}
		}
	}

	/// <summary>
	/// Callback for "UserProfileUpdate" and the first refresh on bring-in. The league section is
	/// opened and filled only here, since OnCreate adds no league item. The other sections are then
	/// updated in a fixed order.
	/// </summary>
	private void Refalsh()
	{
		if (ProfileMgr.PushLeagueIAP.IsShow())
		{
			this.LeagueOpen = true;
			this.UpdateLeagueIAPData();
		}
		else
		{
			this.LeagueOpen = false;
		}
		this.UpdateTankIAPData();
		this.UpdateFestivalPackageData();
		this.UpdateHolidayPushTankData();
		this.UpdateNoviceGiftData();
	}

	public override void OnBringIn()
	{
		// The "pushTank" parameter requests scrolling so the push-tank section is in view. With a
		// y of 300 and a content height of 1200, the normalized position is 1 - 0.25 = 0.75.
		if (this.Param.ContainsKey("pushTank"))
		{
			if (this.scroll != null && this.pushTankTrans != null)
			{
				float y = this.pushTankTrans.anchoredPosition.y;
				this.scroll.verticalNormalizedPosition = 1f - y / this.scroll.content.sizeDelta.y;
			}
			// Removing the key keeps later bring-ins from scrolling again unless it is passed
			// anew.
			this.Param.Remove("pushTank");
		}
		Messenger.AddListener("UserProfileUpdate", new Messegers.Callback(this.Refalsh));
		this.Refalsh();
		// The first tick runs at once (0 delay), then once per second until OnDismiss calls
		// CancelInvoke.
		base.InvokeRepeating("RefreshPerSec", 0f, 1f);
	}

	/// <summary>
	/// Undoes OnBringIn: stops the repeating RefreshPerSec and removes the profile-update listener.
	/// </summary>
	public override void OnDismiss()
	{
		base.CancelInvoke();
		Messenger.RemoveListener("UserProfileUpdate", new Messegers.Callback(this.Refalsh));
	}

	/// <summary>
	/// For each open section, rewrites the countdown text and closes the section once its remaining
	/// time is zero or less. Closed sections are never reopened here; only Refalsh or OnCreate can
	/// open them.
	/// </summary>
	private void RefreshPerSec()
	{
		if (this.PushTankOpen)
		{
			PushTankItem item = this.PushTank.GetItem(0);
			if (item != null)
			{
				TimeSpan remainingTime = ProfileMgr.PushTankProfile.GetRemainingTime();
				item.RemainingTime = (LanguageManager.GetValue("LeftIn") + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + DataTimeEx.GetTimeStr(remainingTime));
				this.PushTankOpen = (remainingTime.TotalSeconds > 0.0);
			}
		}
		if (this.HolidayTankPackageOpen)
		{
			// A missing item or a missing active package closes the holiday tank section.
			PushTankItemRe item2 = this.HolidayTankPackage.GetItem(0);
			FestivalTankPackage activeFestivalTankPackage = CfgDataCollection.GetEventsLimitCfgData(true).GetActiveFestivalTankPackage();
			if (item2 == null || activeFestivalTankPackage == null)
			{
				this.HolidayTankPackageOpen = false;
			}
			else
			{
				TimeSpan timeLeft = activeFestivalTankPackage.TimeLeft;
				item2.RemainingTime = (LanguageManager.GetValue("LeftIn") + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + DataTimeEx.GetTimeStr(timeLeft));
				this.HolidayTankPackageOpen = (timeLeft.TotalSeconds > 0.0);
			}
		}
		if (this.League.Count > 0 && this.LeagueOpen)
		{
			LeagueItem item3 = this.League.GetItem(0);
			TimeSpan remainingTime2 = ProfileMgr.PushLeagueIAP.GetRemainingTime();
			item3.RemainingTime = (LanguageManager.GetValue("LeftIn") + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + DataTimeEx.GetTimeStr(remainingTime2));
			this.LeagueOpen = (remainingTime2.TotalSeconds > 0.0);
		}
		// NoviceGiftOpen becomes true only in OnCreate, and only together with adding the item, so
		// the first item exists whenever this branch runs.
		if (this.NoviceGiftOpen)
		{
			NoviceGiftItem item4 = this.NoviceGift.GetItem(0);
			DateTime dateTime = this.NoviceGiftPushTime();
			TimeSpan timeSpan = dateTime.AddDays(3.0) - MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
			item4.RemainingTime = (LanguageManager.GetValue("LeftIn") + MonoSingleton<LanguageManager>.Inst.GetLanguageSpace() + DataTimeEx.GetTimeStr(timeSpan));
			this.NoviceGiftOpen = (timeSpan.TotalSeconds > 0.0);
		}
		// Handled last, so the early return when the festival ends skips nothing else in the tick.
		if (this.HolidayPackageIsOpen)
		{
			FestivalPackage activePeriod = CfgDataCollection.GetEventsLimitCfgData(true).GetActivePeriod();
			if (activePeriod == null)
			{
				this.HolidayPackageIsOpen = false;
				return;
			}
			TimeSpan timeLeft2 = activePeriod.startTime.AddHours((double)activePeriod.duration) - MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
			this.HolidayOpenDate = DataTimeEx.GetTimeStr(timeLeft2);
			this.HolidayPackageIsOpen = (timeLeft2.TotalSeconds > 0.0);
		}
	}

	/// <summary>
	/// The novice window starts at account creation, unless a positive training camp finish
	/// timestamp is recorded; that timestamp is then converted to trusted client time and used
	/// instead.
	/// </summary>
	public DateTime NoviceGiftPushTime()
	{
		DateTime dateTime = UserProfile.Inst.CreateDate;
		double trainingCampFinishTime = ProfileMgr.BattleRecordProfile.TrainingCampFinishTime;
		if (trainingCampFinishTime > 0.0)
		{
			dateTime = MonoSingleton<TimeManager>.Inst.TimestampToClientTrustyTime(trainingCampFinishTime);
		}
		return dateTime;
	}
}
