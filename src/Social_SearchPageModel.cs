/*
 * Holds the bindable state of the team search page and the handlers for its controls. The
 * constructor builds a list of medal thresholds from 0 to 10000 in steps of 100 and sets the
 * member range from 1 to the configured maximum. Each arrow handler moves the medal index or one
 * member bound by the signed step in param[0] and wraps around at the ends. ClickSearch turns the
 * trimmed text and these filters into a "SearchTeam" server request. The page fills SearchResults
 * later, when the manager raises its result events.
 */
using System;
using System.Collections.Generic;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 搜索队伍页面的ViewModel
/// </summary>
public class Social_SearchPageModel : AbstractMode
{
    /// <summary>
    /// Team size limit read from the misc config; both member-bound handlers wrap against it.
    /// </summary>
    private readonly int _maxMember;

    /// <summary>
    /// Ascending medal thresholds: 101 entries, 0, 100, ..., 10000. _searchMedalIndex points into
    /// this list.
    /// </summary>
    private readonly List<int> _teamMedalList;
    /// <summary>
    /// Only read while the constructor builds the list, so changing it afterwards does not change
    /// the thresholds.
    /// </summary>
    public int _maxSearchMedal;
    private int _searchMedalIndex;

    public Social_SearchPageModel(AbstractPage basePage) : base(basePage)
    {
        _teamMedalList = new List<int>();
        _maxSearchMedal = 10000;
        for (var i = 0; i <= _maxSearchMedal; i += 100)
        {
            _teamMedalList.Add(i);
        }

        _maxMember = CfgDataCollection.GetMiscCfgData().MaxTeamMemberCount;
        MemberMax = _maxMember;
        MemberMin = 1;

        // The index must be set before UpdateSearchMedal reads the list with it.
        _searchMedalIndex = 0;
        UpdateSearchMedal();
        CanSearch = false;
    }
    public void ClickCanJoinOnly()
    {
        IsCanJoinOnly = !IsCanJoinOnly;
    }

    public void OnTapSeniorSearch()
    {
        SeniorSearch = !SeniorSearch;
        if (SeniorSearch)
        {
            NoResultFoundVisible = false;
        }
    }

    /// <summary>
    /// A step that goes below 0 jumps to the last entry, and one that reaches the count returns to
    /// 0. For example, index 0 with step -1 becomes -1, then 100, which shows "10000".
    /// </summary>
    public void ClickMedalArrow(object[] param)
    {
        var index = (int) param[0];

        _searchMedalIndex += index;
        var listCount = _teamMedalList.Count;

        if (_searchMedalIndex < 0)
            _searchMedalIndex = listCount - 1;

        if (_searchMedalIndex == listCount)
            _searchMedalIndex = 0;

        UpdateSearchMedal();
    }

    private void UpdateSearchMedal()
    {
        // A threshold of 0 is shown as the localized "NoRequire" text instead of the digit.
        SearchMedal = _teamMedalList[_searchMedalIndex] == 0
            ? LanguageManager.GetValue("NoRequire")
            : _teamMedalList[_searchMedalIndex].ToString();
    }

    /// <summary>
    /// Below 1 the minimum wraps to the current maximum, and above the maximum it wraps to 1. For
    /// example, with max 5 and min 5, a step of +1 gives 6, then 1.
    /// </summary>
    public void ClickMinMemberArrow(object[] param)
    {
        var index = (int) param[0];

        MemberMin += index;
        if (MemberMin < 1)
            MemberMin = MemberMax;
        if (MemberMin > MemberMax)
            MemberMin = 1;
    }

    /// <summary>
    /// Below the minimum the maximum wraps to the config limit, and above the limit it wraps to the
    /// minimum. For example, with limit 5, min 2 and max 5, a step of +1 gives 6, then 2.
    /// </summary>
    public void ClickMaxMemberArrow(object[] param)
    {
        var index = (int) param[0];

        MemberMax += index;
        if (MemberMax < MemberMin)
            MemberMax = _maxMember;
        if (MemberMax > _maxMember)
            MemberMax = MemberMin;
    }

    public void ClickSearch()
    {
        // Cleared first, so a click that ends up sending nothing still hides the notice.
        NoResultFoundVisible = false;

        var searchText = SearchText;
        if (!string.IsNullOrEmpty(searchText))
        {
            searchText = searchText.Trim();
            if (searchText.Length > 0)
            {
                SeniorSearch = false;
                var key = "Name";
                var value = searchText;
                // A leading "#" with at least one more character searches by tag with the "#"
                // removed: "#abc" sends Tag "abc", while a lone "#" sends Name "#".
                if (searchText.StartsWith("#") && searchText.Length > 1)
                {
                    key = "Tag";
                    value = value.Substring(1);
                }

                if (value.Length > 0)
                {
                    // An inverted member range returns silently without a request.
                    if (MemberMin > MemberMax)
                    {
                        return;
                    }

                    // The arguments are the key, the value, the numeric medal threshold (not its
                    // display text), min, max, and 1 or 0 for can-join-only.
                    MonoSingleton<Server>.Inst.HandRequest("SearchTeam",
                        new object[] { key, value, _teamMedalList[_searchMedalIndex], MemberMin, MemberMax,IsCanJoinOnly ? 1 : 0 });
                }
            }
        }
    }
    public override void OnTapClose()
    {
     
    }


    #region properties

    /// <summary>
    /// Each public property reads and writes through a backing UIBinding property object instead of
    /// holding its own field.
    /// </summary>
    public bool CanSearch
    {
        get { return _privateCanSearchProperty.GetValue(); }
        set { _privateCanSearchProperty.SetValue(value); }
    }

    private readonly BoolProperty _privateCanSearchProperty = new BoolProperty();

    public string SearchText
    {
        get { return _privateSearchTextProperty.GetValue(); }
        set { _privateSearchTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateSearchTextProperty = new Property<string>();

    public string SearchResultLabel
    {
        get { return _privateSearchResultLabelProperty.GetValue(); }
        set { _privateSearchResultLabelProperty.SetValue(value); }
    }

    private readonly Property<string> _privateSearchResultLabelProperty = new Property<string>();

    public bool IsCanJoinOnly
    {
        get { return _privateIsCanJoinOnlyProperty.GetValue(); }
        set { _privateIsCanJoinOnlyProperty.SetValue(value); }
    }

    private readonly BoolProperty _privateIsCanJoinOnlyProperty = new BoolProperty();

    public string SearchMedal
    {
        get { return _privateSearchMedalProperty.GetValue(); }
        set { _privateSearchMedalProperty.SetValue(value); }
    }

    private readonly Property<string> _privateSearchMedalProperty = new Property<string>();

    public int MemberMin
    {
        get { return _privateMemberMinProperty.GetValue(); }
        set { _privateMemberMinProperty.SetValue(value); }
    }

    private readonly IntProperty _privateMemberMinProperty = new IntProperty();

    public int MemberMax
    {
        get { return _privateMemberMaxProperty.GetValue(); }
        set { _privateMemberMaxProperty.SetValue(value); }
    }

    private readonly IntProperty _privateMemberMaxProperty = new IntProperty();

    public bool SeniorSearch
    {
        get { return _privateSeniorSearchProperty.GetValue(); }
        set { _privateSeniorSearchProperty.SetValue(value); }
    }

    private readonly BoolProperty _privateSeniorSearchProperty = new BoolProperty();

    public Vector3 SeniorSearchButtonRotation
    {
        get { return _privateSeniorSearchButtonRotationProperty.GetValue(); }
        set { _privateSeniorSearchButtonRotationProperty.SetValue(value); }
    }

    private readonly Vector3Property _privateSeniorSearchButtonRotationProperty = new Vector3Property();

    /// <summary>
    /// There is no setter; the page fills and hides items inside this same collection.
    /// </summary>
    public Collection<TeamItemModel> SearchResults
    {
        get { return _privateSearchResults; }
    }

    private readonly Collection<TeamItemModel> _privateSearchResults = new Collection<TeamItemModel>();

    public bool NoResultFoundVisible
    {
        get { return _privateNoResultFoundVisibleProperty.GetValue(); }
        set { _privateNoResultFoundVisibleProperty.SetValue(value); }
    }

    private readonly BoolProperty _privateNoResultFoundVisibleProperty = new BoolProperty();

    #endregion
}
