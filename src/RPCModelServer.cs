/*
 * Handles decoded server responses, each method taking one payload object, usually a
 * Dictionary<string, object>, and sending it to the subsystem that owns the result: team,
 * leaderboard, purchase, account-binding and error handlers. Most handlers first pass the payload
 * to UpdateProfile and then notify a manager or processor, show a dialog, or broadcast a Messenger
 * event. VerificationSuccess writes "Store" and "Amt" entries into the same dictionary and then
 * calls StorePurchaseSuccess, which reads those keys to build the purchase message. Construct
 * caches the class's methods and UserProfile's properties by reflection, and GetMethodInfo looks a
 * handler up by its string name in that cache.
 */
using System;
using System.Reflection;
using UnityEngine;
using System.Collections.Generic;
using XLua;

public partial class RPCModelServer : MonoSingleton<RPCModelServer>
{
    /// <summary>
    /// Filled once in Construct with public and non-public, instance and static methods of the
    /// runtime type, so the private handlers here are included; GetMethodInfo scans it by name.
    /// </summary>
    private MethodInfo[] _methodInfos;
    /// <summary>
    /// Property list of UserProfile.Inst's runtime type, captured once in Construct.
    /// </summary>
    private PropertyInfo[] _profileProperties;

    /// <summary>
    /// Any payload that is not a Dictionary&lt;string, object&gt;, null included, only logs an
    /// error and leaves the leaderboard unchanged; the team variant below works the same way.
    /// </summary>
    private void UpdateTopPlayersLeaderboardResult(object obj)
    {
        var param = obj as Dictionary<string, object>;
        if (param != null)
        {
            Singleton<LeaderboardManager>.Inst.UpdatePlayerLeaderboard(param);
        }
        else
        {
            Debug.LogError("params not correct");
        }
    }

    private void UpdateTopTeamsLeaderboardResult(object obj)
    {
        var param = obj as Dictionary<string, object>;
        if (param != null)
        {
            Singleton<LeaderboardManager>.Inst.UpdateTeamsLeaderboard(param);
        }
        else
        {
            Debug.LogError("params not correct");
        }
    }

    /// <summary>
    /// Only the IAPEnable key is read. Its string form goes through bool.Parse, so "True" or
    /// "false" work and any other text throws FormatException. A missing key leaves the current
    /// flag as it was.
    /// </summary>
    private void ImportGameData(Dictionary<string, object> dict)
    {
        if (dict.ContainsKey("IAPEnable"))
        {
            Singleton<IAPManager>.Inst.IAPEnable = bool.Parse(dict["IAPEnable"].ToString());
        }
    }

    /// <summary>
    /// The profile is updated before TeamProcessor is told about the new team. Analytics then
    /// records the spend as a JB cost whose value is CreateTeamCost from the misc config, not a
    /// value from the payload.
    /// </summary>
    public void CreateTeamSuccess(object obj)
    {
        UpdateProfile(obj);
        TeamProcessor.CreateTeamSuccess();
        GameAnalysis.Consume(string.Empty, GameAnalysis.ConsumeType.创建战队,
                                new Cost()
                                {
                                    CostType = CostType.JB,
                                    Value = CfgDataCollection.GetMiscCfgData(true).CreateTeamCost
                                });                           
    }

    public void EditTeamSuccess(object obj)
    {
        UpdateProfile(obj);
        TeamProcessor.EditTeamSuccess();
    }

    public void UpdateTeamScaleSuccess(object obj)
    {
        UpdateProfile(obj);
        TeamProcessor.UpgradeTeamScaleSuccess();
    }

    /// <summary>
    /// Some TeamProcessor calls, like this one, also receive the raw payload; the others are
    /// notified with no arguments.
    /// </summary>
    public void ChangeTeamMemberTitleSuccess(object obj)
    {
        UpdateProfile(obj);
        TeamProcessor.ChangeTeamMemberTitleSuccess(obj);
    }

    public void JoinTeamSuccess(object obj)
    {
        UpdateProfile(obj);
        TeamProcessor.JoinTeamSuccess();
    }

    public void RequestJoinTeamSuccess(object obj)
    {
        UpdateProfile(obj);
        TeamProcessor.RequestJoinTeamSuccess();
    }

    public void RefuseJoinTeamSuccess(object obj)
    {
        UpdateProfile(obj);
        TeamProcessor.RefuseJoinTeamSuccess(obj);
    }

    public void AgreeJoinTeamSuccess(object obj)
    {
        UpdateProfile(obj);
        TeamProcessor.AgreeJoinTeamSuccess(obj);
    }

    /// <summary>
    /// Failure replies still apply the payload to the profile, then show a fixed dialog chosen by
    /// its localization key.
    /// </summary>
    public void AgreeJoinTeamFailedForTeamCount(object obj)
    {
        UpdateProfile(obj);
        DialogPage.Show("Info", "JoinTeamFailed_3", "OK", null);
    }

    public void AgreeJoinTeamFailedForJoinOtherTeam(object obj)
    {
        UpdateProfile(obj);
        DialogPage.Show("Info", "JoinTeamFailed_7", "OK", null);
    }

    public void AgreeJoinTeamFailedForProcessed(object obj)
    {
        UpdateProfile(obj);
        DialogPage.Show("Info", "RequestProcessed", "OK", null);
    }

    public void KickoutTeamPlayerSuccess(object obj)
    {
        UpdateProfile(obj);
        TeamProcessor.KickoutTeamPlayerSuccess(obj);
    }

    public void LeftTeamSuccess(object obj)
    {
        UpdateProfile(obj);
        TeamProcessor.LeftTeamSuccess(obj);
    }

    public void DismissTeamSuccess(object obj)
    {
        UpdateProfile(obj);
        TeamProcessor.DismissTeamSuccess(obj);
    }

    /// <summary>
    /// Search results go straight to TeamSearchManager with no profile update.
    /// </summary>
    public void UpdateSearchTeamResult(object obj)
    {
        Singleton<TeamSearchManager>.Inst.UpdateSearchTeamResult(obj);
    }

    public void UpdateCanJoinedTeamsResult(object obj)
    {
        Singleton<TeamSearchManager>.Inst.UpdateCanJoinedTeamsResult(obj);
    }

    /// <summary>
    /// The payload is the name itself; a null payload throws at ToString.
    /// </summary>
    public void CheckTeamNameSuccess(object teamName)
    {
        Messenger<string>.Broadcast("UpdateCheckTeamNameState", teamName.ToString());
    }

    public void GetTeamInfoSuccess(object obj)
    {
        Singleton<TeamInfoPool>.Inst.UpdateInfo(obj);
    }

    public void GetPlayerInfoSuccess(object obj)
    {
        Singleton<PlayerInfoPool>.Inst.UpdateInfo(obj);
    }

    /// <summary>
    /// Only logs; the payload is ignored.
    /// </summary>
    public void GetTeamInfoFailed(object obj)
    {
        Debug.Log("GetTeamInfoFailed");
    }

    public void ReceiveTeamGiftSuccess(object obj)
    {
        UpdateProfile(obj);
        TeamProcessor.ReceiveTeamGiftSuccess(obj);
    }

    public void ReceiveTeamGiftFailed(object obj)
    {
        UpdateProfile(obj);
        TeamProcessor.ReceiveTeamGiftFailed(obj);
    }

    /// <summary>
    /// The online count is forwarded as-is, uncast.
    /// </summary>
    public void CheckOnlineSuccess(object count)
    {
        TeamProcessor.CheckOnlineSuccess(count);
    }

    public void ReceiveSeasonSupplyBox(object obj)
    {
        UpdateProfile(obj);
    }

    /// <summary>
    /// A null or non-dictionary payload does nothing at all. IAPManager is told about the
    /// verification only when ProductId, ReceiptId and Test are all present. The product entry then
    /// decides which "Store" and "Amt" values are added to the payload for StorePurchaseSuccess.
    /// </summary>
    public void VerificationSuccess(object obj)
    {
        // The chest-opening step is collected here and run last, after the profile update and the
        // purchase message.
        Action action = null;
        var dict = obj as Dictionary<string, object>;
        if (dict != null)
        {
            if (dict.ContainsKey("ProductId") && dict.ContainsKey("ReceiptId") && dict.ContainsKey("Test"))
            {
                Singleton<IAPManager>.Inst.VerificationSuccess(dict["ReceiptId"].ToString(), dict["ProductId"].ToString(), bool.Parse(dict["Test"].ToString()));
            }
            if (dict.ContainsKey("ProductId"))
            {
                IAPProduct iap = CfgDataCollection.GetIapCfgData(true).GetIapProduct(dict["ProductId"].ToString());
                if (iap.chestID != 0)
                {
                    action += () =>
                    {
                        PageHepler.Workflow_OpenIAPChest(iap.chestID);
                    };
                }
                switch (iap.dataType)
                {
                    case DataType.ZS:
                        dict["Store"] = "ZS";
                        // GetTimes is read before UpdateProfile runs below, so it counts purchases
                        // before this one. With ZS 100 and FRNum 50, a first purchase reports Amt
                        // 150 and later ones report 100.
                        if (ProfileMgr.IAPRecordProfile.GetTimes(DataType.ZS, iap.Index) == 0)
                        {
                            dict["Amt"] = iap.ZS + iap.FRNum;
                        }
                        else
                        {
                            dict["Amt"] = iap.ZS;
                        }
                        break;
                    // Index 1 and 2 pick the weekly or monthly title; any other index adds no
                    // Store key.
                    case DataType.YK:                       
                        if (iap.Index == 1)
                        {
                            dict["Store"] = "WeeklyCardTitle";
                        }
                        else if (iap.Index == 2)
                        {
                            dict["Store"] = "MonthlyCardTitle";
                        }
                        break;
                    // Amt carries the product Index. StorePurchaseSuccess builds "IAP_Team_" + Amt
                    // from it, so Index 3 looks up "IAP_Team_3".
                    case DataType.ZDBJLB:
                        dict["Store"] = "Team";
                        dict["Amt"] = iap.Index;
                        break;
                    // Both data types fall through to the same "Tank" store label.
                    case DataType.TKLB:                      
                    case DataType.JRTKLB:
                        dict["Store"] = "Tank";
                        break;
                    case DataType.XSLB:
                        dict["Store"] = "Novice";
                        break;
                    case DataType.JJCLB:
                        dict["Store"] = "League";
                        break;
                }
            }
            // obj and dict are the same object, now holding the Store and Amt entries added above;
            // StorePurchaseSuccess also passes it to UpdateProfile.
            UpdateProfile(obj);
            StorePurchaseSuccess(dict);
            // The chest page opens only when LevelManager.IsCKScene() is true at this moment;
            // otherwise the queued action is dropped.
            if (action != null && LevelManager.IsCKScene())
            {
                action();
            }
        }        
    }

    /// <summary>
    /// Payloads without all three keys are ignored, and no message is shown.
    /// </summary>
    public void VerificationFailed(object obj)
    {
        var dict = obj as Dictionary<string, object>;
        if (dict != null && dict.ContainsKey("ProductId") && dict.ContainsKey("ReceiptId") && dict.ContainsKey("Test"))
        {
            Singleton<IAPManager>.Inst.VerificationFailed(dict["ReceiptId"].ToString(), dict["ProductId"].ToString(), bool.Parse(dict["Test"].ToString()));
        }
    }

    /// <summary>
    /// Expects SecurityCode and EffectiveTime keys. EffectiveTime is parsed as a double and
    /// broadcast with the code after the profile update.
    /// </summary>
    private void CreateSecurityCodeSuccess(object obj)
    {
        UpdateProfile(obj);
        var param = obj as Dictionary<string, object>;
        var code = param["SecurityCode"].ToString();
        var effectiveTime = double.Parse(param["EffectiveTime"].ToString());
        Messenger<string, double>.Broadcast("UpdateSecurityCode", code, effectiveTime);
    }

    /// <summary>
    /// Reads UserId, UserAlias and Exp, and turns Exp into a level through the exp config for
    /// display. Only confirming the dialog sends a ReplaceAccount request, carrying the captured
    /// userId.
    /// </summary>
    private void LinkToOtherDeviceSuccess(object obj)
    {
        var param = obj as Dictionary<string, object>;
        var userId = param["UserId"].ToString();

        var nickname = param["UserAlias"].ToString();
        var level = CfgDataCollection.GetExpCfgData(true).GetLevel(int.Parse(param["Exp"].ToString()));
        // The localized "Confirm" text is used both inside the tip and as the confirm button
        // label.
        var checkStr = LanguageManager.GetValue("Confirm");
        ReplaceAccountConfirmDialogPage.Show("ReplaceConfirmTitle", nickname, LanguageManager.GetValue("ReplaceConfirmTip", checkStr), checkStr, () =>
        {
            MonoSingleton<Server>.Inst.HandRequest("ReplaceAccount", userId);

        }, PageParam.Hash("Level", level));
    }

    /// <summary>
    /// The profile update always happens. The prompt appears only in the scene that
    /// LevelManager.IsCKScene() checks and while MainPage is active.
    /// </summary>
    public void RecommendToBinding(object obj)
    {
        UpdateProfile(obj);
        if (!LevelManager.IsCKScene()) return;
        if (!PageMgr.IsPageActice("MainPage")) return;
       
        var platform = GameConfig.Platform;   
        // The platform name is spliced into the key, giving "Binding" + platform + "Confirm".
        // Cancel logs out of the social account. Ok sends BindingAccount only if SocialManager
        // reports an authenticated user; otherwise nothing is sent.
        DialogPage.Show("BindingAccount", LanguageManager.GetValue("Binding" + platform + "Confirm"), "Cancel", () =>
        {
            Singleton<SocialManager>.Inst.Logout();
        }, "Ok", () =>
        {
            if (Singleton<SocialManager>.Inst.Authed())
            {
                MonoSingleton<Server>.Inst.HandRequest("BindingAccount", Singleton<SocialManager>.Inst.GetUserId());
            }
        });
    }

    public void BindingSuccess(object obj)
    {
        UpdateProfile(obj);
        Messenger.Broadcast("BindingSuccess");
    }

    /// <summary>
    /// Outside the IsCKScene() scene it returns before reading the payload. The warning shows the
    /// other account's alias and the level derived from its Exp, and Ok switches to that UserId.
    /// </summary>
    public void SwitchBindingData(object obj)
    {
        if (!LevelManager.IsCKScene()) return;
        var param = obj as Dictionary<string, object>;
        if (param != null)
        {
            var userAlias = param["UserAlias"].ToString();                     
            var userId = param["UserId"].ToString();     
            var exp = int.Parse(param["Exp"].ToString());      
            var level = CfgDataCollection.GetExpCfgData(true).GetLevel(exp);
            var platform = GameConfig.Platform;
            DialogPage.Show(LanguageManager.GetValue("Switch" + platform + "BindingDataWarnTitle"),
                            LanguageManager.GetValue("Switch" + platform + "BindingDataWarnMsg", userAlias, level), "Cancel",
                () =>
                {
                    Singleton<SocialManager>.Inst.Logout();
                }, "Ok",
                () =>
                {
                    CYBEVIO.Utils.SwitchAccount(userId);
                });
        }
    }

    /// <summary>
    /// A non-dictionary payload leaves the current account in place.
    /// </summary>
    private void ReplaceAccountSuccess(object obj)
    {
        var param = obj as Dictionary<string, object>;
        if (param != null)
        {
            var userId = param["UserId"].ToString();
            CYBEVIO.Utils.SwitchAccount(userId);
        }
    }

    /// <summary>
    /// The Store value selects the message. "JB" and "ZS" show the integer Amt with the localized
    /// currency name, "VIP" shows Amt, and the pack stores show a localized title. An unrecognized
    /// store still broadcasts, with an empty message. A payload without Store broadcasts nothing.
    /// </summary>
    private void StorePurchaseSuccess(object obj)
    {      
        UpdateProfile(obj);
        var param = obj as Dictionary<string, object>;
        if (param != null)
        {
            var message = string.Empty;
            if (param.ContainsKey("Store"))
            {
                var store = param["Store"].ToString();
                switch (store)
                {
                    case "JB":
                    case "ZS":
                        message = LanguageManager.GetValue("YouReceivedTip", int.Parse(param["Amt"].ToString()), LanguageManager.GetValue(store));
                        break;
                    case "VIP":
                        message = LanguageManager.GetValue("VIPPurchased", int.Parse(param["Amt"].ToString()));
                        break;
                    case "MonthlyCardTitle":
                    case "WeeklyCardTitle":
                        message = LanguageManager.GetValue("DiamondCardPurchased", LanguageManager.GetValue(store));
                        break;
                    case "Team":
                        message = LanguageManager.GetValue("DiamondCardPurchased", LanguageManager.GetValue("IAP_Team_" + int.Parse(param["Amt"].ToString())));
                        break;
                    case "Tank":
                        message = LanguageManager.GetValue("DiamondCardPurchased", LanguageManager.GetValue("TankPackageTitle"));
                        break;
                    case "Novice":
                        message = LanguageManager.GetValue("DiamondCardPurchased", LanguageManager.GetValue("NoviceGiftPackage"));
                        break;
                    case "League":
                        message = LanguageManager.GetValue("DiamondCardPurchased", LanguageManager.GetValue("LeaguePackageTitle"));
                        break;                      
                }
                Messenger<string>.Broadcast("StorePurchaseSuccess", message);
            }
        }
    }

    private void DonationRequestSuccess(object obj)
    {
        UpdateProfile(obj);
    }

    /// <summary>
    /// The analytics event fires whenever DonateTankId is present. The gold tip appears only while
    /// Social_ChatPage is shown and the id parses as an int. Gold is looked up by the tank's rarity
    /// through the blueprint exchange table.
    /// </summary>
    private void DonationSuccess(object obj)
    {
        var dict = obj as Dictionary<string, object>;
        if (dict != null && dict.ContainsKey("DonateTankId"))
        {
            var tankId = dict["DonateTankId"].ToString();
            GameAnalysis.DonationEvent(tankId);
            var page = PageMgr.GetPage("Social_ChatPage");
            if (page != null && page.Shown)
            {
                int id;
                if (int.TryParse(tankId, out id))
                {
                    var rarity = CfgDataCollection.GetTankEtcInfoCfgData(true).GetTankRarity(id);
                    var getGold = CfgDataCollection.GetTankBlueprintCfgData(true).GetExchageGold(rarity);                   
                    MonoSingletonAC<TipsMar>.Inst.Create(string.Format("+{0}", LanguageManager.GetValue("DonationGoldReward", getGold)), Color.white);
                }
            }
        }     
        // Runs for every payload, including ones without DonateTankId or not a dictionary.
        UpdateProfile(obj);
    }

    private void ProcessInvuteSuccess(object obj)
    {
        UpdateProfile(obj);
    }

    /// <summary>
    /// OccurError is broadcast first, whatever the payload. A list payload is read as [code,
    /// message], with the code compared as text.
    /// </summary>
    private void ProcessError(object obj)
    {
        Messenger.Broadcast("OccurError");
        var param = obj as List<object>;
        if (param != null)
        {
            var code = param[0].ToString();
            var message = param[1].ToString();
            if (code == "-32524")
            {
                MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("UpgradeTeamFailed_1"), Color.red);
                return;
            }
            if (code == "-32525")
            {
                MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("UpgradeTeamFailed_2"), Color.red);
                return;
            }
            // These four codes use the code string itself as the localization key for the red tip.
            if (code == "-34100" || code == "-34109" || code == "-34101" || code == "-34102")
            {
                MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue(code), Color.red);
                return;
            }    
            // A message containing "Duplicate entry" is shown as a duplicate team name. Any other
            // code is logged and shown in a dialog keyed by the code.
            if (message.Contains("Duplicate entry"))
            {
                MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("TeamNameIsDuplicated"), Color.red);
            }  
            else
            {
                Debug.LogErrorFormat("{0}-{1}", code, message);
                var msg = LanguageManager.GetValue(code);
                DialogPage.Show("Tip", msg, "Ok", null);
            }
               
        }
    }

    /// <summary>
    /// Linear scan that returns the first method with that name, so only one of several overloads
    /// can be found. Returns null when none match, and throws if Construct has not yet filled
    /// _methodInfos.
    /// </summary>
    private MethodInfo GetMethodInfo(string methodName)
    {
        foreach (var info in _methodInfos)
        {
            if (info.Name == methodName)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// GetType() gives the runtime type, so both arrays describe the actual instance's types.
    /// Neither cache is refreshed after this.
    /// </summary>
    protected override void Construct()
    {
        _methodInfos = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        _profileProperties = UserProfile.Inst.GetType().GetProperties();
    }

    /// <summary>
    /// Nothing is released; the cached reflection arrays stay referenced.
    /// </summary>
    protected override void Release()
    {
    
    }
}
