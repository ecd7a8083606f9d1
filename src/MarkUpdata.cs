/*
 * Drives the badge markers of the game's menus: each update method reads counts from profiles and
 * managers, then either sends a command carrying Load true, an image name, a text and a 54×54
 * size, or hides the named marker. Construct builds and loads the four mark dictionaries from the
 * local user profile, subscribes to Messenger events and starts a coroutine that refreshes mail,
 * team, activity and coat markers once a second. Fields carry counts between methods: Team and
 * Mail fill the team counters that Social reads, and BulletinUpdate sets bulletinAmount before
 * Activity uses it. Release unsubscribes and clears CanRefresh, which ends the coroutine loop.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MarkUpdata : MonoSingleton<MarkUpdata>
{
    /// <summary>
    /// Mark dictionaries keyed by item id, created and loaded in Construct; the update methods read
    /// them, so they need Construct to have run first.
    /// </summary>
    public GarageDict Prop;
    public TankDict Tank;
    public BulletinDict Bulletin;
    public CoatDict Coat;
    /// <summary>
    /// Baseline of owned tank ids that TankUpdata uses to tell which tanks are new; ids are
    /// appended on every TankUpdata call.
    /// </summary>
    public List<int> AllOwnedTankId = new List<int>();
    /// <summary>
    /// Guard of the RefreshEverySec loop; Release sets it false, and the loop exits at its next
    /// check after the one-second wait.
    /// </summary>
    public bool CanRefresh; 
    /// <summary>
    /// Bulletin count cached by BulletinUpdate so Activity can add it into its own total.
    /// </summary>
    private int bulletinAmount;
    private int rankLevel;
    private int times = 0; // 活动已开启次数。经典赛和总冠军赛合一，所有赛季算一次

    /// <summary>
    /// Team counters filled by Team and Mail and read by Social to pick one marker for the social
    /// entry.
    /// </summary>
    private int TeamRequestCount = 0;
    private int TeamMessage = 0;
    private int TeamRedEnvelope = 0;
    private int TeamMail = 0;

    protected override void Construct()
    {
        // Dictionaries are built and loaded before Team and UpdataMarkData below, since TankUpdata
        // and Garage read Tank and Prop.
        Prop = new GarageDict(ProfileMgr.LocalUserProfile, "Prop");
        Prop.Load();
        Tank = new TankDict(ProfileMgr.LocalUserProfile, "Tank");
        Tank.Load();
        Bulletin = new BulletinDict(ProfileMgr.LocalUserProfile, "Bulletin");
        Bulletin.Load();
        Coat = new CoatDict(ProfileMgr.LocalUserProfile, "Coat");
        Coat.Load();
        // Check adds newly opened time-limited coats and drops closed ones before the first coat
        // marker refresh.
        Coat.Check();

        Team();
        UpdataMarkData();
        Messenger.AddListener("UserProfileUpdate", UpdataMarkData);
        Messenger.AddListener("UpdateTeamMsg", Team);
        Messenger.AddListener("LevelUp", LevelUp);
        // This handler is bound to the Tank instance, which is why Release removes it only when
        // Tank is set.
        Messenger<int>.AddListener("SwitchBattleTank", Tank.RemoveUnlockData);
        Messenger.AddListener("UpdateMailMsg", Mail);
        CanRefresh = true;
        StartCoroutine(RefreshEverySec());
    }

    protected override void Release()
    {
        Messenger.RemoveListener("UserProfileUpdate", UpdataMarkData);
        Messenger.RemoveListener("UpdateTeamMsg", Team);
        Messenger.RemoveListener("LevelUp", LevelUp);
        if (Tank != null)
        {
            Messenger<int>.RemoveListener("SwitchBattleTank", Tank.RemoveUnlockData);
        }
        Messenger.RemoveListener("UpdateMailMsg", Mail);
        CanRefresh = false;
    }

    /// <summary>
    /// Sends the command with only Load false and no image, text or size; Mission uses this for its
    /// three markers while the other methods call CommandProcessor.Hide.
    /// </summary>
    static void Hide(string command)
    {
        CommandProcessor.Execute(
             CommandStream.CreateParam(command,
             new object[]
             {
                            "Load", false
             }));
    }

    /// <summary>
    /// Marks props and tanks that unlock at the next level, clamped to 1..60 (Level 12 gives 13,
    /// Level 60 stays 60), as entries of value 0, then redraws the garage markers. Both match the
    /// level exactly, so items with a lower unlock level are not picked up here.
    /// </summary>
    public void LevelUp()
    {
        // 检测解锁道具
        var level = Mathf.Clamp(UserProfile.Inst.Level + 1, 1, 60);
        var pcGher = CfgDataCollection.GetPropCfgData(true);
        // Only tank props whose unlockLevel equals the target level.
        var items = pcGher.GetPropCfgItems(PropType.TankProp).Where(item => item.unlockLevel == level);
        var propIdList = new List<int>();
        foreach (var info in items)
        {
            propIdList.Add(info.id);
        }
        Prop.AddUnlockData(propIdList, 0);

        // 坦克
        var tankIdList = new List<int>();
        var tfgher = CfgDataCollection.GetTankEtcInfoCfgData(true);
        var listInfo = tfgher.GetAllTankInfo();
        var tankInfoMgr = MonoSingleton<TankInfoManager>.Inst;
        using (IEnumerator<TankEtcInfo> enumerator = listInfo.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                TankEtcInfo current = enumerator.Current;
                int id = current.Id;
                // A tank qualifies only if its availability is unlock, it is not owned, and its
                // unlock rule is user level with an argument equal to the target level.
                if (current.AvailableLimt != TankAvailableLimit.unlock)
                {
                    continue;
                }
                if (tankInfoMgr.IsOwned(id))
                {
                    continue;
                }
                if (current.UnlockType == TankUnlockType.UserLevel && current.UnlockArg == level)
                {
                    tankIdList.Add(id);
                }
            }
        }
        Tank.AddUnlockData(tankIdList, 0);
        // Garage runs after both dictionaries change so its counts include the new entries.
        Garage();

    }

    /// <summary>
    /// Marks every unowned, not yet unlocked tank whose league unlock argument is at or below the
    /// best league ever reached; with a best of 3, tanks needing 1, 2 or 3 qualify. Unlike LevelUp
    /// this compares with &lt;=, and the IsAlreadyUnlock check skips tanks that already have an
    /// entry.
    /// </summary>
    public void Ranking()
    {
        List<int> tankIdList = new List<int>();
        var hisMedal = ProfileMgr.TankMedalProfile.GetMaxLeagueEver();
        var tfgher = CfgDataCollection.GetTankEtcInfoCfgData(true);
        var listInfo = tfgher.GetAllTankInfo();
        var tankInfoMgr = MonoSingleton<TankInfoManager>.Inst;
        using (IEnumerator<TankEtcInfo> enumerator = listInfo.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                TankEtcInfo current = enumerator.Current;
                int id = current.Id;
                if (tankInfoMgr.IsOwned(id))
                {
                    continue;
                }
                if (Tank.IsAlreadyUnlock(id))
                {
                    continue;
                }
                if (current.AvailableLimt == TankAvailableLimit.unlock
                    && current.UnlockType == TankUnlockType.league
                    && current.UnlockArg <= hisMedal)
                {
                    tankIdList.Add(id);
                }
            }
        }
        Tank.AddUnlockData(tankIdList, 0);
    }

    #region 更新提示

    /// <summary>
    /// 每秒刷新一次的红点
    /// </summary>
    /// <returns></returns>
    public System.Collections.IEnumerator RefreshEverySec()
    {
        while (CanRefresh)
        {
            // Mail runs before Team in each pass, so Social, reached through Team, sees the new
            // mail count.
            Mail();
            Team();
            Activity();
            Coats();
            yield return Yielders.GetWaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Full refresh run at startup and on UserProfileUpdate. Team calls Social itself, so Social
    /// runs twice here with the same counts. Bulletin.Check runs last, so its changes reach the
    /// bulletin marker on the next Activity tick.
    /// </summary>
    public void UpdataMarkData()
    {
        TankUpdata();
        Team();
        Ranking();
        Mission();
        Garage();
        Store();
        Events();
        Social();
        FirstCharge();
        Bulletin.Check();
    }

    /// <summary>
    /// Stores the count in bulletinAmount before drawing or hiding the marker; Activity depends on
    /// this by calling it first.
    /// </summary>
    public void BulletinUpdate()
    {
        bulletinAmount = Bulletin.Count;
        if (bulletinAmount > 0)
        {
            CommandProcessor.Execute(
                 CommandStream.CreateParam("Bulletin",
                 new object[]
                 {
                     "Load", true,                      
                     "Image", "Mark_Red",
                     "Text", bulletinAmount,
                     "Size", new Vector2(54, 54),
                 }));
        }
        else
        {
            CommandProcessor.Hide("Bulletin");
        }
    }

    public void Activity()
    {
        BulletinUpdate();
        var raidAmount = MonoSingleton<ActivityManager>.Inst.GetSumRwdCount();
        // The activity marker sums unclaimed activity rewards and bulletins: 2 rewards and 3
        // bulletins show 5, and it hides only when both are zero.
        if (raidAmount > 0 || bulletinAmount > 0)
        {
            CommandProcessor.Execute(
                 CommandStream.CreateParam("Activity",
                 new object[]
                 {
                     "Load", true,                      
                     "Image", "Mark_Red",
                     "Text", raidAmount + bulletinAmount,
                     "Size", new Vector2(54, 54),
                 }));
        }
        else
        {
            CommandProcessor.Hide("Activity");
        }
    }

    public int RankLevel
    {
        get { return rankLevel; }
        set { rankLevel = value; }
    }

    public void FirstCharge()
    {
        // The first-charge marker shows a fixed 1 while IsFirst is false and tank 201 is not
        // owned; either condition changing hides it.
        bool veryFirst = !ProfileMgr.IAPRecordProfile.IsFirst && !ProfileMgr.TankProfile.IsOwned(201);
        if (veryFirst)
        {
            CommandProcessor.Execute(
                 CommandStream.CreateParam("FirstCharge",
                 new object[]
                 {
                                         "Load", true,                           
                                         "Image", "Mark_Red",
                                         "Text", 1,
                                         "Size", new Vector2(54, 54),
                 }));
        }
        else
        {
            CommandProcessor.Hide("FirstCharge");
        }
    }

    /// <summary>
    /// Compares the owned tanks against the AllOwnedTankId baseline and marks ids missing from it.
    /// While the baseline is empty nothing is marked, so the first call only records the owned ids.
    /// </summary>
    public void TankUpdata()
    {
        List<int> allInfo = ProfileMgr.TankProfile.GetOwnedTanks();
        int modelCount = AllOwnedTankId.Count;
        // Runs only when the baseline is non-empty and its length differs from the owned list's
        // length.
        if (modelCount != 0 && modelCount != allInfo.Count)
        {
            // Unseen tanks other than the active one get value 1.
            var newInfo = allInfo.Where(tanksId => !(AllOwnedTankId.Contains(tanksId) || tanksId == ProfileMgr.LocalUserProfile.ActiveTank)).ToList();
            // The negated condition reduces to not in the baseline and equal to the active tank,
            // so only the active tank can get value 2.
            var newActiceInfo = allInfo.Where(tanksId => !(AllOwnedTankId.Contains(tanksId) || tanksId != ProfileMgr.LocalUserProfile.ActiveTank)).ToList();
            Tank.AddUnlockData(newInfo, 1);
            Tank.AddUnlockData(newActiceInfo, 2);
        }
        // Appends all currently owned ids on every call, whether or not anything was marked.
        AllOwnedTankId.AddRange(allInfo);
    }

    /// <summary>
    /// Three markers from one pass: daily items, achievements, and their total on the mission
    /// entry. The achievement profile is refreshed first so the waiting count is current.
    /// </summary>
    public void Mission()
    {
        ProfileMgr.AchievementProfile.RefreshAchievement();

        // Claimable tasks plus 1 for a receivable daily gift plus 1 for a receivable score chest:
        // 2 tasks and a gift give 3, and with 1 achievement the mission marker shows 4.
        var dayCount =
    ProfileMgr.CommonTaskProfile.GetCanReceiveTaskCount()
    + (ProfileMgr.DailyGiftProfile.AnyGiftCanReceive() ? 1 : 0)
    + (ProfileMgr.ScoreChestProfile.CanReceive ? 1 : 0);
        var archCount = ProfileMgr.AchievementProfile.GetWaitReceiveAchiCnt();
        var allCount = dayCount + archCount;
        if (dayCount > 0)
        {
            CommandProcessor.Execute(
                 CommandStream.CreateParam("DaliyMission",
                 new object[]
                 {
                                         "Load", true,                           
                                         "Image", "Mark_Red",
                                         "Text", dayCount,
                                         "Size", new Vector2(54, 54),
                 }));
        }
        else
        {
            Hide("DaliyMission");
        }
        if (archCount > 0)
        {
            CommandProcessor.Execute(
                 CommandStream.CreateParam("Achievement",
                 new object[]
                 {
                     "Load", true,                      
                     "Image", "Mark_Red",
                     "Text", archCount,
                     "Size", new Vector2(54, 54),
                 }));
        }
        else
        {
            Hide("Achievement");
        }

        if (allCount > 0)
        {
            CommandProcessor.Execute(
                 CommandStream.CreateParam("Mission",
                 new object[]
                 {
                    "Load", true,                         
                    "Image", "Mark_Red",
                    "Text", allCount,
                    "Size", new Vector2(54, 54),
                 }));
        }
        else
        {
            Hide("Mission");
        }
    }

    /// <summary>
    /// Store and daily selection markers are green 1s, shown when the store is open and either the
    /// daily selection day differs from the user's day or the free second slot is still unbought.
    /// </summary>
    public void Store()
    {
        bool recordIsDiffrent =
            ProfileMgr.LocalUserProfile.Day != ProfileMgr.DailySelectionProfile.Day;

        // Because of the short circuit on recordIsDiffrent, the goods item is read only when both
        // days match.
        bool hasFreeGoodsNotBuy = !recordIsDiffrent &&
            ProfileMgr.DailySelectionProfile.GetGoodsItem((int)goodPosition.second).price.Value == 0 &&
            ProfileMgr.DailySelectionProfile.GetGoodsItem((int)goodPosition.second).isPurchased == false;


        if ((recordIsDiffrent || hasFreeGoodsNotBuy) && GameFuncMgr.IsStoreOpened())
        {
            CommandProcessor.Execute(
                 CommandStream.CreateParam("DailySelection",
                 new object[]
                 {
                                         "Load", true,
                                         "Image", "Mark_Green",
                                         "Text", 1,
                                         "Size", new Vector2(54, 54),
                 }));
            CommandProcessor.Execute(
                 CommandStream.CreateParam("Store",
                 new object[]
                 {
                                         "Load", true,
                                         "Image", "Mark_Green",
                                         "Text", 1,
                                         "Size", new Vector2(54, 54),
                 }));
        }
        else
        {
            CommandProcessor.Hide("DailySelection");
            CommandProcessor.Hide("Store");
        }

        // Runs after the block above, so a claimable weekly or monthly card shows the Store marker
        // even if it was just hidden; its else hides only the card marker and leaves Store as set
        // above.
        if ((
            ProfileMgr.WeeklyCardProfile.Statu == CardStatus.CanReceive) ||
            (ProfileMgr.MonthlyCardProfile.Statu == CardStatus.CanReceive))
        {
            CommandProcessor.Execute(
                 CommandStream.CreateParam("Store",
                 new object[]
                 {
                                    "Load", true,
                                    "Image", "Mark_Green",
                                    "Text", 1,
                                    "Size", new Vector2(54, 54),
                 }));

            CommandProcessor.Execute(
                 CommandStream.CreateParam("MothlyCardAndWeeklyCard",
                 new object[]
                 {
                                    "Load", true,
                                    "Image", "Mark_Green",
                                    "Text", 1,
                                    "Size", new Vector2(54, 54),
                 }));
        }
        else
        {
            CommandProcessor.Hide("MothlyCardAndWeeklyCard");
        }
    }

    /// <summary>
    /// Draws prop, upgrade, module and garage markers. The garage marker takes the first of: new
    /// tanks in red, unlocked tanks in orange, props in orange, upgradable tanks in green, else
    /// hidden.
    /// </summary>
    public void Garage()
    {
        int tankCanBeUpgraded = ProfileMgr.TankLevelProfile.GetCanUpgradeTankNum();
        var tankId = MonoSingleton<TankGarage>.Inst.CurrentTankId;
        // True when Prop exists with a Count of 0, which hides the prop marker; otherwise the
        // marker shows Prop.Count.
        var hasUsefulWeapon = Prop != null && Prop.Count == 0;
        var hasCanBuild = ProfileUtils.IsTankCanUpgradeAnySubassemblyOrTech(tankId);
        if (hasUsefulWeapon) CommandProcessor.Hide("Prop");
        else CommandProcessor.Execute(
                 CommandStream.CreateParam("Prop",
                 new object[]
                 {
                     "Load", true,
                     "Image", "Mark_Orange",
                     "Text", Prop.Count,
                     "Size", new Vector2(54, 54),
                 }));

        // BpUpgrade is hidden only when nothing can be upgraded and Tank.Count is 0; otherwise it
        // keeps whatever the branches below or earlier calls set, since the prop branch does not
        // touch it.
        if (tankCanBeUpgraded == 0 && Tank.Count == 0)
            CommandProcessor.Hide("BpUpgrade");

        // The module marker shows an icon with a blank text instead of a number.
        if (!hasCanBuild) CommandProcessor.Hide("Subassembly");
        else CommandProcessor.Execute(
                 CommandStream.CreateParam("Subassembly",
                 new object[]
                 {
                     "Load", true,
                     "Image", "Icon_Modules_Upgrade",
                     "Text", " ",
                     "Size", new Vector2(54, 54),
                 }));

        // The new-tank and unlocked-tank branches also drive BpUpgrade with the same colour and
        // count.
        if (Tank.NewTankCount > 0)
        {
            CommandProcessor.Execute(
                 CommandStream.CreateParam("Garage",
                 new object[]
                 {
                     "Load", true,
                     "Image", "Mark_Red",
                     "Text", Tank.NewTankCount,
                     "Size", new Vector2(54, 54),
                 }));
            CommandProcessor.Execute(
                 CommandStream.CreateParam("BpUpgrade",
                 new object[]
                 {
                     "Load", true,
                     "Image", "Mark_Red",
                     "Text", Tank.NewTankCount,
                     "Size", new Vector2(54, 54),
                 }));
        }
        else if (Tank.UnlockTankCount > 0)
        {
            CommandProcessor.Execute(
                 CommandStream.CreateParam("Garage",
                 new object[]
                 {
                     "Load", true,
                     "Image", "Mark_Orange",
                     "Text", Tank.UnlockTankCount,
                     "Size", new Vector2(54, 54),
                 }));
            CommandProcessor.Execute(
                 CommandStream.CreateParam("BpUpgrade",
                 new object[]
                 {
                     "Load", true,
                     "Image", "Mark_Orange",
                     "Text", Tank.UnlockTankCount,
                     "Size", new Vector2(54, 54),
                 }));
        }
        else if (Prop.Count > 0)
        {
            CommandProcessor.Execute(
                 CommandStream.CreateParam("Garage",
                 new object[]
                 {
                     "Load", true,
                     "Image", "Mark_Orange",
                     "Text", Prop.Count,
                     "Size", new Vector2(54, 54),
                 }));
        }
        else if (tankCanBeUpgraded > 0)
        {
            CommandProcessor.Execute(
                 CommandStream.CreateParam("Garage",
                 new object[]
                 {
                     "Load", true,
                     "Image", "Mark_Green",
                     "Text", tankCanBeUpgraded,
                     "Size", new Vector2(54, 54),
                 }));
            CommandProcessor.Execute(
                 CommandStream.CreateParam("BpUpgrade",
                 new object[]
                 {
                     "Load", true,
                     "Image", "Mark_Green",
                     "Text", tankCanBeUpgraded,
                     "Size", new Vector2(54, 54),
                 }));
        }
        else{ CommandProcessor.Hide("Garage"); }
    }

    /// <summary>
    /// Counts act modes with a running period, then shows that count in red when EventDay is not
    /// today's local date and events are open.
    /// </summary>
    public void Events()
    {
        // Reset on each call because times accumulates in the loop below.
        times = 0;
        foreach (ActMode i in System.Enum.GetValues(typeof(ActMode)))
        {
            if (i == ActMode.Classic3v3 || i == ActMode.Final3v3) { continue; } // 经典赛和总冠军赛合一，所有赛季算一次

            // Periods use the trusted client time, while the day check below uses the device's
            // local DateTime.Now.
            var now = MonoSingleton<TimeManager>.Inst.ClientTrustyNowTime;
            int duration;
            double daySecs;
            CfgDataCollection.GetActModeCfgData(true).CalcActModePeriodStatus(now, i, out duration, out daySecs);
            
            // A positive duration from CalcActModePeriodStatus counts the mode as open.
            if (duration > 0) { times++; }
        }
        var curTime = ProfileMgr.LocalUserProfile.EventDay;
        var regTime = System.DateTime.Now;
        // EventDay is compared as a yyyy-MM-dd string, so the marker stays hidden while it matches
        // today and can return when the local date changes.
        if (curTime != regTime.ToString("yyyy-MM-dd") && GameFuncMgr.IsEventsOpened() 
            && times > 0)
        {
            CommandProcessor.Execute(CommandStream.CreateParam("Events",
                new object[]
                 {
                     "Load", true,                     
                     "Image", "Mark_Red",
                     "Size", new Vector2(54, 54),
                     "Text", times
                 }));
        }
        else
        {
            CommandProcessor.Hide("Events");
        }
    }

    /// <summary>
    /// Picks one social marker by priority: join requests in red, unread chat in green unless the
    /// chat page is open, red envelopes in green, team mail in red, else hidden. Outside a team it
    /// does nothing and leaves the marker as it was.
    /// </summary>
    public void Social()
    { 
        if (UserProfile.Inst.InTeam)
        {
            if (TeamRequestCount > 0)
            {
                CommandProcessor.Execute(
                 CommandStream.CreateParam("Social",
                 new object[]
                 {
                     "Load", true,                      
                     "Image", "Mark_Red",
                     "Size", new Vector2(54, 54),
                     "Text", TeamRequestCount
                 }));
            }
            else if (TeamMessage > 0 && !TeamChatIsActive)
            {
                // Counts above 10 display as 10+: 12 shows 10+, 10 shows 10.
                CommandProcessor.Execute(
                 CommandStream.CreateParam("Social",
                 new object[]
                 {
                     "Load", true,
                     "Image", "Mark_Green",
                     "Size", new Vector2(54, 54),
                     "Text", TeamMessage > 10 ? "10+" : TeamMessage.ToString()
                 }));
            }
            else if (TeamRedEnvelope > 0)
            {
                CommandProcessor.Execute(
                 CommandStream.CreateParam("Social",
                 new object[]
                 {
                     "Load", true,
                     "Image", "Mark_Green",
                     "Size", new Vector2(54, 54),
                     "Text", TeamRedEnvelope > 10 ? "10+" : TeamRedEnvelope.ToString()
                 }));
            }
            else if (TeamMail > 0)
            {
                CommandProcessor.Execute(
                 CommandStream.CreateParam("Social",
                 new object[]
                 {
                     "Load", true,
                     "Image", "Mark_Red",
                     "Size", new Vector2(54, 54),
                     "Text", TeamMail > 10 ? "10+" : TeamMail.ToString()
                 }));
            }
            else
            {
                CommandProcessor.Hide("Social");
            }
        }
    }

    /// <summary>
    /// Recomputes the message, envelope and request counts, draws the request, chat and envelope
    /// markers, then calls Social so it uses the fresh counts. Outside a team the counters keep
    /// their last values and no marker is changed.
    /// </summary>
    public void Team()
    {
        if (UserProfile.Inst.InTeam)
        {
            TeamMessage = MonoSingletonAC<TeamMessageHandler>.Inst.UnreadMsgCount;
            var rankGifts = ProfileMgr.TeamProfile.GetTeamGifts();
            // Recounted from zero; an envelope counts when it was neither sent by this user nor
            // already received by them.
            TeamRedEnvelope = 0;
            foreach (var item in rankGifts)
            {
                var selfGift = item.TycoonId == UserProfile.Inst.id;
                var selfGetExisted = item.ReceiveInfo.Contains(UserProfile.Inst.id);
                if (!selfGetExisted && !selfGift)
                {
                    TeamRedEnvelope++;
                }
            }

            // When pending data is null the previous request count is kept.
            if (ProfileMgr.TeamProfile.GetPendingDatas() != null)
                TeamRequestCount = ProfileMgr.TeamProfile.GetPendingDatas().Count;

            if (TeamRequestCount > 0 && ProfileMgr.TeamProfile.CanEditTeam(UserProfile.Inst.id))
            {
                CommandProcessor.Execute(
                 CommandStream.CreateParam("TeamRequire",
                 new object[]
                 {
                     "Load", true,
                     "Image", "Mark_Red",
                     "Size", new Vector2(54, 54),
                     "Text", TeamRequestCount
                 }));
            }
            else
            {
                // Reset so Social does not show requests when CanEditTeam is false.
                TeamRequestCount = 0;
                CommandProcessor.Hide("TeamRequire");
            }

            // The chat marker prefers unread messages, skipped while the chat page is open, and
            // falls back to the envelope count.
            if (TeamMessage > 0 && !TeamChatIsActive)
            {
                CommandProcessor.Execute(
                 CommandStream.CreateParam("TeamChat",
                 new object[]
                 {
                     "Load", true,
                     "Image", "Mark_Green",
                     "Size", new Vector2(54, 54),
                     "Text", TeamMessage > 10 ? "10+" : TeamMessage.ToString()
                 }));
            }
            else if (TeamRedEnvelope > 0)
            {
                CommandProcessor.Execute(
                 CommandStream.CreateParam("TeamChat",
                 new object[]
                 {
                     "Load", true,
                     "Image", "Mark_Green",
                     "Size", new Vector2(54, 54),
                     "Text", TeamRedEnvelope > 10 ? "10+" : TeamRedEnvelope.ToString()
                 }));
            }
            else
            {
                CommandProcessor.Hide("TeamChat");
            }

            //红包红点
            if (TeamRedEnvelope > 0)
            {
                CommandProcessor.Execute(
                 CommandStream.CreateParam("TeamRedEnvelope",
                 new object[]
                 {
                     "Load", true,
                     "Image", "Mark_Green",
                     "Size", new Vector2(54, 54),
                     "Text", TeamRedEnvelope > 10 ? "10+" : TeamRedEnvelope.ToString()
                 }));
            }
            else
            {
                CommandProcessor.Hide("TeamRedEnvelope");
            }

            Social();
        }
    }

    /// <summary>
    /// Sets TeamMail to unread mail plus pending invitations when not in a team, then shows it with
    /// counts above 10 as 10+; Social reads this value on its next run.
    /// </summary>
    public void Mail()
    {
        TeamMail = MonoSingletonAC<TeamMessageHandler>.Inst.UnreadMailMsgCount;
        if (!UserProfile.Inst.InTeam && ProfileMgr.TeamProfile.GetInviterDatas() != null)
        {
            TeamMail += ProfileMgr.TeamProfile.GetInviterDatas().Count;
        }
        if (TeamMail > 0)
        {
            CommandProcessor.Execute(CommandStream.CreateParam("Mail",
                new object[]
                 {
                     "Load", true,                     
                     "Image", "Mark_Red",
                     "Size", new Vector2(54, 54),
                     "Text", TeamMail > 10 ? "10+" : TeamMail.ToString()
                 }));
        }
        else
        {
            CommandProcessor.Hide("Mail");
        }
    }

    /// <summary>
    /// Both coat markers show Coat.Count, which counts only entries of value 1.
    /// </summary>
    public void Coats()
    {
        if(Coat.Count > 0)
        {
            CommandProcessor.Execute(
                 CommandStream.CreateParam("Coat0",
                 new object[]
                 {
                     "Load", true,                      
                     "Image", "Mark_Red",
                     "Size", new Vector2(54, 54),
                     "Text", Coat.Count
                 }));
            CommandProcessor.Execute(
                 CommandStream.CreateParam("Coat1",
                 new object[]
                 {
                     "Load", true,                      
                     "Image", "Mark_Red",
                     "Size", new Vector2(54, 54),
                     "Text", Coat.Count
                 }));
        }
        else
        {
            CommandProcessor.Hide("Coat0");
            CommandProcessor.Hide("Coat1");
        }
    }

    /// <summary>
    /// True while Social_ChatPage is active; Team and Social use it to suppress the chat count
    /// while that page is open.
    /// </summary>
    private bool TeamChatIsActive
    {
        get
        {
            var isActive = PageMgr.IsPageActice("Social_ChatPage");
            return isActive;
        }
    }
    #endregion 更新提示
}
