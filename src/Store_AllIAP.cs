/*
 * Fills the store page's model with purchasable packages read from the IAP configuration, and
 * keeps the weekly and monthly card entries in step with the player's card profiles. OnCreate
 * builds the lists: diamond packs, the novice gift, tank offers, league packs, team supply packs,
 * cards, holiday packs and holiday tank offers. It combines config values with localized text,
 * sprite names and ownership from ProfileMgr. OnBringIn subscribes UpdataCard to
 * "UserProfileUpdate" and runs it at once, and OnDismiss unsubscribes it. Each method first checks
 * its static DelegateBridge field and, when one is set, hands the call to it instead of running
 * its own body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XLua;
using UIBinding;

public class Store_AllIAP : AbstractPage<Store_AllIAPModel>
{
	/// <summary>
	/// One slot per method; null means the C# body runs. The fields are static, so a replacement
	/// applies to every instance of the page.
	/// </summary>
	private static DelegateBridge _c__Hotfix0_ctor;
	private static DelegateBridge __Hotfix0_OnBringIn;
	private static DelegateBridge __Hotfix0_OnDismiss;
	private static DelegateBridge __Hotfix0_OnCreate;
	private static DelegateBridge __Hotfix0_UpdataCard;

	public Store_AllIAP()
	{
		DelegateBridge hotfix = _c__Hotfix0_ctor;
		bool flag = hotfix != null;
		if (flag)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
	}

	public override void OnBringIn()
	{
		DelegateBridge hotfix = __Hotfix0_OnBringIn;
		bool flag = hotfix != null;
		if (flag)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			// Subscribing before the first UpdataCard call means later profile updates are also
			// applied. OnDismiss must remove the same handler, or each later bring-in would add
			// another copy.
			Messenger.AddListener("UserProfileUpdate", new Messegers.Callback(UpdataCard));
			UpdataCard();
		}
	}

	public override void OnDismiss()
	{
		DelegateBridge hotfix = __Hotfix0_OnDismiss;
		bool flag = hotfix != null;
		if (flag)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			// A new delegate over the same instance method compares equal to the one added in
			// OnBringIn, so this removes that subscription.
			Messenger.RemoveListener("UserProfileUpdate", new Messegers.Callback(UpdataCard));
		}
	}

	public override void OnCreate()
	{
		DelegateBridge hotfix = __Hotfix0_OnCreate;
		bool flag = hotfix != null;
		if (flag)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			// Config entries are appended to the model lists without clearing them, so calling
			// OnCreate again would add them a second time.
			List<IapItem> list = CfgDataCollection.GetIapCfgData(true).GetAllDiamondPackage();
			foreach (IapItem current in list)
			{
				StandardModel.StoreDiamondList.Add(current);
			}
			// Only the first product of the novice gift type is used. Its chest ID supplies both
			// the stored ID and the localized chest name.
			IAPProduct iAPProduct = CfgDataCollection.GetIapCfgData(true).GetIapProuductByDataType(DataType.XSLB).FirstOrDefault<IAPProduct>();
			NoviceGiftItem noviceGiftItem = new NoviceGiftItem();
			noviceGiftItem.Scale = iAPProduct.scale;
			noviceGiftItem.Price = iAPProduct.price;
			noviceGiftItem.ProductId = iAPProduct.productId;
			noviceGiftItem.Diamond = iAPProduct.ZS;
			noviceGiftItem.ChestName = LocalizeUtils.GetBattleChestName(iAPProduct.chestID);
			noviceGiftItem.ChestID = iAPProduct.chestID;
			StandardModel.NoviceGift.Add(noviceGiftItem);
			List<IAPProduct> iapProuductByDataType = CfgDataCollection.GetIapCfgData(true).GetIapProuductByDataType(DataType.TKLB);
			foreach (IAPProduct current2 in iapProuductByDataType)
			{
				PushTankItem pushTankItem = new PushTankItem();
				pushTankItem.TankID = current2.TankID;
				pushTankItem.Icon = UIDataUtils.GetTankBlueprintSpritePath(pushTankItem.TankID);
				pushTankItem.Title = LanguageManager.GetValue("recommendTank") + LocalizeUtils.GetTankName(pushTankItem.TankID);
				// A nonzero ZS marks a diamond reward, shown with the "IAP_1" sprite and the ZS
				// count. Otherwise the reward is the tank itself, drawn over a rarity-based
				// background with LT as its amount; for example, ZS = 0 and LT = 5 gives IsTank
				// true and Amount 5.
				bool flag2 = current2.ZS != 0;
				if (flag2)
				{
					pushTankItem.IsTank = false;
					pushTankItem.Icon2 = "IAP_1";
					pushTankItem.Amount = current2.ZS;
				}
				else
				{
					pushTankItem.TankBKG = UIDataUtils.GetTankBlueprintBottomSpritePath(CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankRarity(pushTankItem.TankID));
					pushTankItem.Icon2 = pushTankItem.Icon;
					pushTankItem.Amount = current2.LT;
					pushTankItem.IsTank = true;
				}
				pushTankItem.ProductID = current2.productId;
				pushTankItem.Price = current2.price;
				// Ownership is read once here, and UpdataCard does not refresh it.
				pushTankItem.IsBuy = ProfileMgr.TankProfile.IsOwned(current2.TankID);
				pushTankItem.Scale = current2.scale;
				pushTankItem.Index = current2.Index;
				StandardModel.PushTank.Add(pushTankItem);
			}
			List<IAPProduct> iapProuductByDataType2 = CfgDataCollection.GetIapCfgData(true).GetIapProuductByDataType(DataType.JJCLB);
			foreach (IAPProduct current3 in iapProuductByDataType2)
			{
				LeagueItemRe leagueItemRe = new LeagueItemRe();
				leagueItemRe.ProductID = current3.productId;
				leagueItemRe.ChestID = current3.chestID;
				leagueItemRe.Chest = UIDataUtils.GetBattleChestSpriteName(current3.chestID);
				leagueItemRe.ChestName = LocalizeUtils.GetBattleChestName(current3.chestID);
				leagueItemRe.Diamond = current3.ZS;
				leagueItemRe.Gold = current3.JB;
				leagueItemRe.Price = current3.price;
				// The level comes from the player's current medal, so every league pack gets the
				// same subtitle. The title varies with each product's Index.
				int level = CfgDataCollection.GetLeagueCfgData(true).GetLevel(ProfileMgr.TankMedalProfile.GetMedal());
				leagueItemRe.Title = LocalizeUtils.GetLeagueTitle(current3.Index);
				leagueItemRe.Scale = current3.scale;
				leagueItemRe.SubTitle = LocalizeUtils.GetLeagueName(level);
				StandardModel.League.Add(leagueItemRe);
			}
			List<TeamSupplyPackageItem> allTeamSupplyPackageItem = CfgDataCollection.GetIapCfgData(true).GetAllTeamSupplyPackageItem();
			foreach (TeamSupplyPackageItem current4 in allTeamSupplyPackageItem)
			{
				StandardModel.TeamSupplyPackageList.Add(current4);
			}
			List<IAPProduct> iapProuductByDataType3 = CfgDataCollection.GetIapCfgData(true).GetIapProuductByDataType(DataType.YK);
			foreach (IAPProduct iAPProduct2 in iapProuductByDataType3)
			{
				CardItem cardItem = new CardItem();
				cardItem.Currency = "Icon_Diamond";
				cardItem.MonthlyCardDiamondAmount = iAPProduct2.ZS;
				cardItem.Price = iAPProduct2.price;
				// Index 1 selects the weekly texts and "IAP_WeekCard", and any other index gets
				// the monthly ones. Only indexes 1 and 2 read a card profile below.
				cardItem.Title = ((iAPProduct2.Index == 1) ? LanguageManager.GetValue("WeeklyCardTitle") : LanguageManager.GetValue("MonthlyCardTitle"));
				cardItem.Day = ((iAPProduct2.Index == 1) ? LanguageManager.GetValue("Seven") : LanguageManager.GetValue("Thirty"));
				cardItem.IAPIcon = ((iAPProduct2.Index == 1) ? "IAP_WeekCard" : "IAP_MonthCard");
				cardItem.Index = iAPProduct2.Index;
				cardItem.productId = iAPProduct2.productId;
				bool flag3 = iAPProduct2.Index == 1;
				if (flag3)
				{
					// IsBuy is true for every status except CanBuy, so a bought card stays marked
					// bought whether or not a reward is waiting. IsAllowReceive is true only for
					// CanReceive.
					cardItem.IsBuy = (ProfileMgr.WeeklyCardProfile.Statu != CardStatus.CanBuy);
					cardItem.IsAllowReceive = ((ProfileMgr.WeeklyCardProfile.Statu == CardStatus.CanReceive) ? true : false);
				}
				else
				{
					bool flag4 = iAPProduct2.Index == 2;
					if (flag4)
					{
						cardItem.IsBuy = (ProfileMgr.MonthlyCardProfile.Statu != CardStatus.CanBuy);
						cardItem.IsAllowReceive = ((ProfileMgr.MonthlyCardProfile.Statu == CardStatus.CanReceive) ? true : false);
					}
				}
				StandardModel.MothlyCard.Add(cardItem);
			}
			List<IAPProduct> iapProuductByDataType4 = CfgDataCollection.GetIapCfgData(true).GetIapProuductByDataType(DataType.JRLB);
			foreach (IAPProduct iAPProduct3 in iapProuductByDataType4)
			{
				HolidayPackageItemRe holidayPackageItemRe = new HolidayPackageItemRe();
				holidayPackageItemRe.ProductId = iAPProduct3.productId;
				holidayPackageItemRe.Price = iAPProduct3.price.ToString();
				holidayPackageItemRe.item1 = "IAP_1";
				holidayPackageItemRe.Item1SubTitle = iAPProduct3.ZS.ToString();
				holidayPackageItemRe.Scale = iAPProduct3.scale;
				holidayPackageItemRe.index = iAPProduct3.Index;
				// With a nonzero JB, the second slot shows gold with its count at a 0.8 local
				// scale; for example, JB = 500 gives Item2SubTitle "500". Otherwise the second
				// slot shows the product's chest sprite and its "ChestName_" text at scale 1.
				bool flag5 = iAPProduct3.JB != 0;
				if (flag5)
				{
					holidayPackageItemRe.Title = LanguageManager.GetValue("ZSAndJB");
					holidayPackageItemRe.item2 = "IAP_Gold_1";
					holidayPackageItemRe.Item2SubTitle = iAPProduct3.JB.ToString();
					holidayPackageItemRe.LocalScale = 0.8f;
				}
				else
				{
					holidayPackageItemRe.Title = LanguageManager.GetValue("ZSAndBX");
					holidayPackageItemRe.item2 = UIDataUtils.GetBattleChestSpriteName(iAPProduct3.chestID);
					holidayPackageItemRe.Item2SubTitle = LanguageManager.GetValue("ChestName_" + iAPProduct3.chestID);
					holidayPackageItemRe.LocalScale = 1f;
				}
				StandardModel.HolidayPackage.Add(holidayPackageItemRe);
			}
			// HolidayNum needs the final count, so it is set in a second pass after all holiday
			// packs are added; with three packs, each item gets 3.
			foreach (HolidayPackageItemRe current5 in StandardModel.HolidayPackage.Items)
			{
				current5.HolidayNum = StandardModel.HolidayPackage.Count;
			}
			List<IAPProduct> iapProuductByDataType5 = CfgDataCollection.GetIapCfgData(true).GetIapProuductByDataType(DataType.JRTKLB);
			foreach (IAPProduct current6 in iapProuductByDataType5)
			{
				PushTankItemRe pushTankItemRe = new PushTankItemRe();
				pushTankItemRe.TankID = current6.TankID;
				pushTankItemRe.Icon = UIDataUtils.GetTankBlueprintSpritePath(pushTankItemRe.TankID);
				pushTankItemRe.Title = LanguageManager.GetValue("recommendTank") + LocalizeUtils.GetTankName(pushTankItemRe.TankID);
				bool flag6 = current6.ZS != 0;
				if (flag6)
				{
					pushTankItemRe.IsTank = false;
					pushTankItemRe.Icon2 = "IAP_1";
					pushTankItemRe.Amount = current6.ZS;
				}
				else
				{
					pushTankItemRe.TankBKG = UIDataUtils.GetTankBlueprintBottomSpritePath(CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankRarity(pushTankItemRe.TankID));
					pushTankItemRe.Icon2 = pushTankItemRe.Icon;
					pushTankItemRe.Amount = current6.LT;
					pushTankItemRe.IsTank = true;
				}
				pushTankItemRe.ProductID = current6.productId;
				pushTankItemRe.Price = current6.price;
				pushTankItemRe.IsBuy = ProfileMgr.TankProfile.IsOwned(current6.TankID);
				pushTankItemRe.Scale = current6.scale;
				pushTankItemRe.Index = current6.Index;
				// These offers are built like the tank offers above, plus a paint icon chosen by
				// the product's TZ.
				pushTankItemRe.IconCoat = UIDataUtils.GetPaintingIconName(current6.TZ);
				StandardModel.HolidayTankPackage.Add(pushTankItemRe);
			}
		}
	}

	/// <summary>
	/// Refreshes only the card entries already in the model; with none, nothing changes. Unlike
	/// OnCreate, it also copies each profile's remaining times into RemaindingDay.
	/// </summary>
	private void UpdataCard()
	{
		DelegateBridge hotfix = __Hotfix0_UpdataCard;
		bool flag = hotfix != null;
		if (flag)
		{
			hotfix.__Gen_Delegate_Imp21(this);
		}
		else
		{
			foreach (CardItem cardItem in this.StandardModel.MothlyCard.Items)
			{
				bool flag2 = cardItem.Index == 1;
				if (flag2)
				{
					cardItem.IsBuy = (ProfileMgr.WeeklyCardProfile.Statu != CardStatus.CanBuy);
					cardItem.IsAllowReceive = (ProfileMgr.WeeklyCardProfile.Statu == CardStatus.CanReceive);
					cardItem.RemaindingDay = ProfileMgr.WeeklyCardProfile.RemainingTimes;
				}
				else
				{
					bool flag3 = cardItem.Index == 2;
					if (flag3)
					{
						cardItem.IsBuy = (ProfileMgr.MonthlyCardProfile.Statu != CardStatus.CanBuy);
						cardItem.IsAllowReceive = (ProfileMgr.MonthlyCardProfile.Statu == CardStatus.CanReceive);
						cardItem.RemaindingDay = ProfileMgr.MonthlyCardProfile.RemainingTimes;
					}
				}
			}
		}
	}
}
