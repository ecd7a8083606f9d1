/*
 * Caches player profiles by player id and opens a popup page for one of them. ShowInfo builds the
 * local user's entry from local singletons. Other players are served from the cache while their
 * entry is under 300 seconds old; otherwise ShowInfo sends a "GetPlayerInfo" request. UpdateInfo
 * loads a dictionary payload into a PlayerProfile through reflection, caches it and shows it. The
 * popup name passed to ShowInfo is reused by the later show and refresh calls, so ShowInfo must
 * run before them.
 */
using System.Collections.Generic;

public class PlayerProfile : IPrimeProfile
{
    private string _userAlias;
    private int exp;
    public BattleRecordProfile BattleRecordProfile = new BattleRecordProfile();
    public DonationProfile DonationProfile = new DonationProfile();
    public Dictionary<int, TeamProfile.InviterData> InviterDatas;
    public ReputationProfile ReputationProfile = new ReputationProfile();
    public SeasonProfile SeasonProfile = new SeasonProfile();
    public TankLevelProfile TankLevelProfile = new TankLevelProfile();
    public TankMedalProfile TankMedalProfile = new TankMedalProfile();
    public TankProfile TankProfile = new TankProfile();
    /// <summary>
    /// Server time in milliseconds when Load last ran; PlayerInfoPool treats the entry as fresh for
    /// 300 s after it.
    /// </summary>
    public long UpdateTime;
    public VipProfile VipProfile = new VipProfile();

    #region Property

    public int TeamId { get; set; }
    public string TeamAvatar { get; set; }
    public string TeamName { get; set; }

    /// <summary>
    /// Write-only properties like this let Load match a server key by name and pass its value
    /// straight to the matching sub-profile loader.
    /// </summary>
    public double Vip
    {
        set { VipProfile.LoadProfile(value); }
    }

    public string SeasonMedal
    {
        set { SeasonProfile.LoadMedalProfile(value); }
    }

    public int Medal
    {
        set { TankMedalProfile.LoadProfile(value); }
    }

    public string BattleRecord
    {
        set { BattleRecordProfile.LoadProfile(value); }
    }

    public string OwnedTank
    {
        set { TankProfile.LoadOwnedTank(value); }
    }

    public string TankLevel
    {
        set { TankLevelProfile.LoadProfile(value); }
    }

    public string Reputation
    {
        set { ReputationProfile.LoadProfile(value); }
    }

    public string Donation
    {
        set { DonationProfile.LoadProfile(value); }
    }

    public string InviteList
    {
        set
        {
            // Expects a JSON object whose keys are numeric player ids. If the text does not parse
            // as an object, the previous InviterDatas is left as it was.
            var content = MiniJSON.Json.Deserialize(value) as Dictionary<string, object>;
            if (null != content)
            {
                InviterDatas = new Dictionary<int, TeamProfile.InviterData>();
                foreach (var item in content)
                {
                    var invite = TeamProfile.InviterData.Load(item.Value as Dictionary<string, object>);
                    if (null != invite)
                    {
                        // int.Parse throws on a key that is not a number, which ends the loop with
                        // InviterDatas only partly filled.
                        var id = int.Parse(item.Key);
                        InviterDatas.Add(id, invite);
                    }
                }
            }
        }
    }
    #endregion Property
    #region IPrimeProfile

    public int id { get; set; }

    public string UserAlias
    {
        get { return _userAlias; }
        set { _userAlias = InputFilter.Filter(value, 0); }
    }

    public int Linked { get; set; }
    public string UserAvatar { get; set; }
    public int Level { get; set; }
    public string PlayerTag { get; set; }

    /// <summary>
    /// Setting Exp also recomputes Level and ExpProgress from the exp config, so whichever of Level
    /// and Exp is assigned last decides Level.
    /// </summary>
    public int Exp
    {
        get { return exp; }
        set
        {
            var levelGradeData = CfgDataCollection.GetExpCfgData(true);
            exp = value;
            Level = levelGradeData.GetLevel(exp);
            ExpProgress = levelGradeData.CalcLevelProgress(exp);
            if (Level == levelGradeData.MaxLevel)
            {
                ExpProgress = 1f;
            }
        }
    }

    public float ExpProgress { get; private set; }

    #endregion IPrimeProfile

    /// <summary>
    /// Sets each property a key of the server's player data names; nested objects reach the
    /// sub-profile setters as JSON text.
    /// </summary>
    public void Load(Dictionary<string, object> content)
    {
        foreach (var item in content)
        {
            // Lookup is by exact, case-sensitive name, so the key for id must be "id". Keys with
            // no matching property are ignored, as are properties without a public setter and null
            // values.
            var property = GetType().GetProperty(item.Key);
            if (property != null && property.GetSetMethod() != null && item.Value != null)
            {
                // Non-string targets go through Convert.ChangeType; for example, a long becomes an
                // int for TeamId. A value that cannot convert throws and stops the rest of the
                // load.
                property.SetValue(this, property.PropertyType == typeof(string)
                    ? item.Value as string ?? MiniJSON.Json.Serialize(item.Value)
                    : System.Convert.ChangeType(item.Value, property.PropertyType), null);
            }
        }
        UpdateTime = MonoSingleton<TimeManager>.Inst.ServerTimestamp_MS;
    }
}

public class PlayerInfoPool : Singleton<PlayerInfoPool>
{
    private const int UpdateInterval = 300;
    /// <summary>
    /// Id of the player on the popup last opened by ShowPage; Add and the team update refresh the
    /// page only for this id.
    /// </summary>
    private int _lastShownId;
    private string _popPageName;
    private readonly Dictionary<int, PlayerProfile> _pools = new Dictionary<int, PlayerProfile>();

    public void ShowInfo(int id, string popPageName)
    {
        _popPageName = popPageName;
        // The local user is always rebuilt or refreshed from local state instead of being
        // requested from the server.
        if (id == UserProfile.Inst.id)
        {
            if (!_pools.ContainsKey(id))
            {
                AddLocalUserProfile();
            }
            else
            {
                RefreshLocalProfile();
            }
            ShowPage(_pools[id]);
            return;
        }
        if (_pools.ContainsKey(id))
        {
            var playerProfile = _pools[id];
            // For example, with UpdateTime at 1,000,000 ms the cached profile is shown until
            // server time passes 1,300,000 ms; after that a new request is sent.
            if (playerProfile.UpdateTime + UpdateInterval * 1000L > MonoSingleton<TimeManager>.Inst.ServerTimestamp_MS)
            {
                ShowPage(playerProfile);
                return;
            }
        }
        // Nothing is shown on this path; UpdateInfo is the method that caches and shows a fetched
        // profile.
        MonoSingleton<Server>.Inst.HandRequest("GetPlayerInfo", id);
    }

    public void UpdateInfo(object obj)
    {
        var content = obj as Dictionary<string, object>;
        if (null != content)
        {
            var playerProfile = new PlayerProfile();
            playerProfile.Load(content);
            _pools[playerProfile.id] = playerProfile;
            ShowPage(playerProfile);
        }
    }

    /// <summary>
    /// Stores a profile built elsewhere and refreshes the open popup only if it already shows that
    /// player; unlike UpdateInfo, it never opens a page.
    /// </summary>
    public void Add(PlayerProfile playerProfile)
    {
        _pools[playerProfile.id] = playerProfile;
        if (playerProfile.id == _lastShownId)
        {
            PageMgr.RefreshPopPage(_popPageName, PageParam.Hash("PlayerProfile", playerProfile));
        }
    }

    private void ShowPage(PlayerProfile playerProfile)
    {
        // Outside the scene accepted by IsCKScene, nothing opens and _lastShownId keeps its old
        // value.
        if (!LevelManager.IsCKScene()) return;
        _lastShownId = playerProfile.id;
        PageMgr.ShowPopPage(_popPageName, PageParam.Hash("PlayerProfile", playerProfile));
    }

    /// <summary>
    /// Runs only while the local user is in a team. First, cached profiles of current members get
    /// the team's id, name and avatar. Then cached profiles still carrying this team id but no
    /// longer in the team are cleared. The leaderboard cache is updated from the pool in every
    /// case.
    /// </summary>
    public void UpdatePlayerProfileForTeamUpdate()
    {
        if (UserProfile.Inst.InTeam)
        {
            foreach (var item in ProfileMgr.TeamProfile.GeTeamMembers())
            {
                // The local user is skipped, and members not already cached are not added.
                if (item.Key != UserProfile.Inst.id && _pools.ContainsKey(item.Key))
                {
                    _pools[item.Key].TeamId = ProfileMgr.TeamProfile.id;
                    _pools[item.Key].TeamName = ProfileMgr.TeamProfile.TeamName;
                    _pools[item.Key].TeamAvatar = ProfileMgr.TeamProfile.TeamAvatar;
                    if (_pools[item.Key].id == _lastShownId)
                    {
                        PageMgr.RefreshPopPage(_popPageName, PageParam.Hash("PlayerProfile", _pools[item.Key]));
                    }
                }
            }
            // Only profile fields change inside this loop, never the dictionary itself, so
            // enumerating Keys stays valid.
            foreach (var key in _pools.Keys)
            {
                if (_pools[key].TeamId == ProfileMgr.TeamProfile.id && !ProfileMgr.TeamProfile.IsInTeam(key))
                {
                    _pools[key].TeamId = 0;
                    _pools[key].TeamName = string.Empty;
                    _pools[key].TeamAvatar = string.Empty;
                    if (key == _lastShownId)
                    {
                        PageMgr.RefreshPopPage(_popPageName, PageParam.Hash("PlayerProfile", _pools[key]));
                    }
                }
            }
        }
        Singleton<LeaderboardManager>.Inst.UpdateCachedLeaderboards(_pools);
    }

    /// <summary>
    /// Exp is assigned after Level here, so the level derived from the exp config replaces the
    /// copied one.
    /// </summary>
    private void AddLocalUserProfile()
    {
        var playerProile = new PlayerProfile();
        var userProfile = UserProfile.Inst;
        playerProile.id = userProfile.id;
        playerProile.UserAlias = userProfile.UserAlias;
        playerProile.Linked = userProfile.Linked;
        playerProile.UserAvatar = userProfile.UserAvatar;
        playerProile.Level = userProfile.Level;
        playerProile.PlayerTag = userProfile.PlayerTag;
        playerProile.Exp = userProfile.Exp;
        playerProile.TeamId = userProfile.TeamId;
        playerProile.TeamName = ProfileMgr.TeamProfile.TeamName;
        playerProile.TeamAvatar = ProfileMgr.TeamProfile.TeamAvatar;
        playerProile.VipProfile = (VipProfile)ProfileMgr.VipProfile;
        playerProile.SeasonProfile = (SeasonProfile)ProfileMgr.SeasonProfile;
        playerProile.TankMedalProfile = (TankMedalProfile)ProfileMgr.TankMedalProfile;
        playerProile.BattleRecordProfile = (BattleRecordProfile)ProfileMgr.BattleRecordProfile;
        playerProile.TankProfile = (TankProfile)ProfileMgr.TankProfile;
        playerProile.TankLevelProfile = (TankLevelProfile)ProfileMgr.TankLevelProfile;
        playerProile.ReputationProfile = (ReputationProfile)ProfileMgr.ReputationProfile;
        playerProile.DonationProfile = (DonationProfile)ProfileMgr.DonationProfile;
        _pools.Add(userProfile.id, playerProile);
    }

    /// <summary>
    /// Refreshes only the scalar fields plus team name and avatar; the sub-profiles set by
    /// AddLocalUserProfile stay as they are.
    /// </summary>
    private void RefreshLocalProfile()
    {
        var userProfile = UserProfile.Inst;
        var playerProile = _pools[userProfile.id];
        playerProile.UserAlias = userProfile.UserAlias;
        playerProile.Linked = userProfile.Linked;
        playerProile.UserAvatar = userProfile.UserAvatar;
        playerProile.Level = userProfile.Level;
        playerProile.PlayerTag = userProfile.PlayerTag;
        playerProile.Exp = userProfile.Exp;
        playerProile.TeamId = userProfile.TeamId;
        playerProile.TeamName = ProfileMgr.TeamProfile.TeamName;
        playerProile.TeamAvatar = ProfileMgr.TeamProfile.TeamAvatar;
    }
}
