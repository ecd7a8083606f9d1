/*
 * Drives four pop-up pages on a shared binding pattern: each bindable value sits in a private
 * property object, and public getters and setters read and write it for the view. The VIP purchase
 * page reads its config row from the "Index" page parameter, works out the price and whether the
 * wallet covers it, and ticks the remaining VIP time once a second through DataTimeEx.GetTimeStr.
 * The ranking page maps a tab index to a sub-page name. The reputation page polls a profile
 * countdown and hides itself when it runs out. The team request page rebuilds a pooled row list,
 * newest first, whenever a "TeamProfileUpdate" message arrives.
 */
using System;
using System.Collections.Generic;
using UIBinding;
using UnityEngine;

public class PopPage_PurchaseVIPModel : AbstractMode
{
    /// <summary>
    /// Built in PopPage_PurchaseVIP.OnRefresh from the config price, then used by Purchase for both
    /// the purchase decision and the analytics call, so Purchase before a successful refresh passes
    /// whatever this last held.
    /// </summary>
    public Cost cost;

    //------0 Index 
    private readonly IntProperty _privateIndexProperty;

    //------1 day
    private readonly Property<string> _privateDayProperty;

    //------2 Price
    private readonly Property<string> _privatePriceProperty;

    //------3 RemainingTime
    private readonly Property<string> _privateRemainingTimeProperty;

    //------4 IsVip
    private readonly BoolProperty _privateIsVipProperty;

    // ------5 Title 
    private readonly Property<string> _privateTitleProperty;

    // ------6 MoneyEnough 
    private BoolProperty _privateMoneyEnoughProperty;

    public PopPage_PurchaseVIPModel(AbstractPage basePage) : base(basePage)
    {
        this._privateIndexProperty = new IntProperty();
        this._privateDayProperty = new Property<string>();
        this._privatePriceProperty = new Property<string>();
        this._privateRemainingTimeProperty = new Property<string>();
        this._privateIsVipProperty = new BoolProperty();
        this._privateTitleProperty = new Property<string>();
        this._privateMoneyEnoughProperty = new BoolProperty();
    }

    [DoNotToLua]
    public int Index
    {
        get { return this._privateIndexProperty.GetValue(); }
        set { this._privateIndexProperty.SetValue(value); }
    }

    [DoNotToLua]
    public string Day
    {
        get { return this._privateDayProperty.GetValue(); }
        set { this._privateDayProperty.SetValue(value); }
    }

    [DoNotToLua]
    public string Price
    {
        get { return this._privatePriceProperty.GetValue(); }
        set { this._privatePriceProperty.SetValue(value); }
    }

    [DoNotToLua]
    public string RemainingTime
    {
        get { return this._privateRemainingTimeProperty.GetValue(); }
        set { this._privateRemainingTimeProperty.SetValue(value); }
    }

    [DoNotToLua]

    public bool IsVip
    {
        get { return this._privateIsVipProperty.GetValue(); }
        set { this._privateIsVipProperty.SetValue(value); }
    }

    [DoNotToLua]
    public string Title
    {
        get { return this._privateTitleProperty.GetValue(); }
        set { this._privateTitleProperty.SetValue(value); }
    }

    [DoNotToLua]
    public bool MoneyEnough
    {
        get { return this._privateMoneyEnoughProperty.GetValue(); }
        set { this._privateMoneyEnoughProperty.SetValue(value); }
    }

    /// <summary>
    /// The MoneyEnough check uses the value cached at the last OnRefresh, not a fresh wallet query.
    /// When it holds, the server request and then the analytics record both use the current Index.
    /// Either branch ends in OnTapClose, so the page closes whether the purchase was sent or the
    /// lack-of-resources warning was shown.
    /// </summary>
    public void Purchase()
    {
        if (MoneyEnough)
        {
            MonoSingleton<Server>.Inst.HandRequest("PurchaseVip", Index);
            int id = Index;
            GameAnalysis.Consume(id.ToString(),GameAnalysis.ConsumeType.购买高级帐号, cost);
        }
        else
        {
            PageHepler.WarnLackRes(CostType.ZS);
        }

        OnTapClose();
    }
}

public class PopPage_PurchaseVIP : AbstractPage<PopPage_PurchaseVIPModel>
{
    public PopPage_PurchaseVIP()
    {
    }

    public override void OnCreate()
    {
        StandardModel.Title = LanguageManager.GetValue("VIPAccount");
    }

    public override void OnBringIn()
    {
        // Starts after no delay and repeats every second. The method is found by its name string,
        // so renaming Refresh silently stops the ticking.
        InvokeRepeating("Refresh",0.0f,1.0f);
    }

    public override void OnDismiss()
    {
        // Stops the per-second Refresh started in OnBringIn so it does not keep running while the
        // page is dismissed.
        CancelInvoke();
    }

    /// <summary>
    /// Does nothing unless the page parameters carry "Index". If the config has no row for that
    /// index, Index is still updated but Day, Price, cost and MoneyEnough keep their earlier
    /// values.
    /// </summary>
    public override void OnRefresh()
    {
        if (Param.ContainsKey("Index"))
        {
            StandardModel.Index = int.Parse(Param["Index"].ToString());
            SeniorAccountItem item = CfgDataCollection.GetSeniorAccountCfgData().GetSeniorAccountItem(StandardModel.Index);
            if (item != null)
            {
                // A one-day row uses the singular "FormatDayOne" text, and any other count uses
                // "FormatDay".
                StandardModel.Day = item.Day == 1
                    ? LanguageManager.GetValue("FormatDayOne", item.Day)
                    : LanguageManager.GetValue("FormatDay", item.Day);
                StandardModel.Price = item.Price;
                // Price is shown as raw text but must also parse as a whole number, because
                // int.Parse throws on anything else.
                StandardModel.cost = new Cost(CostType.ZS, int.Parse(item.Price));
                StandardModel.MoneyEnough =
                    ProfileMgr.PlayerWallet.IsMoneyEnough(StandardModel.cost);
            }
        }
    }

    public void Refresh()
    {
        // A negative span, once the VIP end time has passed, makes GetTimeStr return an empty
        // string.
        TimeSpan time = ProfileMgr.VipProfile.GetEndTime() - MonoSingleton<TimeManager>.Inst.ServerDateTimeAtServerTimezone;
        StandardModel.RemainingTime = DataTimeEx.GetTimeStr(time);
        StandardModel.IsVip = ProfileMgr.VipProfile.IsVip();
    }
}

public static class DataTimeEx
{
    /// <summary>
    /// Renders only the two largest non-zero units, and drops the smaller one when it is zero. For
    /// 1 day 3 hours 20 minutes the result is the day count, the "d" text, a separator, then 3 and
    /// the "h" text, and the minutes are lost. For 90 seconds it is 1 with "m", then 30 with "s". A
    /// zero or negative span gives an empty string, while a span under one second but above zero
    /// gives "0" followed by the "s" text.
    /// </summary>
    public static string GetTimeStr(this TimeSpan time)
    {
        if (time.Ticks <= 0)
        {
            return string.Empty;
        }

        // True when the current language is not in the list below. Only then is a space placed
        // between the two units.
        bool flag = !languages.Contains(MonoSingleton<LanguageManager>.Inst.CurrentLanguage);

        if (time.Days >= 1)
        {
            if (time.Hours == 0)
            {
                return time.Days + LanguageManager.GetValue("d");
            }

            return time.Days + LanguageManager.GetValue("d") + (flag ? " " : string.Empty) + time.Hours +
                   LanguageManager.GetValue("h");
        }

        if (time.Hours >= 1)
        {
            if (time.Minutes == 0)
            {
                return time.Hours + LanguageManager.GetValue("h");
            }

            return time.Hours + LanguageManager.GetValue("h") + (flag ? " " : string.Empty) + time.Minutes +
                   LanguageManager.GetValue("m");
        }

        if (time.Minutes >= 1)
        {
            if (time.Seconds == 0)
            {
                return time.Minutes + LanguageManager.GetValue("m");
            }
            return time.Minutes + LanguageManager.GetValue("m") + (flag ? " " : string.Empty) + time.Seconds +
                   LanguageManager.GetValue("s");
        }

        return time.Seconds + LanguageManager.GetValue("s");
    }


    /// <summary>
    /// Languages whose two-unit strings are joined with no space between them.
    /// </summary>
    static List<SystemLanguage> languages = new List<SystemLanguage>()
    {
        SystemLanguage.ChineseSimplified,
        SystemLanguage.ChineseTraditional,
        SystemLanguage.Japanese,
        SystemLanguage.Korean,
    };
}

public class PopPage_Ranking : AbstractPage
{
    //------0 ActiveIndex 
    private readonly IntProperty _privateActiveIndexProperty;

    /// <summary>
    /// Slot 0 is an empty entry, so ActiveIndex values 1 to 3 select the three tab pages. Any index
    /// past 3 throws when the list is indexed.
    /// </summary>
    public List<string> _tabPageNames = new List<string>()
    {
        string.Empty,
        "Ranking_MyLeaguePage",
        "Ranking_TopPlayerPage",
        "Ranking_TopTeamPage"
    };

    public PopPage_Ranking()
    {
        this._privateActiveIndexProperty = new IntProperty();
    }

    [DoNotToLua]
    public int ActiveIndex
    {
        get { return this._privateActiveIndexProperty.GetValue(); }
        set { this._privateActiveIndexProperty.SetValue(value); }
    }

    public override void OnCreate()
    {
    }

    /// <summary>
    /// Every bring-in opens on tab 1. A "leagueChange" entry is passed on to that tab and then
    /// removed from this page's own parameters, so a later bring-in without a new change does not
    /// forward it again. "BKGFade" is sent in both branches.
    /// </summary>
    public override void OnBringIn()
    {
        ActiveIndex = 1;
        PageParam pageparam = null;
        if (Param.ContainsKey("leagueChange"))
        {
            ActiveIndex = 1;
            // Unboxing cast, so the parameter must be stored as a boxed int. A value stored as a
            // long or a string would throw here.
            int change = (int) Param["leagueChange"];
            pageparam = PageParam.Hash("leagueChange", change);
            Param.Remove("leagueChange");
            pageparam.Add("BKGFade", 1);
        }
        else
        {
            pageparam = PageParam.Hash("BKGFade", 1);
        }

        ShowTabPage(_tabPageNames[ActiveIndex], pageparam);
    }

    public override void OnDismiss()
    {
    }

    /// <summary>
    /// The first argument must be a boxed int tab index. Unlike OnBringIn, switching tabs passes no
    /// parameters to the sub-page.
    /// </summary>
    public void OnTapTab(object[] param)
    {
        if (param != null && param.Length > 0)
        {
            ActiveIndex = (int) param[0];
            ShowTabPage(_tabPageNames[ActiveIndex], null);
        }
    }

    public void OnTapClose()
    {
        Hide();
    }
}

public class PopPage_Reputation : AbstractPage
{
    //------0 Title
    private readonly UIBinding.Property<string> _privateTitleProperty;

    //------1 Reputation
    private readonly UIBinding.IntProperty _privateReputationProperty;

    //------2 LeftTime
    private readonly Property<string> _privateLeftTimeProperty;

    /// <summary>
    /// Taken in OnCreate, so Refresh depends on OnCreate having run before OnBringIn starts the
    /// timer.
    /// </summary>
    private IReputationProfile pro;

    public PopPage_Reputation()
    {
        this._privateTitleProperty = new Property<string>();
        this._privateReputationProperty = new IntProperty();
        this._privateLeftTimeProperty = new Property<string>();
    }

    [DoNotToLua]
    public string Title
    {
        get { return _privateTitleProperty.GetValue(); }
        set { _privateTitleProperty.SetValue(value); }
    }

    [DoNotToLua]
    public int Reputation
    {
        get { return _privateReputationProperty.GetValue(); }
        set { _privateReputationProperty.SetValue(value); }
    }

    [DoNotToLua]
    public string LeftTime
    {
        get { return _privateLeftTimeProperty.GetValue(); }
        set { _privateLeftTimeProperty.SetValue(value); }
    }


    /// <summary>
    /// 刷新
    /// </summary>
    private void Refresh()
    {
        // RefreshReputationValue returns the time still left. While that is positive the message
        // shows it formatted, and once it reaches zero or below the text is cleared and the page
        // hides itself.
        Reputation = pro.ReputationValue;
        int left = pro.RefreshReputationValue();
        if (left > 0)
        {
            LeftTime = LanguageManager.GetValue("ReputationDeliverMsg", TimeFormatter.FormatTime(left));
        }
        else
        {
            LeftTime = string.Empty;
            this.Hide();
        }
    }

    public override void OnCreate()
    {
        pro = ProfileMgr.ReputationProfile;
        Title = LanguageManager.GetValue("CanotBattle");
    }

    public override void OnBringIn()
    {
        // Refresh is private but still reached, because Unity invokes it by its name string once a
        // second starting now.
        this.InvokeRepeating("Refresh", 0f, 1f);
    }

    public override void OnDismiss()
    {
        // Stops the timer before the base class runs its own dismiss handling, which this page,
        // unlike the others here, also calls.
        this.CancelInvoke();
        base.OnDismiss();
    }

    public void OnTapClose()
    {
        Hide();
    }
}

public class PopPage_Request : AbstractPage
{
    //------0 TeamMember
    private readonly Property<string> _privateTeamMemberProperty;

    //------1 Title
    private readonly Property<string> _privateTitleProperty;

    //------2 RequestCount
    private readonly IntProperty _privateRequestCountProperty;

    //------3 RequestList
    private readonly Collection<TeamRequestModel> _privateRequestList;

    /// <summary>
    /// One bindable row in the request list. Rows are reused between refreshes and hidden through
    /// Visible rather than removed.
    /// </summary>
    public class TeamRequestModel : ItemContext
    {
        /// <summary>
        /// Requester id given to SetUp, and the key used by the agree, refuse and info actions.
        /// </summary>
        private int _id;

        public TeamRequestModel()
        {
        }

        //------0 Alias
        private readonly Property<string> _privateAliasProperty = new Property<string>();

        //------1 Level
        private readonly IntProperty _privateLevelProperty = new IntProperty();

        //------2 Medal
        private readonly IntProperty _privateMedalProperty = new IntProperty();

        //------3 LeagueVisible
        private readonly BoolProperty _privateLeagueVisibleProperty = new BoolProperty();

        //------4 League
        private readonly Property<string> _privateLeagueProperty = new Property<string>();

        //------5 LevelIcon
        private readonly Property<string> _privateLevelIconProperty = new Property<string>();

        //------6 LevelIconVisible
        private readonly BoolProperty _privateLevelIconVisibleProperty = new BoolProperty();

        //------7 Visible
        private readonly BoolProperty _privateVisibleProperty = new BoolProperty();

        //------8 CanProcess
        private readonly BoolProperty _privateCanProcessProperty = new BoolProperty();

        [DoNotToLua]
        public string Alias
        {
            get { return _privateAliasProperty.GetValue(); }
            set { _privateAliasProperty.SetValue(value); }
        }

        [DoNotToLua]
        public int Level
        {
            get { return _privateLevelProperty.GetValue(); }
            set { _privateLevelProperty.SetValue(value); }
        }

        [DoNotToLua]
        public int Medal
        {
            get { return _privateMedalProperty.GetValue(); }
            set { _privateMedalProperty.SetValue(value); }
        }

        [DoNotToLua]
        public bool LeagueVisible
        {
            get { return _privateLeagueVisibleProperty.GetValue(); }
            set { _privateLeagueVisibleProperty.SetValue(value); }
        }

        [DoNotToLua]
        public string League
        {
            get { return _privateLeagueProperty.GetValue(); }
            set { _privateLeagueProperty.SetValue(value); }
        }

        [DoNotToLua]
        public string LevelIcon
        {
            get { return _privateLevelIconProperty.GetValue(); }
            set { _privateLevelIconProperty.SetValue(value); }
        }

        [DoNotToLua]
        public bool LevelIconVisible
        {
            get { return _privateLevelIconVisibleProperty.GetValue(); }
            set { _privateLevelIconVisibleProperty.SetValue(value); }
        }

        public void ClickRefuse()
        {
            TeamProcessor.HandleRequestJoinTeam(false, _id, this.Alias);
        }

        public void ClickAgree()
        {
            TeamProcessor.HandleRequestJoinTeam(true, _id, this.Alias);
        }

        public void ClickInfo()
        {
            Singleton<PlayerInfoPool>.Inst.ShowInfo(_id, "PopPage_PersonalData");
        }

        /// <summary>
        /// Fills every bound field from the pending entry. The medal value is turned into a league
        /// show level and a stage. The stage icon is shown only when the stage is above zero.
        /// CanProcess comes from whether the local user may invite, so it is the same for every
        /// row. Visible is set last, which is what brings a hidden pooled row back.
        /// </summary>
        public void SetUp(int id, TeamProfile.PendingData pendingData)
        {
            this._id = id;
            this.Alias = pendingData.Name;
            this.Level = pendingData.Level;
            Medal = pendingData.Medal;
            LeagueVisible = true;
            int show, stage;
            CfgDataCollection.GetLeagueCfgData().GetShowLevelAndLevelIcon(pendingData.Medal, out show, out stage);
            League = UIDataUtils.GetLeagueIcon(show);
            if (stage > 0)
            {
                LevelIconVisible = true;
                LevelIcon = UIDataUtils.GetLeagueLevelIcon(stage);
            }
            else
            {
                LevelIconVisible = false;
            }
            this.CanProcess = ProfileMgr.TeamProfile.CanInvite(UserProfile.Inst.id);
            this.Visible = true;
        }

        [DoNotToLua]
        public bool Visible
        {
            get { return this._privateVisibleProperty.GetValue(); }
            set { this._privateVisibleProperty.SetValue(value); }
        }

        [DoNotToLua]
        public bool CanProcess
        {
            get { return this._privateCanProcessProperty.GetValue(); }
            set { this._privateCanProcessProperty.SetValue(value); }
        }
    }

    public PopPage_Request()
    {
        this._privateTeamMemberProperty = new Property<string>();
        this._privateTitleProperty = new Property<string>();
        this._privateRequestCountProperty = new IntProperty();
        this._privateRequestList = new Collection<TeamRequestModel>();
    }

    [DoNotToLua]
    public string TeamMember
    {
        get { return this._privateTeamMemberProperty.GetValue(); }
        set { this._privateTeamMemberProperty.SetValue(value); }
    }

    [DoNotToLua]
    public string Title
    {
        get { return this._privateTitleProperty.GetValue(); }
        set { this._privateTitleProperty.SetValue(value); }
    }

    [DoNotToLua]
    public int RequestCount
    {
        get { return this._privateRequestCountProperty.GetValue(); }
        set { this._privateRequestCountProperty.SetValue(value); }
    }

    [DoNotToLua]
    public Collection<TeamRequestModel> RequestList
    {
        get { return this._privateRequestList; }
    }

    public void OnTapClose()
    {
        Hide();
    }

    #region window manager
    /// <summary>
    /// Listening only while the component is enabled keeps the list updating while the page is
    /// active and drops the handler when it is disabled.
    /// </summary>
    private void OnEnable()
    {
        Messenger.AddListener("TeamProfileUpdate", UpdateRequestList);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("TeamProfileUpdate", UpdateRequestList);

    }
    #endregion

    public override void OnCreate()
    {
        Title = LanguageManager.GetValue("TeamRequestTitle");
    }

    public override void OnBringIn()
    {
        UpdateRequestList();
    }

    /// <summary>
    /// Fills pooled rows in newest-first order, fetching or creating the row at each index.
    /// RequestCount is the number filled. For example, with 2 pending entries and 5 pooled rows,
    /// rows 0 and 1 are set up, RequestCount becomes 2, and rows 2 to 4 are hidden.
    /// </summary>
    private void UpdateRequestList()
    {
        TeamMember = ProfileMgr.TeamProfile.TeamMemberCount + "/" + ProfileMgr.TeamProfile.TeamCount;
        List<int> ids = DictionarySort(ProfileMgr.TeamProfile.GetPendingDatas());

        int index = 0;
        for (; index < ids.Count; index++)
        {
            int id = ids[index];
            TeamProfile.PendingData data = ProfileMgr.TeamProfile.GetPendingDatas()[id];
            TeamRequestModel model = UIBindingHelper.GetItem<TeamRequestModel>(index, RequestList);
            model.SetUp(id, data);
        }

        RequestCount = index;
        for (; index < RequestList.Count; index++)
        {
            TeamRequestModel model = RequestList.GetItem(index);
            model.Visible = false;
        }
    }

    /// <summary>
    /// Copies the entries into a list and sorts them by Time, largest first, then returns the keys
    /// only. For keys A, B and C with times 5, 9 and 7 the result is B, C, A. An empty dictionary
    /// gives an empty list. List.Sort is not stable, so entries with equal times come out in no
    /// fixed order.
    /// </summary>
    private static List<int> DictionarySort(Dictionary<int, TeamProfile.PendingData> dic)
    {
        List<int> res = new List<int>();
        if (dic.Count > 0)
        {
            List<KeyValuePair<int, TeamProfile.PendingData>> vList =
                new List<KeyValuePair<int, TeamProfile.PendingData>>(dic);
            vList.Sort(
                (KeyValuePair<int, TeamProfile.PendingData> s1, KeyValuePair<int, TeamProfile.PendingData> s2) =>
                {
                    return s2.Value.Time.CompareTo(s1.Value.Time);
                }
            );
            foreach (var temp in vList)
            {
                res.Add(temp.Key);
            }

            return res;
        }

        return res;
    }
}
