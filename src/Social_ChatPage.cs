/*
 * Drives the team chat page: whenever an "UpdateTeamMsg" notification arrives, it rebuilds a list
 * of fixed-height chat entries from the team message handler, measuring each plain text message
 * once and caching its height by content, then scrolls to the end if the view was already there.
 * Typed text is sent only while connected and no sooner than a configured interval after the last
 * send. While the page is shown, repeating invokes refresh the donation-request cooldown every
 * second and ask the server which members are online. Each frame, Update derives the
 * friendly-battle state from the Photon connection and counts donation messages lying above or
 * below the view for the jump buttons. Listeners are added in Awake and OnEnable and removed in
 * OnDestroy and OnDisable; the invokes start in OnBringIn and stop in OnDismiss.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UIBinding;
using XLua;

[Hotfix]
public class Social_ChatPage : AbstractPage
{
    public InputField InputField;

    public Text InvisibleText;

    public ScrollRect ScrollRect;
    /// <summary>
    /// Static and never cleared, so measured heights outlive the page; keyed by exact text, so
    /// identical messages share one measurement.
    /// </summary>
    private static readonly Dictionary<string, float> CachedMsgHeight = new Dictionary<string, float>();

    /// <summary>
    /// Starts at 0 and is compared with Time.realtimeSinceStartup, so the first send works once the
    /// game has run longer than SendMsgInterval.
    /// </summary>
    private float _lastSendTime;
    /// <summary>
    /// Read in OnBringIn so reopening the page waits out the rest of the current interval instead
    /// of checking again at once.
    /// </summary>
    private float _lastCheckOnlineTime;
    /// <summary>
    /// Starts at 1 so the local player counts as online before any server reply.
    /// </summary>
    private int _lastOnlineCount = 1;
    private bool _needScorll = true;
    /// <summary>
    /// Forces the first rebuild to scroll to the end whatever the current position.
    /// </summary>
    private bool _isFirstShown = true;

    public GiftModel Gift { get; set; }

    protected override void Awake()
    {
        base.Awake();
        // Registered in Awake, not OnEnable, so messages arriving while the page is inactive still
        // rebuild the list; UpdateMsg skips scrolling and marking read in that case.
        Messenger.AddListener("UpdateTeamMsg", UpdateMsg);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Messenger.RemoveListener("UpdateTeamMsg", UpdateMsg);
    }

    public void ClickTeamBattle()
    {
        // The popup stays closed while any Photon connection exists; Update sets InFriendlyBattle
        // from the connection state.
        if (InFriendlyBattle)
        {
            return;
        }
        if (AV.Connected)
        {
            PageMgr.ShowPopPage("PopPage_FriendlyBattle", null);
        }
        else
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("Offline1"), Color.red);
        }
    }

    public void ClickRequet()
    {
        PageMgr.ShowPopPage("PopPage_Request", null);
    }

    public void ClickDonationRequest()
    {
        int reason;
        if (!ProfileMgr.DonationRequestProfile.CanRequest(out reason))
        {
            // Reason 1 selects the newcomer message; any other failure reason shows the generic
            // later message.
            MonoSingletonAC<TipsMar>.Inst.Create(reason == 1 ? LanguageManager.GetValue("NewerCanotRequest") : LanguageManager.GetValue("DonationRequestLater"), Color.red);
            return;
        }
        PageMgr.ShowPopPage("PopPage_DonationRequest", null);
    }

    public override void OnCreate()
    {
        InvisibleText.enabled = false;
        Gift = new GiftModel();
        InputField.onEndEdit.AddListener(text =>
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            if (AV.Connected)
            {
                // Real time, unaffected by time scale. Example: SendMsgInterval 2, last send at
                // 10.0; at 11.5 the gap is 1.5, not above 2, so the tip shows and the text stays;
                // at 12.1 it sends.
                if (Time.realtimeSinceStartup - _lastSendTime > CfgDataCollection.GetMiscCfgData(true).SendMsgInterval)
                {
                    _lastSendTime = Time.realtimeSinceStartup;
                    // Text is filtered and capped at MaxChatMsgLength before sending; the field is
                    // cleared only after a send.
                    TeamProcessor.SendTextMessage(InputFilter.Filter(text, CfgDataCollection.GetMiscCfgData(true).MaxChatMsgLength));
                    InputField.text = string.Empty;
                }
                else
                {
                    MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("messageTooOften"), Color.red);
                }
            }
            else
            {
                MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("Offline2"), Color.red);
            }
        });
        InputField.onValueChanged.AddListener(text =>
        {
            // Rewrites the field through the same filter and length limit used on send, so typed
            // text matches what would be sent.
            InputField.text = InputFilter.Filter(text, CfgDataCollection.GetMiscCfgData(true).MaxChatMsgLength);
        });
        // Shows the local player as the only online member until UpdateOnlineState runs.
        OnlineState = "1/" + ProfileMgr.TeamProfile.TeamMemberCount;
        UpdateMsg();
    }

    private void OnEnable()
    {
        Messenger.AddListener("UserProfileUpdate", UpdateTeamInfo);
        Messenger.AddListener("TeamProfileUpdate", UpdateTeamInfo);
        Messenger<int>.AddListener("UpdateOnlineState", UpdateOnlineState);
        // Photon events are handled only while enabled, so room updates are broadcast only from an
        // active page.
        TankPhotonPlugin.OnPhotonPlayerConnectedEvent += OnOnPhotonPlayerConnectedEvent;
        TankPhotonPlugin.OnPhotonPlayerDisconnectedEvent += OnOnPhotonPlayerDisconnectedEvent;
        TankPhotonPlugin.OnMasterClientSwitchedEvent += OnOnMasterClientSwitchedEvent;
    }

    private void OnOnMasterClientSwitchedEvent(PhotonPlayer player)
    {
        // A master switch during a friendly battle ends it: the battle is cancelled by room name
        // and this client disconnects.
        if (InFriendlyBattle && PhotonNetwork.room != null)
        {
            TeamProcessor.CancelTeamBattle(PhotonNetwork.room.Name);
            PhotonNetwork.Disconnect();
        }
    }

    private void OnOnPhotonPlayerConnectedEvent(PhotonPlayer player)
    {
        SendBattleUpdateMsg();
    }

    private void SendBattleUpdateMsg()
    {
        // Only the master client broadcasts, so each join or leave yields one update to the team
        // conversation. Example: a second player joining a four-player room sends RoomProperty
        // "2/4".
        if (InFriendlyBattle && PhotonNetwork.room != null && PhotonNetwork.isMasterClient)
        {
            BattleUpdateMessage message = new BattleUpdateMessage
            {
                RoomProperty = PhotonNetwork.room.PlayerCount + "/" + PhotonNetwork.room.MaxPlayers,
                RoomName = PhotonNetwork.room.Name
            };
            AV.SendMessage(message, true, ProfileMgr.TeamProfile.TeamConvId);
        }
    }

    private void OnOnPhotonPlayerDisconnectedEvent(PhotonPlayer player)
    {
        SendBattleUpdateMsg();
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("UserProfileUpdate", UpdateTeamInfo);
        Messenger.RemoveListener("TeamProfileUpdate", UpdateTeamInfo);
        Messenger<int>.RemoveListener("UpdateOnlineState", UpdateOnlineState);
        TankPhotonPlugin.OnPhotonPlayerConnectedEvent -= OnOnPhotonPlayerConnectedEvent;
        TankPhotonPlugin.OnPhotonPlayerDisconnectedEvent -= OnOnPhotonPlayerDisconnectedEvent;
        TankPhotonPlugin.OnMasterClientSwitchedEvent -= OnOnMasterClientSwitchedEvent;
        // Once the player is no longer in a team, disabling the page also tries to cancel a
        // friendly battle; CancelFriendlyBattle returns early when not in one or not cancelable.
        if (!UserProfile.Inst.InTeam)
        {
            CancelFriendlyBattle();
        }
    }

    public override void OnBringIn()
    {
        ((Main_SocialPage)ParentPage).ReturnVisible = false;
        UpdateTeamInfo();
        InvokeRepeating("UpdatePerSec", 1f, 1f);
        float checkInterval = CfgDataCollection.GetMiscCfgData(true).CheckOnlineInterval;
        // Example: interval 30, last check 20 s ago gives a first call in 10 s, then every 30; if
        // 30 s or more passed, the delay clamps to 0. Both invokes go by method name, so renaming
        // UpdatePerSec or CheckOnline stops them without error.
        InvokeRepeating("CheckOnline", Mathf.Clamp(checkInterval - (Time.realtimeSinceStartup - _lastCheckOnlineTime), 0f, checkInterval), checkInterval);
        // Update recomputes this from the Photon state on the next frame.
        InFriendlyBattle = false;
    }

    public override void OnDismiss()
    {
        // Cancels every Invoke on this component, both UpdatePerSec and CheckOnline.
        CancelInvoke();
    }

    private void UpdateTeamInfo()
    {
        UpdateButtonState();
        UpdateTeamGift();
        // Reuses the last reported count so a changed member count re-clamps the display without a
        // new server reply.
        UpdateOnlineState(_lastOnlineCount);
    }

    private void UpdateOnlineState(int count)
    {
        // Example: a report of 0 with 5 members shows "1/5"; a report of 7 shows "5/5".
        _lastOnlineCount = Mathf.Clamp(count, 1, ProfileMgr.TeamProfile.TeamMemberCount);
        OnlineState = _lastOnlineCount + "/" + ProfileMgr.TeamProfile.TeamMemberCount;
    }

    private void UpdateButtonState()
    {
        int reason;
        CanRequest = ProfileMgr.DonationRequestProfile.CanRequest(out reason);
        if (!CanRequest)
        {
            // The cooldown text is only refreshed while requesting is blocked; otherwise the old
            // text is left in place.
            RequestCoolingTime = TimeFormatter.FormatTime(ProfileMgr.DonationRequestProfile.RequestCoolingTime, TimeFormatter.TimeUnitType.t1);
        }
        TeamAvatar = ProfileMgr.TeamProfile.TeamAvatar;
        TeamName = ProfileMgr.TeamProfile.TeamName;
        TeamMedal = ProfileMgr.TeamProfile.TeamMedal;
    }

    private void UpdateTeamGift()
    {
        List<TeamProfile.TeamGift> gifts = ProfileMgr.TeamProfile.GetTeamGifts();
        // A null list leaves Gift untouched; an empty list hides it and sets its count to 0.
        if (gifts != null)
        {
            Gift.Visible = gifts.Count > 0;
            Gift.GiftCount = gifts.Count;
            if (gifts.Count > 0)
            {
                Gift.SetUp(gifts[0]);
            }
        }
    }

    public void ShowDonationBubble()
    {
        PageHepler.CallDonationRequestBubble(Direction.Top | Direction.Bottom, default(Vector2), Direction.Top);
    }

    private void UpdatePerSec()
    {
        MonoSingleton<MarkUpdata>.Inst.Team();
        Gift.UpdatePerSec();
        if (!CanRequest)
        {
            RequestCoolingTime = TimeFormatter.FormatTime(ProfileMgr.DonationRequestProfile.RequestCoolingTime, TimeFormatter.TimeUnitType.t1);
            // At zero the flag flips to true, which stops further countdown refreshes until
            // UpdateButtonState reads the profile again.
            if (ProfileMgr.DonationRequestProfile.RequestCoolingTime <= 0L)
            {
                CanRequest = true;
            }
        }
    }

    private void CheckOnline()
    {
        // Each early return leaves _lastCheckOnlineTime unchanged, so a skipped check makes the
        // next bring-in check sooner.
        if (!AppSettings.InternetReachabe)
        {
            return;
        }
        if (!UserProfile.Inst.InTeam)
        {
            return;
        }
        if (ProfileMgr.TeamProfile.TeamMemberCount <= 1)
        {
            return;
        }
        if (PageHepler.IsInOpenChestPageProcess())
        {
            return;
        }
        List<string> clientIds = ProfileMgr.TeamProfile.ClientIds;
        MonoSingleton<Server>.Inst.HandRequest("CheckOnline", new object[] { clientIds });
        _lastCheckOnlineTime = Time.realtimeSinceStartup;
    }

    private void Update()
    {
        // Any state other than Disconnected, including connecting, counts as being in a battle.
        InFriendlyBattle = PhotonNetwork.connectionState != ConnectionState.Disconnected;
        if (InFriendlyBattle)
        {
            // For TeamBattleChangeInterval seconds after a join or create click, cancelling is
            // disabled; afterwards it is allowed only until everyone is in the room.
            if (Time.realtimeSinceStartup - LastClickJoinOrCreateTime < CfgDataCollection.GetMiscCfgData(true).TeamBattleChangeInterval)
            {
                Cancelable = false;
            }
            else
            {
                Cancelable = !MonoSingleton<GameRoomMgr>.Inst.IsEveryoneHere;
            }
        }
        else
        {
            Cancelable = true;
        }
        // Recounted from zero every frame: donation items with positive VisibleIndex count for the
        // top button, negative for the bottom, and 0 is skipped.
        TopOneClickNum = BottomOneClickNum = 0;
        for (int i = 0; i < FakeChatItemMgr.Length; i++)
        {
            FakeChatItem item = FakeChatItemMgr.FakeChatItems[i];
            if (item.IsDonationMsg && item.VisibleIndex != 0)
            {
                if (item.VisibleIndex > 0)
                {
                    TopOneClickNum++;
                }
                else
                {
                    BottomOneClickNum++;
                }
            }
        }
        // The jump-to-end button shows whenever the last item is out of view.
        OneClickDirectVisible = !FakeChatItemMgr.LastItemVisibleInView;
    }

    private void UpdateMsg()
    {
        // The list is rebuilt from scratch: Init, items added at consecutive indexes, then
        // RemoveRedundantItem gets the final count so items left from a longer earlier list can be
        // dropped.
        FakeChatItemMgr.Init();
        int index = 0;
        foreach (TextMessage message in MonoSingletonAC<TeamMessageHandler>.Inst.DisplayMessages)
        {
            ActionTextMessage actionMessage = message as ActionTextMessage;
            if (actionMessage != null)
            {
                // Action, donation-request and battle messages take fixed heights of 70, 268 and
                // 185 and are tested in that order before the plain text path.
                FakeChatItemMgr.AddFakeItem(index, 70f, actionMessage);
                index++;
                continue;
            }
            DonationRequestMessage donationMessage = message as DonationRequestMessage;
            if (donationMessage != null)
            {
                FakeChatItemMgr.AddFakeItem(index, 268f, donationMessage);
                index++;
                continue;
            }
            BattleTextMessage battleMessage = message as BattleTextMessage;
            if (battleMessage != null)
            {
                FakeChatItemMgr.AddFakeItem(index, 185f, battleMessage);
                index++;
                continue;
            }
            // Unsent plain messages are skipped without using an index.
            if (!message.Sent)
            {
                continue;
            }
            // Height is the hidden template's preferredHeight plus OffsetY; a preferredHeight of
            // 40 gives 160. Measuring overwrites MsgTextComponent.text.
            if (!CachedMsgHeight.ContainsKey(message.TextContent))
            {
                MsgTextComponent.text = message.TextContent;
                float height = MsgTextComponent.preferredHeight + OffsetY;
                CachedMsgHeight.Add(message.TextContent, height);
            }
            FakeChatItemMgr.AddFakeItem(index, CachedMsgHeight[message.TextContent], message);
            index++;
        }
        FakeChatItemMgr.RemoveRedundantItem(index);
        // StartCoroutine cannot run on an inactive object, so while hidden the list is rebuilt but
        // not scrolled or marked read.
        if (gameObject.activeInHierarchy)
        {
            if (MonoSingletonAC<TeamMessageHandler>.Inst.UnreadMsgCount > 0)
            {
                AV.ReadMsg(ProfileMgr.TeamProfile.TeamConvId);
            }
            StartCoroutine(UpdateMsg_Coroutine());
        }
    }

    private IEnumerator UpdateMsg_Coroutine()
    {
        // Decided before yielding, from the view state before the new layout; the tween starts
        // only after the frame with the rebuilt list ends.
        _needScorll = _isFirstShown || FakeChatItemMgr.LastItemVisibleInView;
        _isFirstShown = false;
        yield return Yielders.EndOfFrame;
        // The null check prevents overlapping scroll tweens; OnKill clears the field when the
        // auto-killed tween ends, allowing the next one.
        if (_needScorll && _tweener == null)
        {
            _tweener = ScrollRect.DOVerticalNormalizedPos(0f, 0.5f).SetAutoKill(true).OnKill(() =>
            {
                _tweener = null;
            });
        }
    }

    public override void OnFinishBringIn()
    {
        // Marks the conversation read once the page finishes coming in, covering messages that
        // arrived while it was hidden.
        if (MonoSingletonAC<TeamMessageHandler>.Inst.UnreadMsgCount > 0)
        {
            AV.ReadMsg(ProfileMgr.TeamProfile.TeamConvId);
        }
    }

    private readonly BoolProperty _privateCanRequestProperty = new BoolProperty();

    public bool CanRequest
    {
        get
        {
            return _privateCanRequestProperty.GetValue();
        }
        set
        {
            _privateCanRequestProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateRequestCoolingTimeProperty = new Property<string>();

    public string RequestCoolingTime
    {
        get
        {
            return _privateRequestCoolingTimeProperty.GetValue();
        }
        set
        {
            _privateRequestCoolingTimeProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateOnlineStateProperty = new Property<string>();

    public string OnlineState
    {
        get
        {
            return _privateOnlineStateProperty.GetValue();
        }
        set
        {
            _privateOnlineStateProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Static, so the click times outlive any one page; Update reads LastClickJoinOrCreateTime to
    /// hold off cancelling.
    /// </summary>
    public static float LastClickJoinOrCreateTime;
    public static float LastClickCancelTime;

    private readonly BoolProperty _privateInFriendlyBattleProperty = new BoolProperty();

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

    private readonly BoolProperty _privateCancelableProperty = new BoolProperty();

    public bool Cancelable
    {
        get
        {
            return _privateCancelableProperty.GetValue();
        }
        set
        {
            _privateCancelableProperty.SetValue(value);
        }
    }

    public void CancelFriendlyBattle()
    {
        // Both guards read flags that Update recomputes every frame.
        if (!InFriendlyBattle)
        {
            return;
        }
        if (!Cancelable)
        {
            return;
        }
        LastClickCancelTime = Time.realtimeSinceStartup;
        TeamProcessor.IsCreating = false;
        TeamProcessor.IsJoining = false;
        // Inside a room only the master client cancels the battle by CurrentBattleId; others just
        // clear the id. Every call past the guards resets the room manager and disconnects.
        if (MonoSingleton<GameRoomMgr>.Inst.InRoom)
        {
            if (PhotonNetwork.player.IsMasterClient)
            {
                TeamProcessor.CancelTeamBattle(TeamProcessor.CurrentBattleId);
            }
            else
            {
                TeamProcessor.CurrentBattleId = null;
            }
        }
        MonoSingleton<GameRoomMgr>.Inst.Reset();
        PhotonNetwork.Disconnect();
    }

    private readonly Property<string> _privateTeamNameProperty = new Property<string>();

    public string TeamName
    {
        get
        {
            return _privateTeamNameProperty.GetValue();
        }
        set
        {
            _privateTeamNameProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateTeamAvatarProperty = new Property<string>();

    public string TeamAvatar
    {
        get
        {
            return _privateTeamAvatarProperty.GetValue();
        }
        set
        {
            _privateTeamAvatarProperty.SetValue(value);
        }
    }

    private readonly IntProperty _privateTeamMedalProperty = new IntProperty();

    public int TeamMedal
    {
        get
        {
            return _privateTeamMedalProperty.GetValue();
        }
        set
        {
            _privateTeamMedalProperty.SetValue(value);
        }
    }

    public void BottomOneClickDirect()
    {
        // Gathers the bottom positions of donation items with negative VisibleIndex, sorts them
        // with Sort.QuikSort and tweens to the first one in that order lying below the current
        // position; 0 is the bottom of a ScrollRect's normalized range.
        List<float> positions = new List<float>();
        for (int i = 0; i < FakeChatItemMgr.Length; i++)
        {
            FakeChatItem item = FakeChatItemMgr.FakeChatItems[i];
            if (item.IsDonationMsg && item.VisibleIndex < 0)
            {
                positions.Add(item.BottomVerticalNormalizedPos);
            }
        }
        Sort.QuikSort<float>(positions, (left, right) => left < right);
        foreach (float position in positions)
        {
            if (position < ScrollRect.verticalNormalizedPosition)
            {
                ScrollRect.DOVerticalNormalizedPos(position, 0.5f);
                break;
            }
        }
    }

    public void TopOneClickDirect()
    {
        // Mirror of BottomOneClickDirect: top positions of items with positive VisibleIndex,
        // tweening to the first one in sorted order above the current position.
        List<float> positions = new List<float>();
        for (int i = 0; i < FakeChatItemMgr.Length; i++)
        {
            FakeChatItem item = FakeChatItemMgr.FakeChatItems[i];
            if (item.IsDonationMsg && item.VisibleIndex > 0)
            {
                positions.Add(item.TopVerticalNormalizedPos);
            }
        }
        Sort.QuikSort<float>(positions, (left, right) => left > right);
        foreach (float position in positions)
        {
            if (position > ScrollRect.verticalNormalizedPosition)
            {
                ScrollRect.DOVerticalNormalizedPos(position, 0.5f);
                break;
            }
        }
    }

    public void OneClickDirect()
    {
        if (ScrollRect != null)
        {
            // Position 0 is the bottom of the scroll range, the end of the list.
            ScrollRect.DOVerticalNormalizedPos(0f, 0.5f);
        }
    }

    private readonly IntProperty _privateTopOneClickNumProperty = new IntProperty();

    public int TopOneClickNum
    {
        get
        {
            return _privateTopOneClickNumProperty.GetValue();
        }
        set
        {
            _privateTopOneClickNumProperty.SetValue(value);
        }
    }

    private readonly IntProperty _privateBottomOneClickNumProperty = new IntProperty();

    public int BottomOneClickNum
    {
        get
        {
            return _privateBottomOneClickNumProperty.GetValue();
        }
        set
        {
            _privateBottomOneClickNumProperty.SetValue(value);
        }
    }

    private readonly BoolProperty _privateOneClickDirectVisibleProperty = new BoolProperty();

    public bool OneClickDirectVisible
    {
        get
        {
            return _privateOneClickDirectVisibleProperty.GetValue();
        }
        set
        {
            _privateOneClickDirectVisibleProperty.SetValue(value);
        }
    }

    public FakeChatItemMgr FakeChatItemMgr;
    public Text MsgTextComponent;
    /// <summary>
    /// Added to each measured text height in UpdateMsg.
    /// </summary>
    private const float OffsetY = 120f;
    /// <summary>
    /// The running auto-scroll tween, or null when none is active.
    /// </summary>
    private Tweener _tweener;
}
