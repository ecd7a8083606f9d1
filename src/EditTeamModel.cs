/*
 * Holds the bindable state of a team create-or-edit form: name, description, avatar, type, join
 * requirement, edit mode and whether the player can afford creation. The owning page seeds the
 * index fields and the strings, then calls the two Update methods so the display strings match.
 * Arrow clicks step TeamTypeIndex or TeamRequireIndex with wraparound and refresh the matching
 * display string. ClickConfirm checks, in order, funds (create mode only), an empty name, and the
 * page's duplicate-name and filter-word flags. It then either sends an edit with the current
 * values or shows a confirmation dialog that creates the team.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UIBinding;

public class EditTeamModel : AbstractMode
{
    private Social_CreatTeamPage _creatTeamPage;

    private readonly Property<string> _privateTeamNameProperty = new Property<string>();
    private readonly Property<string> _privateTeamDescProperty = new Property<string>();
    private readonly Property<string> _privateTeamAvatarProperty = new Property<string>();
    private readonly Property<string> _privateTeamTypeProperty = new Property<string>();
    private readonly Property<string> _privateTeamRequireProperty = new Property<string>();

    private readonly BoolProperty _privateIsEditProperty = new BoolProperty();
    private readonly BoolProperty _privateIsEnoughProperty = new BoolProperty();

    public int TeamTypeIndex = 0;
    public int TeamRequireIndex = 0;
    /// <summary>
    /// Filled in the constructor with 0, 100, 200 … 100000, which is 1001 entries; TeamRequireIndex
    /// indexes into it.
    /// </summary>
    public readonly List<int> TeamRequireList = new List<int>();

    public EditTeamModel(AbstractPage page) : base(page)
    {
        _creatTeamPage = (Social_CreatTeamPage) page;
        // The bound is inclusive, so 100000 is the last entry at index 1000, and index 0 holds 0.
        for (int i = 0; i <= 100000; i = i + 100)
        {
            TeamRequireList.Add(i);
        }

        // Cached for binding only; ClickConfirm reads the cost from config again rather than from
        // this property.
        CreateTeamCost = CfgDataCollection.GetMiscCfgData(true).CreateTeamCost;
    }

    public string TeamName
    {
        get { return _privateTeamNameProperty.GetValue(); }
        set { _privateTeamNameProperty.SetValue(value); }
    }

    public string TeamDesc
    {
        get { return _privateTeamDescProperty.GetValue(); }
        set { _privateTeamDescProperty.SetValue(value); }
    }

    public bool IsEdit
    {
        get { return _privateIsEditProperty.GetValue(); }
        set { _privateIsEditProperty.SetValue(value); }
    }

    public string TeamAvatar
    {
        get { return _privateTeamAvatarProperty.GetValue(); }
        set { _privateTeamAvatarProperty.SetValue(value); }
    }

    public string TeamType
    {
        get { return _privateTeamTypeProperty.GetValue(); }
        set { _privateTeamTypeProperty.SetValue(value); }
    }

    public string TeamRequire
    {
        get { return _privateTeamRequireProperty.GetValue(); }
        set { _privateTeamRequireProperty.SetValue(value); }
    }

    public bool IsEnough
    {
        get { return _privateIsEnoughProperty.GetValue(); }
        set { _privateIsEnoughProperty.SetValue(value); }
    }

    public void ClickTeamTypeArrow(object[] param)
    {
        int num = Enum.GetValues(typeof(TeamTypeEnum)).Length;
        // param[0] must be a boxed int, normally +1 or -1.
        int increment = (int) param[0];

        TeamTypeIndex += increment;
        // The wrap checks test only for exactly -1 and num, so each single step wraps at either
        // end. For example, from 0 a step of -1 gives num - 1, and from num - 1 a step of +1 gives
        // 0.
        if (TeamTypeIndex == -1)
        {
            TeamTypeIndex = num - 1;
        }

        if (TeamTypeIndex == num)
        {
            TeamTypeIndex = 0;
        }

        UpdateTeamTypeValue();
    }

    public void ClickTeamRequireArrow(object[] param)
    {
        int increment = (int) param[0];

        // With 1001 entries, stepping back from 0 gives 1000 (value 100000), and stepping forward
        // from 1000 gives 1001, which wraps to 0.
        TeamRequireIndex += increment;
        if (TeamRequireIndex == -1)
        {
            TeamRequireIndex = TeamRequireList.Count - 1;
        }

        if (TeamRequireIndex == TeamRequireList.Count)
        {
            TeamRequireIndex = 0;
        }

        UpdateTeamRequireValue();
    }

    public void UpdateTeamTypeValue()
    {
        TeamType = LocalizeUtils.GetTeamType(TeamTypeIndex);
    }

    public void UpdateTeamRequireValue()
    {
        // A value of 0 shows the localized no-requirement text; otherwise the number is shown, so
        // index 5 displays "500".
        TeamRequire = TeamRequireList[TeamRequireIndex] == 0
            ? LanguageManager.GetValue("NoRequire")
            : TeamRequireList[TeamRequireIndex].ToString();
    }

    private readonly IntProperty _privateCreateTeamCostProperty = new IntProperty();

    public int CreateTeamCost
    {
        get { return _privateCreateTeamCostProperty.GetValue(); }
        set { _privateCreateTeamCostProperty.SetValue(value); }
    }

    public void ClickConfirm()
    {
        // Edit mode skips the funds check, since only creation is charged here.
        if (!IsEnough && !IsEdit)
        {
            PageHepler.WarnLackRes(CostType.JB);
            return;
        }

        if (string.IsNullOrEmpty(TeamName))
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("TeamNameIsNull"), Color.red);
            return;
        }

        // Both flags are kept by the page: the first by the name check on end of edit and the
        // server reply, the second by the input filter on each keystroke.
        if (_creatTeamPage.NameAreadyExist)
        {
            _creatTeamPage.NameExist();
            return;
        }

        if (_creatTeamPage.NameContainFilterWord)
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("SensitiveWordsWarning"), Color.red);
            return;
        }

        if (IsEdit)
        {
            // Compares avatar, type, description and requirement with the stored team profile, and
            // sends no request when all four match.
            if (TeamAvatar != ProfileMgr.TeamProfile.TeamAvatar ||
                TeamTypeIndex != (int) ProfileMgr.TeamProfile.TeamType ||
                TeamDesc != ProfileMgr.TeamProfile.TeamDesc ||
                TeamRequireList[TeamRequireIndex] != ProfileMgr.TeamProfile.TeamRequire)
            {
                TeamProcessor.EditTeam(TeamAvatar, (TeamTypeEnum) TeamTypeIndex, TeamRequireList[TeamRequireIndex],
                    TeamDesc);
            }
        }
        else
        {
            // Cancel has no callback. The OK handler reads the cost again and checks the wallet
            // once more, because IsEnough was computed when the page was brought in. If funds are
            // short at that point, nothing happens.
            DialogPage.Show("Tip", LanguageManager.GetValue("CreateTeamConfirmMsg", CfgDataCollection.GetMiscCfgData(true).CreateTeamCost.ToString()), "Cancel", null, "Ok", () =>
                {
                    Cost cost = new Cost()
                    {
                        CostType = CostType.JB,
                        Value = CfgDataCollection.GetMiscCfgData(true).CreateTeamCost,
                    };
                    bool enough = ProfileMgr.PlayerWallet.IsMoneyEnough(cost);

                    if (enough)
                    {
                        TeamProcessor.CreateTeam(TeamName, TeamAvatar, (TeamTypeEnum) TeamTypeIndex,
                            TeamRequireList[TeamRequireIndex], TeamDesc);
                    }
                },
                true);
        }
    }

    public void ChangeAvatar()
    {
        // Passes the current avatar and this page's name, so the avatar page can return here; the
        // page's OnBringIn reads a returned TeamAvatar from Param.
        Page.ParentPage.ShowTabPage("Social_TeamAvatarPage", PageParam.Hash("TeamAvatar", TeamAvatar, "ReturnPage",
            Page.PageName));
    }
}
