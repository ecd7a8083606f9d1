/*
 * Runs the main screen: it holds bound values for the avatar, level, currencies, tooltip bubble,
 * VIP state and five bottom-tab icon positions, and switches between those tabs. A tab change goes
 * through ClickBottomBtn or ClickBuy, which set ActiveIndex; its setter starts IconMove to play
 * DOTween animations by id, then the caller checks the feature unlock and opens either the tab
 * page or an unlock popup. OnCreate picks the first tab and snapshots the league level, and
 * OnBringIn runs Refresh, starts a once-per-second RefreshTime and listens for "UserProfileUpdate"
 * until OnDismiss undoes both. LateUpdate copies the friendly-battle state every frame and closes
 * the bubble on clicks away from the button that opened it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UGUIExtension;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainPage : AbstractPage
{
    #region binding property
    /// <summary>
    /// Backing stores for the public properties below; each public property reads and writes
    /// through GetValue and SetValue on exactly one of these.
    /// </summary>
    private readonly UIBinding.Property<string> _privateAvatarProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateAvatarBottomProperty = new UIBinding.Property<string>();
    private readonly UIBinding.IntProperty _privateLevelProperty = new UIBinding.IntProperty();
    private readonly UIBinding.IntProperty _privateGoldProperty = new UIBinding.IntProperty();
    private readonly UIBinding.IntProperty _privateDiamondProperty = new UIBinding.IntProperty();
    private readonly UIBinding.Property<string> _privateUserAliasProperty = new UIBinding.Property<string>();
    private readonly UIBinding.IntProperty _privateMetalProperty = new UIBinding.IntProperty();
    /// <summary>
    /// Holds the selected tab as an index into _tabPageNames and _tabAnimationName, where 1 to 5
    /// are real tabs and 0 is the empty entry.
    /// </summary>
    private readonly UIBinding.IntProperty _privateActiveIndexProperty = new UIBinding.IntProperty();
    private readonly UIBinding.Vector3Property _privateBubblePositionProperty = new UIBinding.Vector3Property();
    private readonly UIBinding.Property<string> _privateBubbleTitleProperty = new UIBinding.Property<string>();
    private readonly UIBinding.Property<string> _privateBubbleInfoProperty = new UIBinding.Property<string>();
    private readonly UIBinding.BoolProperty _privateBubbleVisibleProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.BoolProperty _privateIsVipProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.Property<string> _privateVipTimeProperty = new UIBinding.Property<string>();
    private readonly UIBinding.BoolProperty _privateTopBarVisibleProperty = new UIBinding.BoolProperty();
    private readonly UIBinding.BoolProperty _privateInFriendlyBattleProperty = new UIBinding.BoolProperty();
    /// <summary>
    /// Icon positions for tabs 1 to 5, reachable by number through the indexer further down.
    /// </summary>
    private readonly UIBinding.Vector3Property _privateStorePosProperty = new UIBinding.Vector3Property();
    private readonly UIBinding.Vector3Property _privateGaragePosProperty = new UIBinding.Vector3Property();
    private readonly UIBinding.Vector3Property _privateBattlePosProperty = new UIBinding.Vector3Property();
    private readonly UIBinding.Vector3Property _privateEventsPosProperty = new UIBinding.Vector3Property();
    private readonly UIBinding.Vector3Property _privateSocialPosProperty = new UIBinding.Vector3Property();

    public string Avatar
    {
        get
        {
            return _privateAvatarProperty.GetValue();
        }

        set
        {
            _privateAvatarProperty.SetValue(value);
        }
    }

    public string AvatarBottom
    {
        get
        {
            return _privateAvatarBottomProperty.GetValue();
        }

        set
        {
            _privateAvatarBottomProperty.SetValue(value);
        }
    }

    public int Level
    {
        get
        {
            return _privateLevelProperty.GetValue();
        }

        set
        {
            _privateLevelProperty.SetValue(value);
        }
    }

    public int Gold
    {
        get
        {
            return _privateGoldProperty.GetValue();
        }

        set
        {
            // Only Gold is clamped, to 0..9999999: 12000000 is stored as 9999999 and -5 as 0. The
            // tweens in Refresh also pass through here on every step.
            value = Mathf.Clamp(value, 0, 9999999);
            _privateGoldProperty.SetValue(value);
        }
    }

    public int Diamond
    {
        get
        {
            return _privateDiamondProperty.GetValue();
        }

        set
        {
            _privateDiamondProperty.SetValue(value);
        }
    }

    public string UserAlias
    {
        get
        {
            return _privateUserAliasProperty.GetValue();
        }

        set
        {
            _privateUserAliasProperty.SetValue(value);
        }
    }

    public int Metal
    {
        get
        {
            return _privateMetalProperty.GetValue();
        }

        set
        {
            _privateMetalProperty.SetValue(value);
        }
    }

    public int ActiveIndex
    {
        get
        {
            return _privateActiveIndexProperty.GetValue();
        }

        set
        {
            // The coroutine starts before the new value is stored, so IconMove receives (old,
            // new). Setting the same index again makes IconMove stop at once.
            StartCoroutine(IconMove(_privateActiveIndexProperty.GetValue(), value));
            _privateActiveIndexProperty.SetValue(value);
        }
    }

    public Vector3 BubblePosition
    {
        get
        {
            return _privateBubblePositionProperty.GetValue();
        }

        set
        {
            _privateBubblePositionProperty.SetValue(value);
        }
    }

    public string BubbleTitle
    {
        get
        {
            return _privateBubbleTitleProperty.GetValue();
        }

        set
        {
            _privateBubbleTitleProperty.SetValue(value);
        }
    }

    public string BubbleInfo
    {
        get
        {
            return _privateBubbleInfoProperty.GetValue();
        }

        set
        {
            _privateBubbleInfoProperty.SetValue(value);
        }
    }

    public bool BubbleVisible
    {
        get
        {
            return _privateBubbleVisibleProperty.GetValue();
        }

        set
        {
            _privateBubbleVisibleProperty.SetValue(value);
        }
    }

    public bool IsVip
    {
        get
        {
            return _privateIsVipProperty.GetValue();
        }

        set
        {
            _privateIsVipProperty.SetValue(value);
        }
    }

    public string VipTime
    {
        get
        {
            return _privateVipTimeProperty.GetValue();
        }

        set
        {
            _privateVipTimeProperty.SetValue(value);
        }
    }

    public bool TopBarVisible
    {
        get
        {
            return _privateTopBarVisibleProperty.GetValue();
        }

        set
        {
            _privateTopBarVisibleProperty.SetValue(value);
        }
    }

    public bool InFriendlyBattle
    {
        get
        {
            return _privateInFriendlyBattleProperty.GetValue();
        }

        set
        {
            _privateInFriendlyBattleProperty.SetValue(value);
        }
    }

    public Vector3 StorePos
    {
        get
        {
            return _privateStorePosProperty.GetValue();
        }

        set
        {
            _privateStorePosProperty.SetValue(value);
        }
    }

    public Vector3 GaragePos
    {
        get
        {
            return _privateGaragePosProperty.GetValue();
        }

        set
        {
            _privateGaragePosProperty.SetValue(value);
        }
    }

    public Vector3 BattlePos
    {
        get
        {
            return _privateBattlePosProperty.GetValue();
        }

        set
        {
            _privateBattlePosProperty.SetValue(value);
        }
    }

    public Vector3 EventsPos
    {
        get
        {
            return _privateEventsPosProperty.GetValue();
        }

        set
        {
            _privateEventsPosProperty.SetValue(value);
        }
    }

    public Vector3 SocialPos
    {
        get
        {
            return _privateSocialPosProperty.GetValue();
        }

        set
        {
            _privateSocialPosProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Maps tab numbers 1 to 5 to their position properties. Any other index, 0 included, gives
    /// null, so callers must check for it as IconMove does.
    /// </summary>
    public UIBinding.Vector3Property this[int index]
    {
        get
        {
            switch (index)
            {
                case 1:
                    return _privateStorePosProperty;
                case 2:
                    return _privateGaragePosProperty;
                case 3:
                    return _privateBattlePosProperty;
                case 4:
                    return _privateEventsPosProperty;
                case 5:
                    return _privateSocialPosProperty;
                default:
                    return null;
            }
        }
    }
    #endregion

    //tab页名称
    private readonly List<string> _tabPageNames = new List<string>() { string.Empty, "Main_StorePage", "Main_GaragePage", "Main_BattlePage", "Main_EventsPage", "Main_SocialPage" };
    /// <summary>
    /// Base DOTween ids per tab, kept index-aligned with _tabPageNames; IconMove appends "Fade",
    /// "Scale" or "ScaleBack" to them.
    /// </summary>
    private readonly List<string> _tabAnimationName = new List<string>() { string.Empty, "Store", "Garage", "Battle", "Events", "Social" };

    /// <summary>
    /// Reused buffer for RectTransform.GetWorldCorners. Unity fills it clockwise from bottom-left,
    /// so entries 0 and 3 are the bottom corners.
    /// </summary>
    private readonly Vector3[] _worldcornersOfIcon = new Vector3[4];
    /// <summary>
    /// The selected object at the last CallBubble. CallBubble uses it to decide whether to toggle,
    /// and LateUpdate uses it to keep the bubble open while it stays selected.
    /// </summary>
    private GameObject lastCallBubbleGo;

    /// <summary>
    /// Swaps tab animations by id. Going from 3 to 1, it restarts "StoreFade" and rewinds "Battle",
    /// "BattleScale" and "StoreScaleBack". After the frame ends it restarts "Store" and
    /// "StoreScale", sets BattlePos to zero and restarts "BattleScaleBack". When LastIndex is 0 the
    /// ids are bare suffixes and no position is reset.
    /// </summary>
    public IEnumerator IconMove(int LastIndex, int CurIndex)
    {

        if (LastIndex == CurIndex)
        {
            yield break;
        }
        DOTween.Restart(_tabAnimationName[CurIndex] + "Fade", true);
        DOTween.Rewind(_tabAnimationName[LastIndex], true);
        DOTween.Rewind(_tabAnimationName[LastIndex] + "Scale", true);
        DOTween.Rewind(_tabAnimationName[CurIndex] + "ScaleBack", true);
        // Everything after this runs only once the current frame has ended, so the rewinds above
        // are in effect before the restarts below.
        yield return Yielders.EndOfFrame;
        DOTween.Restart(_tabAnimationName[CurIndex], true);
        DOTween.Restart(_tabAnimationName[CurIndex] + "Scale", true);
        if (this[LastIndex] != null)
        {
            // Puts the previous tab's bound icon position back to zero before its ScaleBack tween
            // restarts.
            this[LastIndex].SetValue(Vector3.zero);
        }
        DOTween.Restart(_tabAnimationName[LastIndex] + "ScaleBack", true);
    }

    #region UI Action
    /// <summary>底部按钮点击</summary>
    /// <param name="param">点击的参数</param>
    public void ClickBottomBtn(params object[] param)
    {
        // During a friendly battle, tab switching is refused: a red tip appears and ActiveIndex is
        // left unchanged.
        if (InFriendlyBattle)
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("LeaveFriendlyBattleFirst"), Color.red);
        }
        else
        {
            if (param != null && param.Length > 0)
            {
                // param[0] must be a boxed int. The index is stored, and its animation starts,
                // before the unlock checks below, so a locked tab still becomes active underneath
                // the unlock popup. Indexes outside 0..5 throw in the list lookups.
                ActiveIndex = (int)param[0];
                // Only the social tab (5) hides the top bar.
                TopBarVisible = ActiveIndex != 5;
                // 是否有功能权限
                if (ActiveIndex == 1 || ActiveIndex == 4 || ActiveIndex == 5)
                {
                    if (ActiveIndex == 1)
                    {
                        if (!GameFuncMgr.IsStoreOpened())
                        {
                            // Store locked: the unlock popup is shown instead of the page, and the
                            // method returns before ShowTabPage.
                            PageMgr.ShowPopTabPage("MainPage", "PopPage_Unlock", PageParam.Hash("UnlockData", CfgDataCollection.GetUtilArgsData(true).GetStoreLockModule(), "top", 238f));
                            return;
                        }
                    }
                    else if (ActiveIndex == 4)
                    {
                        if (!GameFuncMgr.IsEventsOpened())
                        {
                            PageMgr.ShowPopTabPage("MainPage", "PopPage_Unlock", PageParam.Hash("UnlockData", CfgDataCollection.GetUtilArgsData(true).GetEventsLockModule(), "top", 180f));
                            return;
                        }
                        else
                        {
                            // Once the events tab is open, "Events" is passed to
                            // CommandProcessor.Hide, and today's local date is saved in yyyy-MM-dd
                            // form, e.g. "2024-03-09" style.
                            CommandProcessor.Hide("Events");
                            ProfileMgr.LocalUserProfile.EventDay = DateTime.Now.ToString("yyyy-MM-dd");
                        }
                    }
                    else if (ActiveIndex == 5)
                    {
                        if (!GameFuncMgr.IsSocialOpened())
                        {
                            PageMgr.ShowPopTabPage("MainPage", "PopPage_Unlock", PageParam.Hash("UnlockData", CfgDataCollection.GetUtilArgsData(true).GetSocialLockModule(), "top", 115f));
                            return;
                        }
                        else
                        {
                            // On the social tab, "Social" is hidden only when the user is not in a
                            // team.
                            if (!UserProfile.Inst.InTeam)
                            {
                                CommandProcessor.Hide("Social");
                            }
                        }
                    }
                }
                // This is reached only when the tab is unlocked, or when the tab (2 or 3) has no
                // unlock check.
                ShowTabPage(_tabPageNames[ActiveIndex], null);
            }
        }
    }

    public void ClickAvatar()
    {
        Singleton<PlayerInfoPool>.Inst.ShowInfo(UserProfile.Inst.id, "PopPage_PersonalData");
    }

    public void ClickMore()
    {
        // Goes through ClickBottomBtn, so the friendly-battle refusal and the store unlock check
        // both apply.
        ClickBottomBtn(1);
    }

    /// <summary>
    /// Opens the store without the friendly-battle check. With two or more arguments, param[1] must
    /// be a bool and is passed as "pushTank" while param[0] is ignored. With one argument, it must
    /// be an int and is passed as "Row". ClickBuy(2) opens the store with Row 2. With no arguments
    /// and the store unlocked, the index changes but no page opens.
    /// </summary>
    public void ClickBuy(params object[] param)
    {
        TopBarVisible = true;
        ActiveIndex = 1;
        if (GameFuncMgr.IsStoreOpened())
        {
            if (param.Length > 1)
            {
                ShowTabPage(_tabPageNames[ActiveIndex], PageParam.Hash("pushTank", (bool)param[1]));
            }
            else if (param.Length > 0)
            {
                ShowTabPage(_tabPageNames[ActiveIndex], PageParam.Hash("Row", (int)param[0]));
            }
        }
        else
        {
            PageMgr.ShowPopTabPage("MainPage", "PopPage_Unlock", PageParam.Hash("UnlockData", CfgDataCollection.GetUtilArgsData(true).GetStoreLockModule(), "top", 238f));
        }
    }

    public void OnTapVip()
    {
        PageMgr.ShowPopPage("PopPage_VipDes", null);
    }

    /// <summary>
    /// param[0] is the bubble type string. Tapping the same button twice toggles the bubble: it
    /// shows on the first tap and hides on the second. Tapping a different button always shows it.
    /// </summary>
    public void CallBubble(params object[] param)
    {
        if (param != null && param.Length > 0)
        {
            string type = (string)param[0];
            var curSelected = EventSystem.current.currentSelectedGameObject;
            if (curSelected == lastCallBubbleGo)
            {
                BubbleVisible = !BubbleVisible;
            }
            else
            {
                BubbleVisible = true;
            }
            BubbleTitle = LocalizeUtils.GetBubbleTitle(type);
            if (type == "Gold")
            {
                // Gold and Metal info also carries the player's cap for the current PrimeProfile
                // level. Other types get text only.
                int max = CfgDataCollection.GetExpCfgData(true).GetMaxGold(ProfileMgr.PrimeProfile.Level);
                BubbleInfo = LocalizeUtils.GetBubbleInfo(type, max);
            }
            else if (type == "Metal")
            {
                int max = CfgDataCollection.GetExpCfgData(true).GetMaxMetal(ProfileMgr.PrimeProfile.Level);
                BubbleInfo = LocalizeUtils.GetBubbleInfo(type, max);
            }
            else
            {
                BubbleInfo = LocalizeUtils.GetBubbleInfo(type);
            }
            if (curSelected != null)
            {
                // If the selected object has an EmptyGraphic, the bubble anchors to the Image
                // found by GetComponentInParent, which checks the object itself and then its
                // ancestors. Otherwise it anchors to the object's own Image.
                Graphic image = curSelected.GetComponent<EmptyGraphic>();
                if (image == null)
                {
                    image = curSelected.GetComponent<Image>();
                }
                else
                {
                    image = curSelected.GetComponentInParent<Image>();
                }
                image.rectTransform.GetWorldCorners(_worldcornersOfIcon);
                // Midpoint of bottom-left and bottom-right, so the bubble sits at the
                // bottom-center of the icon in world space.
                BubblePosition = Vector3.Lerp(_worldcornersOfIcon[0], _worldcornersOfIcon[3], 0.5f);
            }
            // Stored even when nothing is selected, so the toggle test above compares against null
            // next time.
            lastCallBubbleGo = curSelected;
        }
    }
    #endregion

    public override void OnCreate()
    {
        // Tab 3 is the default. If a last play mode is stored and is anything but CMD, tab 4 opens
        // instead. The key is read through SGData.Pop.
        int nTabIndex = 3;
        if (SGData.HasKey("lastPlayActMode2", SGData.DataScope.Game))
        {
            var lastPlayActMode = (ActMode)SGData.Pop("lastPlayActMode2", SGData.DataScope.Game);
            if (lastPlayActMode != ActMode.CMD)
            {
                nTabIndex = 4;
            }
        }
        // 游戏刚启动时联赛数据。
        if (!SGData.HasKey("leagueLvOnLoadApp2", SGData.DataScope.Game))
        {
            int medal = ProfileMgr.TankMedalProfile.GetMedal();
            int level = CfgDataCollection.GetLeagueCfgData(true).GetLevel(medal);
            SGData.Put("leagueLvOnLoadApp2", level, SGData.DataScope.Game);
        }
        // Currencies are set directly here rather than tweened, since Refresh later tweens from
        // these values when the top bar is visible.
        ClickBottomBtn(nTabIndex);
        BubbleVisible = false;
        Metal = ProfileMgr.PlayerWallet.Metal;
        Gold = ProfileMgr.PlayerWallet.Gold;
        Diamond = ProfileMgr.PlayerWallet.Diamond;
    }

    /// <summary>刷新主基地信息</summary>
    private void Refresh()
    {
        // 头像
        Avatar = UIDataUtils.GetAvatarIcon(UserProfile.Inst.UserAvatar);
        // Reads avatarData.type without a check, so this expects config data for the user's
        // avatar.
        var avatarData = CfgDataCollection.GetAvatarCfgData(true).GetAvatarInfo(UserProfile.Inst.UserAvatar);
        AvatarBottom = UIDataUtils.GetAvatarBottomIcon(avatarData.type);
        // 等级
        Level = UserProfile.Inst.Level;
        // 玩家名字
        if (ProfileMgr.BattleRecordProfile.TTR_Rename)
        {
            UserAlias = UserProfile.Inst.UserAlias;
        }
        else
        {
            UserAlias = string.Empty;
        }

        if (TopBarVisible)
        {
            // With the top bar visible, each currency counts from its current value to the wallet
            // value over 1 second. Otherwise the values jump straight to the wallet values.
            DOTween.To(() => Metal, pNewValue => Metal = pNewValue, ProfileMgr.PlayerWallet.Metal, 1);
            DOTween.To(() => Gold, pNewValue => Gold = pNewValue, ProfileMgr.PlayerWallet.Gold, 1);
            DOTween.To(() => Diamond, pNewValue => Diamond = pNewValue, ProfileMgr.PlayerWallet.Diamond, 1);
        }
        else
        {
            Metal = ProfileMgr.PlayerWallet.Metal;
            Gold = ProfileMgr.PlayerWallet.Gold;
            Diamond = ProfileMgr.PlayerWallet.Diamond;
        }

        // Runs on every Refresh, i.e. on each bring-in and each "UserProfileUpdate" message.
        CheckLeagueLevelHasChange();
    }

    #region 检测联赛等级是否发生变化

    /// <summary>检测联赛等级是否发生变化。</summary>
    private void CheckLeagueLevelHasChange()
    {
        // Works out the current league level from the medal count and compares it with the
        // snapshot.
        int medal = ProfileMgr.TankMedalProfile.GetMedal();
        int level = CfgDataCollection.GetLeagueCfgData(true).GetLevel(medal);

        // The current level is the fallback, so a missing key counts as no change.
        int oldLevel = SGData.GetInt("leagueLvOnLoadApp2", level, SGData.DataScope.Game);
        if (oldLevel == level)
        {
            return;
        }
        int type = 0;   // 0是默认，-1是下降，1是上升
        // If the stored level is 3 and the current level is 5, type is 1 and the ranking popup
        // shows a rise. If 5 drops to 3, type is -1.
        if (oldLevel < level)
        {
            type = 1;
        }
        else if (oldLevel > level)
        {
            type = -1;
        }
        PageMgr.ShowPopPage("PopPage_Ranking", PageParam.Hash("leagueChange", type));
        // The snapshot moves to the new level, so the same change does not open the popup again.
        SGData.Put("leagueLvOnLoadApp2", level, SGData.DataScope.Game);
    }
    #endregion

    public override void OnBringIn()
    {
        Refresh();

        // RefreshTime is called by name, with no delay and then every second; renaming that method
        // silently stops the VIP updates.
        InvokeRepeating("RefreshTime", 0, 1f);

        // The listener added here must be removed in OnDismiss.
        Messenger.AddListener("UserProfileUpdate", Refresh);

    }


    public override void OnDismiss()
    {
        // CancelInvoke with no arguments stops every Invoke on this component, including the
        // RefreshTime repeat.
        CancelInvoke();
        Messenger.RemoveListener("UserProfileUpdate", Refresh);
        base.OnDismiss();
    }

    private void LateUpdate()
    {
        // Copied every frame, so ClickBottomBtn sees the room state as of the last LateUpdate.
        InFriendlyBattle = MonoSingleton<GameRoomMgr>.Inst.InRoom;
        if (!BubbleVisible)
        {
            return;
        }
        // A click on the button that opened the bubble is left to CallBubble's toggle, instead of
        // being closed here.
        if (ClickSameBubbleBtn())
        {
            return;
        }
        // touchCount > 0 holds on every frame a finger is down, not only on the first frame of the
        // touch, so any held touch closes the bubble.
        if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
        {
            BubbleVisible = false;
        }
    }

    /// <summary>点击与气泡相同的按钮</summary>
    private bool ClickSameBubbleBtn()
    {
        return EventSystem.current.currentSelectedGameObject == lastCallBubbleGo;
    }

    private void RefreshTime()
    {
        // Driven by the InvokeRepeating in OnBringIn; it refreshes the remaining VIP time text and
        // the VIP flag.
        VipTime = ProfileMgr.VipProfile.GetLeftTimeStr();
        IsVip = ProfileMgr.VipProfile.IsVip();
    }
}
