/*
 * Fills a team-info model from a TeamProfile passed in the page parameters, and uses the viewer's
 * membership, level and the profile's join rules to decide whether they may edit, extend or join
 * the team and which join controls show. Members are listed by medal value, highest first; item
 * models are reused by index and any surplus ones are hidden. OnCreate creates the member bubble,
 * and the other callbacks all dereference it. The bubble is hidden when the page is brought in or
 * dismissed, and LateUpdate hides it on a click or touch that lands outside it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class Social_TeamInfoPage : AbstractPage<Social_TeamInfoModel>
{
    public Transform MyTeamInfo;
    public RectTransform bubbleRect;

    /// <summary>
    /// Cached on the first click or touch that LateUpdate sees while the bubble is visible, taken
    /// from the parent Canvas's world camera.
    /// </summary>
    private Camera uiCam;


    public Social_TeamInfoPage()
        : base()
    {
	}

    public override void OnCreate()
    {
        StandardModel.Bubble = new TeamMemberBubble();
    }

    public override void OnRefresh()
    {
        // If the key is missing or its value is null, the model keeps whatever values it held
        // before.
        if (Param.ContainsKey("TeamProfile"))
        {
            TeamProfile profile = (TeamProfile)Param["TeamProfile"];
            if (profile != null)
            {
                //  籍衏颲漪
                StandardModel.TeamName = profile.TeamName;

                //  籍衏漪湔
                StandardModel.TeamDesc = profile.TeamDesc;

                //  籍衏芞釬
                StandardModel.TeamAvatar = profile.TeamAvatar;

                //  籍衏炵極
                StandardModel.TeamTag = profile.TeamTag;

                //  籍衏褫耋
                StandardModel.TeamMedal = profile.TeamMedal;

                //  籍衏腕倓褫耋
                StandardModel.TeamRequire = profile.TeamRequire;

                //  籍衏倰侂
                StandardModel.TeamType = LocalizeUtils.GetTeamType(profile.TeamType);

                //  籍衏俶勛載
                StandardModel.TeamCount = profile.TeamCount;

                //  籍衏ID
                StandardModel.TeamId = profile.id;

                int cur = profile.GeTeamMembers().Count;
                // With 3 members and a TeamCount of 10, this gives the localized label followed by
                // "3/10".
                StandardModel.MemberInfo = string.Format("{0}{1}", LanguageManager.GetValue("MemberLabel"), string.Format("{0}/{1}", cur, profile.TeamCount));

                if (profile.InTeam)
                {
                    StandardModel.IsMyTeam = true;

                    //  岆瘁孟扞沱籍
                    StandardModel.CanEdit = profile.CanEditTeam(UserProfile.Inst.id);

                    if (StandardModel.CanEdit)
                    {
                        // Extending is offered only below the configured cap: a TeamCount of 20
                        // against a maximum of 30 gives true, and 30 gives false.
                        StandardModel.CanExtend = profile.TeamCount < CfgDataCollection.GetMiscCfgData().MaxTeamMemberCount;
                    }
                    else
                    {
                        StandardModel.CanExtend = false;
                    }

                    StandardModel.JoinVisible = false;
                    StandardModel.CanJoin = false;
                    StandardModel.AlreadySendRequestVisible = false;
                }
                else
                {
                    StandardModel.IsMyTeam = false;
                    StandardModel.CanEdit = false;
                    StandardModel.CanExtend = false;
                    // The checks run in order and the first match wins: the viewer is already in a
                    // team, then their level is below the unlock limit, then the profile's own
                    // join rules, then a free team, then a pending request. A free team therefore
                    // never shows the already-sent state.
                    if (UserProfile.Inst.InTeam)
                    {
                        //  蓡瀾鷏忡孟扞沱籍
                        StandardModel.CanJoin = false;
                        StandardModel.JoinVisible = false;
                        StandardModel.AlreadySendRequestVisible = false;
                    }
                    else if (UserProfile.Inst.Level < CfgDataCollection.GetMiscCfgData().UnlockSocialLimit)
                    {
                        StandardModel.CanJoin = false;
                        StandardModel.JoinVisible = true;
                        StandardModel.AlreadySendRequestVisible = false;
                        // The level-gate branch sets reason code 1 itself. The branch below gets
                        // its reason from CanJoin's out argument.
                        StandardModel.CanNotJoinReason = 1;
                    }
                    else if (!profile.CanJoin(UserProfile.Inst.id, ProfileMgr.TankMedalProfile.GetMedal(), out StandardModel.CanNotJoinReason))
                    {
                        StandardModel.CanJoin = false;
                        StandardModel.JoinVisible = true;
                        StandardModel.AlreadySendRequestVisible = false;
                    }
                    else if (profile.TeamType == TeamTypeEnum.Free)
                    {
                        StandardModel.CanJoin = true;
                        StandardModel.JoinVisible = true;
                        StandardModel.AlreadySendRequestVisible = false;
                    }
                    else if (profile.InPendingList(UserProfile.Inst.id))
                    {
                        StandardModel.CanJoin = false;
                        StandardModel.JoinVisible = false;
                        StandardModel.AlreadySendRequestVisible = true;
                    }
                    else
                    {
                        StandardModel.CanJoin = true;
                        StandardModel.JoinVisible = true;
                        StandardModel.AlreadySendRequestVisible = false;
                    }
                }

                UpdateTeamMemberList(profile.id, profile.GeTeamMembers());

                // Moves MyTeamInfo to the front of its parent's child order, which a layout places
                // first.
                MyTeamInfo.SetAsFirstSibling();
            }
        }
    }

    public override void OnBringIn()
    {
        StandardModel.Bubble.Visible = false;

        Main_SocialPage _parent = ParentPage as Main_SocialPage;
        if (_parent != null)
        {
            // Runs only when the parent is a Main_SocialPage. It marks tab index 2 as active and
            // hides the return control.
            _parent.ActiveIndex = 2;
            _parent.ReturnVisible = false;
        }
    }

    public override void OnDismiss()
    {
        // Visible is set back to false on dismiss.
        StandardModel.Bubble.Visible = false;
    }

    private void UpdateTeamMemberList(int teamId, IDictionary<int, TeamProfile.TeamMember> teamMembers)
    {
        // Maps each member id to its medal value, which is the only key used for ordering.
        Dictionary<int, int> IDToMedal = teamMembers.ToDictionary(item => item.Key, item => item.Value.Medal);
        List<int> sortedIDList = new List<int>();
        sortedIDList.AddRange(DictionarySort(IDToMedal));

        // i is declared outside the loops so the second loop starts where the first stopped. With
        // 3 members and 5 existing items, items 3 and 4 are hidden.
        int i = 0;
        for (; i < sortedIDList.Count; i++)
        {
            TeamProfile.TeamMember member = teamMembers[sortedIDList[i]];
            TeamMemberItemModel itemContext = UIBinding.UIBindingHelper.GetItem<TeamMemberItemModel>(i, StandardModel.TeamMembers);
            itemContext.SetUp(i, sortedIDList[i], teamId, member, StandardModel);
        }

        for (; i < StandardModel.TeamMembers.Count; i++)
        {
            TeamMemberItemModel itemContext = StandardModel.TeamMembers.GetItem(i);
            itemContext.Visible = false;
        }
    }

    /// <summary>
    /// Returns the keys ordered by value, highest first. For {7:50, 9:80} the result is [9, 7].
    /// List.Sort is unstable, so ids with equal medals may come out in any order. An empty
    /// dictionary gives an empty list.
    /// </summary>
    private static IEnumerable<int> DictionarySort(Dictionary<int, int> dic)
    {
        List<int> keysList = new List<int>();

        if (dic.Count > 0)
        {
            List<KeyValuePair<int, int>> pairList = new List<KeyValuePair<int, int>>(dic);

            pairList.Sort(delegate (KeyValuePair<int, int> s1, KeyValuePair<int, int> s2)
                {
                    return s2.Value.CompareTo(s1.Value);
                }
            );

            foreach (KeyValuePair<int, int> pair in pairList)
            {
                keysList.Add(pair.Key);
            }
            return keysList;
        }
        else
        {
            return keysList;
        }
    }

    void LateUpdate()
    {
        if (StandardModel.Bubble.Visible)
        {
            // touchCount stays above zero for every frame a finger is down, not just the frame the
            // touch began.
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
            {
                if (uiCam == null)
                {
                    uiCam = GetComponentInParent<Canvas>().worldCamera;
                }
                GameObject eventGo = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
                // The bubble stays open if the selected object is the item last clicked, or if the
                // pointer is inside bubbleRect as seen by the UI camera.
                if ((StandardModel.lastClickItem != null && StandardModel.lastClickItem == eventGo) || RectTransformUtility.RectangleContainsScreenPoint(bubbleRect, Input.mousePosition, uiCam))
                {
                    return;
                }
                StandardModel.Bubble.Visible = false;
            }
        }
    }
}
