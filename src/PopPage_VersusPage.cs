/*
 * Drives the waiting screen shown while a versus match fills up. OnBringIn resets the page, starts
 * the Photon connection and sizes the BlueTeam and RedTeam slot collections to the game mode's
 * per-camp count. A self-rescheduling one-second Invoke animates dots after the searching text.
 * Each "OnPlayerJoinedGame" message recounts tanks per camp from GameRoomMgr and reveals joined
 * slots one at a time, switching camps every 0.2 seconds, until the shown counts match. The static
 * IsAllJoinedDisplay turns true once the joined slots reach the room size, and the listeners live
 * only between OnEnable and OnDisable.
 */
using UnityEngine;
using System;

public class PopPage_VersusPage : AbstractPage
{
    /// <summary>
    /// Bound state for one tank slot: whether it is shown, which camp sprite it uses, whether its
    /// player has joined, and its rotation. OnBringIn creates these items and reuses them on later
    /// showings.
    /// </summary>
    public class BattleItemModel : UIBinding.ItemContext
    {
        /// <summary>
        /// Each field is readonly, so the binding object stays fixed for the item's lifetime and
        /// only its value changes through the wrapper property.
        /// </summary>
        private readonly UIBinding.BoolProperty _privateVisibleProperty = new UIBinding.BoolProperty();
        private readonly UIBinding.Property<string> _privateCampSpriteProperty = new UIBinding.Property<string>();
        private readonly UIBinding.BoolProperty _privateJoinedRoomProperty = new UIBinding.BoolProperty();
        private readonly UIBinding.Vector3Property _privateEulerAnglesProperty = new UIBinding.Vector3Property();

        public BattleItemModel()
        {
        }

        public bool Visible
        {
            get
            {
                return ((UIBinding.Property<bool>)this._privateVisibleProperty).GetValue();
            }
            set
            {
                ((UIBinding.Property<bool>)this._privateVisibleProperty).SetValue(value);
            }
        }

        public string CampSprite
        {
            get
            {
                return this._privateCampSpriteProperty.GetValue();
            }
            set
            {
                this._privateCampSpriteProperty.SetValue(value);
            }
        }

        public bool JoinedRoom
        {
            get
            {
                return ((UIBinding.Property<bool>)this._privateJoinedRoomProperty).GetValue();
            }
            set
            {
                ((UIBinding.Property<bool>)this._privateJoinedRoomProperty).SetValue(value);
            }
        }

        public Vector3 EulerAngles
        {
            get
            {
                return ((UIBinding.Property<Vector3>)this._privateEulerAnglesProperty).GetValue();
            }
            set
            {
                ((UIBinding.Property<Vector3>)this._privateEulerAnglesProperty).SetValue(value);
            }
        }
    }

    /// <summary>
    /// OnBringIn and OnDismiss set this to false, and only CheckJoinedDisplay sets it to true.
    /// Being static, it can be read without a reference to the page.
    /// </summary>
    public static bool IsAllJoinedDisplay { get; private set; }

    private PhotonConnect _photonConnect;
    /// <summary>
    /// Dot count from 0 to 3 that TweenSearchingText appends to oriSearchingText. Keeping the plain
    /// text separately stops dots from piling up.
    /// </summary>
    private int searchingTxtDot = 0;
    private string oriSearchingText = string.Empty;

    /// <summary>
    /// Slot counts currently shown as joined in each camp. They trail the real counts and rise by
    /// one per refresh step, and lastSetBlue picks which camp RefreshJoinedRoomStatus tries first.
    /// </summary>
    private int lastBlueQuantity = 0;
    private int lastRedQuantity = 0;
    private bool lastSetBlue = false;

    public void OnTapCancelVersus()
    {
        // Cancelable turns false once GameRoomMgr reports that everyone is here, so after that the
        // tap does nothing.
        if (!Cancelable)
            return;

        MonoSingleton<GameRoomMgr>.Inst.Reset();
        PhotonNetwork.Disconnect();
        PhotonConnect.ClearLastPhotonRoom();

        Hide();
    }

	void OnEnable ()
    {
        Messenger.AddListener("OnPlayerJoinedGame", OnPlayerJoinedGame);

        TankPhotonPlugin.OnDisconnectedFromPhotonEvent += OnOnDisconnectedFromPhotonEvent;
    }

    private void OnOnDisconnectedFromPhotonEvent()
    {
        // 弹出"重连失败，返回主界面"
        string title = "ConnectFailed";
        string body = "ConnectFailedMsg";
        string confirmBtn = "Back";
        // Unlike the cancel tap, this confirm callback does not call PhotonNetwork.Disconnect,
        // because it runs in response to the disconnect event.
        DialogPage.Show(title, body, confirmBtn, () =>
        {
            MonoSingleton<GameRoomMgr>.Inst.Reset();
            PhotonConnect.ClearLastPhotonRoom();

            Hide();
        }, false, null);
    }

    void OnDisable ()
    {
        Messenger.RemoveListener("OnPlayerJoinedGame", OnPlayerJoinedGame);

        TankPhotonPlugin.OnDisconnectedFromPhotonEvent -= OnOnDisconnectedFromPhotonEvent;
    }

    public override void OnCreate()
    {
    }

    public override void OnBringIn()
    {
        IsAllJoinedDisplay = false;
        Cancelable = true;
        LoadingTip = LanguageManager.GetRandomLoadingTip();

        GameMode gameMode = BattleSetting.GameMode;
        ActMode actMode = BattleSetting.ActMode;
        // Copies the mode into the bound GameMode value, narrowed to a byte and then widened back
        // to int.
        GameMode = (byte)gameMode;

        if (TutorialMgr.Inst.IsInTrainingCamp())
        {
            oriSearchingText = LanguageManager.GetValue("WaitTrainer");
        }
        else
        {
            oriSearchingText = LanguageManager.GetValue("Searching");
        }
        Searching = oriSearchingText;
        searchingTxtDot = 0;

        // Cancelling first keeps a second showing from running two text loops at once. The first
        // dot appears after one second.
        CancelInvoke("TweenSearchingText");
        Invoke("TweenSearchingText", 1f);


        // The found component is cached, so later showings skip the scene search. If none exists,
        // no connection starts and the slots keep their previous state.
        if (_photonConnect == null)
            _photonConnect = FindObjectOfType<PhotonConnect>();

        if (_photonConnect != null)
        {
            _photonConnect.Connect();
            for (int i = 0; i < GameModeExtend.GetSingleCampNumber(_photonConnect.GameMode); i++)
            {
                // Slots are only ever added, never removed. An item is created when the collection
                // is not longer than the index, and every slot in range is then reset to shown and
                // not joined. New items start hidden, but the lines after creation show them at
                // once.
                if (BlueTeam.Count <= i)
                {
                    BattleItemModel item = new BattleItemModel()
                    {
                        JoinedRoom = false,
                        Visible = false,
                        CampSprite = "Match_Tank_Blue",
                        EulerAngles = Vector3.zero,
                    };
                    BlueTeam.Add(item);
                }

                BlueTeam.GetItem(i).JoinedRoom = false;
                BlueTeam.GetItem(i).Visible = true;

                if (RedTeam.Count <= i)
                {
                    // Red tanks get a 180-degree turn about the Y axis, while blue tanks keep zero
                    // rotation.
                    BattleItemModel item = new BattleItemModel()
                    {
                        JoinedRoom = false,
                        Visible = false,
                        CampSprite = "Match_Tank_Red",
                        EulerAngles = new Vector3(0f, 180f, 0f),
                    };
                    RedTeam.Add(item);
                }

                RedTeam.GetItem(i).JoinedRoom = false;
                RedTeam.GetItem(i).Visible = true;
            }

            // Hides slots left over from a mode with more players per camp. Example: after a
            // 3-per-camp match, a 2-per-camp match shows slots 0 and 1 and hides slot 2.
            for (int i = GameModeExtend.GetSingleCampNumber(_photonConnect.GameMode); i < BlueTeam.Count; i++)
            {
                BlueTeam.GetItem(i).Visible = false;
                BlueTeam.GetItem(i).JoinedRoom = false;
            }
            for (int i = GameModeExtend.GetSingleCampNumber(_photonConnect.GameMode); i < RedTeam.Count; i++)
            {
                RedTeam.GetItem(i).Visible = false;
                RedTeam.GetItem(i).JoinedRoom = false;
            }
        }

        // Restarting the shown counts at zero and cancelling any pending refresh makes the join
        // reveal start over from empty.
        lastBlueQuantity = 0;
        lastRedQuantity = 0;
        lastSetBlue = false;
        CancelInvoke("RefreshJoinedRoomStatus");
    }

    void TweenSearchingText()
    {
        searchingTxtDot++;
        // Example: the counter runs 1, 2, 3, 0, which gives one, two, three and then no dots, each
        // change one second apart.
        searchingTxtDot %= 4;
        switch (searchingTxtDot)
        {
            case 1:
                Searching = oriSearchingText + ".";
                break;

            case 2:
                Searching = oriSearchingText + "..";
                break;

            case 3:
                Searching = oriSearchingText + "...";
                break;

            default:
                Searching = oriSearchingText;
                break;
        }
        // Reschedules itself, so the loop runs until CancelInvoke stops it, either when everyone
        // has joined or when the page is brought in again.
        Invoke("TweenSearchingText", 1f);
    }

    public override void OnDismiss()
    {
        if (_photonConnect != null)
        {
            _photonConnect.enabled = false;
        }

        IsAllJoinedDisplay = false;
    }

    private void OnPlayerJoinedGame()
    {
        bool allJoined = MonoSingleton<GameRoomMgr>.Inst.IsEveryoneHere;

        // A pending refresh chain recounts on its next step anyway, so starting another chain
        // would only double the reveal speed.
        if (!IsInvoking("RefreshJoinedRoomStatus"))
            RefreshJoinedRoomStatus();

        Cancelable = !allJoined;

        if (allJoined)
            CancelInvoke("TweenSearchingText");
    }

    private void RefreshJoinedRoomStatus()
    {
        int blueQuantity = 0;
        int redQuantity = 0;
        // Tanks whose camp is neither Blue nor Red are not counted.
        foreach (TankGameData tankGameData in MonoSingleton<GameRoomMgr>.Inst.AllTankGameDatas())
        {
            switch ((Camp)tankGameData.Camp)
            {
                case Camp.Blue: blueQuantity++; break;
                case Camp.Red: redQuantity++; break;
            }
        }

        bool needCall = false;
        // needCall short-circuits, so at most one camp gains a slot per call, and lastSetBlue
        // swaps which camp goes first. Example with 2 blue and 1 red, all shown counts at 0: call
        // 1 raises blue to 1, call 2 raises red to 1, call 3 raises blue to 2, and on call 4
        // neither changes, so the chain stops.
        if (!lastSetBlue)
        {
            if (!needCall)
                needCall = SetMemberQuantity(BlueTeam, blueQuantity, ref lastBlueQuantity);
            if (!needCall)
                needCall = SetMemberQuantity(RedTeam, redQuantity, ref lastRedQuantity);
        }
        else
        {
            if (!needCall)
                needCall = SetMemberQuantity(RedTeam, redQuantity, ref lastRedQuantity);
            if (!needCall)
                needCall = SetMemberQuantity(BlueTeam, blueQuantity, ref lastBlueQuantity);
        }
        lastSetBlue = !lastSetBlue;


        // Another step is scheduled only while some camp is still behind its real count.
        // CheckJoinedDisplay runs on every step, so the flag follows the slots shown so far.
        if (needCall)
            Invoke("RefreshJoinedRoomStatus", 0.2f);

        CheckJoinedDisplay();
    }

    void CheckJoinedDisplay()
    {
        // The mode's player count is the fallback. Once in a room, the room's MaxPlayers takes
        // over.
        int playerNumber = GameModeExtend.GetPlayerNumber(_photonConnect.GameMode);
        if (PhotonNetwork.room != null)
        {
            playerNumber = PhotonNetwork.room.MaxPlayers;
        }

        int joinedCount = 0;
        // Counts joined flags across every slot of both camps, hidden slots included, and compares
        // the total with the room size.
        for (int i = 0; i < BlueTeam.Count; i++)
        {
            if (BlueTeam.GetItem(i).JoinedRoom)
            {
                joinedCount++;
            }
        }

        for (int i = 0; i < RedTeam.Count; i++)
        {
            if (RedTeam.GetItem(i).JoinedRoom)
            {
                joinedCount++;
            }
        }

        if (joinedCount >= playerNumber)
        {
            IsAllJoinedDisplay = true;
        }
    }

    /// <summary>
    /// Moves the shown count one step toward a rising real count but drops straight to a falling
    /// one, and returns whether another step is still pending. Example: shown 1 and real 3 give
    /// shown 2 and true, while shown 2 and real 1 give shown 1 and false.
    /// </summary>
    bool SetMemberQuantity(UIBinding.Collection<BattleItemModel> team, int quantity, ref int lastQuantity)
    {
        bool needCall = false;

        if (quantity > lastQuantity)
        {
            lastQuantity++;
            needCall = true;
        }
        else
        {
            lastQuantity = quantity;
        }

        // Slots below the shown count are set to joined and the rest are cleared here; OnBringIn
        // resets them all to not joined. Slots at or past the team's Count are never touched.
        for (int i = 0; i < team.Count; i++)
        {
            team.GetItem(i).JoinedRoom = i < lastQuantity;
        }

        return needCall;
    }

    /// <summary>
    /// Created once and never replaced, so bindings to BlueTeam and RedTeam keep the same
    /// collection across showings.
    /// </summary>
    private readonly UIBinding.Collection<BattleItemModel> _privateBlueTeam = new UIBinding.Collection<BattleItemModel>();

    public UIBinding.Collection<BattleItemModel> BlueTeam
    {
        get
        {
            return this._privateBlueTeam;
        }
    }

    private readonly UIBinding.Collection<BattleItemModel> _privateRedTeam = new UIBinding.Collection<BattleItemModel>();

    public UIBinding.Collection<BattleItemModel> RedTeam
    {
        get
        {
            return this._privateRedTeam;
        }
    }

    private readonly UIBinding.BoolProperty _privateCancelableProperty = new UIBinding.BoolProperty();

    public bool Cancelable
    {
        get
        {
            return ((UIBinding.Property<bool>)this._privateCancelableProperty).GetValue();
        }
        set
        {
            ((UIBinding.Property<bool>)this._privateCancelableProperty).SetValue(value);
        }
    }

    private readonly UIBinding.IntProperty _privateGameModeProperty = new UIBinding.IntProperty();

    public int GameMode
    {
        get
        {
            return ((UIBinding.Property<int>)this._privateGameModeProperty).GetValue();
        }
        set
        {
            ((UIBinding.Property<int>)this._privateGameModeProperty).SetValue(value);
        }
    }

    private readonly UIBinding.Property<string> _privateSearchingProperty = new UIBinding.Property<string>();

    public string Searching
    {
        get
        {
            return this._privateSearchingProperty.GetValue();
        }
        set
        {
            this._privateSearchingProperty.SetValue(value);
        }
    }

    private readonly UIBinding.Property<string> _privateLoadingTipProperty = new UIBinding.Property<string>();

    public string LoadingTip
    {
        get
        {
            return this._privateLoadingTipProperty.GetValue();
        }
        set
        {
            this._privateLoadingTipProperty.SetValue(value);
        }
    }
}
