/*
 * Lays out chat entries in a vertical content rectangle and shows only the entries near the
 * viewport, backing them with view objects taken from four per-type pools. AddFakeItem stacks a
 * new entry below the earlier ones, grows the content height, records the newest message for
 * appear animations and assigns a view through UpdateMsg. When the content transform moves, Update
 * recomputes the viewport corners in content space and runs UpdateMsg on every entry. UpdateMsg
 * attaches views to entries near the viewport and pushes the other entries' views back onto their
 * stacks. Every frame, Update also copies entry positions onto their views.
 */
#region using
using System.Collections.Generic;
using LeanCloud.Realtime;
using UnityEngine;
#endregion

public class FakeChatItemMgr : MonoBehaviour
{
    public TeamActionItem ActionItemPrefab;
    /// <summary>
    /// Each stack pools released views of one type. A view is pushed with Visible set to false, and
    /// GetMsgItem pops one before it instantiates a new view.
    /// </summary>
    public Stack<TeamActionItem> ActionItems = new Stack<TeamActionItem>();

    public TeamBattleMsgItem BattleItemPrefab;
    public Stack<TeamBattleMsgItem> BattleItems = new Stack<TeamBattleMsgItem>();
    public TeamDonationRequestItem DonationRequestItemPrefab;
    public Stack<TeamDonationRequestItem> DonationRequestItems = new Stack<TeamDonationRequestItem>();

    public TeamChatMsgItem MsgItemPrefab;
    public Stack<TeamChatMsgItem> MsgItems = new Stack<TeamChatMsgItem>();
    public RectTransform RectTransform;

    /// <summary>
    /// Viewport corners in world space and then in this content's local space, in the
    /// GetWorldCorners order: bottom-left, top-left, top-right, bottom-right. Indices 0 and 1 feed
    /// BottomPointInContent and TopPointInContent.
    /// </summary>
    private readonly Vector3[] _viewWorldCorners = new Vector3[4];
    private readonly Vector3[] _viewCornersInContent = new Vector3[4];
    public RectTransform ViewPortRectTrans;
    public RectOffset RectOffset;
    public float Space = 15;
    /// <summary>
    /// Number of entries currently laid out. FakeChatItems can hold more entries, which are kept
    /// for reuse and skipped by the update loops.
    /// </summary>
    public int Length;

    [ShowInInspector("", false)]
    public int DonationItemCount
    {
        get { return DonationRequestItems.Count; }
    }

    [ShowInInspector("", false)]
    public int BattleItemCount
    {
        get { return BattleItems.Count; }
    }

    [ShowInInspector("", false)]
    public int ActionItemCount
    {
        get { return ActionItems.Count; }
    }

    [ShowInInspector("", false)]
    public int MsgItemCount
    {
        get { return MsgItems.Count; }
    }

    [ShowInInspector("", false)]
    public float TopPointInContent
    {
        get
        {
            return _viewCornersInContent[1].y;
        }
    }

    [ShowInInspector("", false)]
    public float BottomPointInContent
    {
        get
        {
            return _viewCornersInContent[0].y;
        }
    }

    /// <summary>
    /// Viewport height in content units. The entries' normalized positions divide by this value.
    /// </summary>
    public float OffsetInContent
    {
        get
        {
            return _viewCornersInContent[1].y - _viewCornersInContent[0].y;
        }
    }

    /// <summary>
    /// True when there are no entries. Otherwise it checks only the entry at Length - 1, which is
    /// the lowest one.
    /// </summary>
    public bool LastItemVisibleInView
    {
        get { return Length == 0 || FakeChatItems[Length - 1].VisibleInViewPort; }
    }

    /// <summary>
    /// Only resets the count. Existing entries and their views stay in FakeChatItems until
    /// AddFakeItem reuses them or RemoveRedundantItem releases them.
    /// </summary>
    public void Init()
    {
        Length = 0;
    }

    private T GetMsgItem<T>(Stack<T> collection, T prefab) where T : MonoBehaviour
    {
        // Pops a pooled view if one exists, otherwise instantiates the prefab under this
        // transform. Either way the view is moved 5000 units left until a position is copied onto
        // it from its entry.
        var item = collection.Count == 0 ? Instantiate(prefab, transform) : collection.Pop();
        item.transform.localPosition = Vector3.left * 5000;
        return item;
    }

    private void Start()
    {
        // Computes the corners once up front, so visibility tests have viewport edges even before
        // the content first moves.
        UpdateCorners();
    }

    private void UpdateMsg(FakeChatItem item)
    {
        // Each branch gets or keeps the view for the entry's type and plays its appear animation
        // at most once. It then fills the view from the message and returns any view of another
        // type to its pool, which lets a reused entry change type.
        if (item.NeedVisible)
        {
            if (item.IsActionMsg)
            {
                if (item.TeamActionItem == null)
                {
                    item.TeamActionItem = GetMsgItem(ActionItems, ActionItemPrefab);
                }
                    
                // The state is cleared before Play, so later updates of this entry do not replay
                // the animation.
                if (item.AnimationState == FakeChatItem.ChatAnimationState.Appear)
                {
                    item.AnimationState = FakeChatItem.ChatAnimationState.None;
                    item.AttachedChatItem.Play();
                }

                item.TeamActionItem.SetUp(item.TextMessage as ActionTextMessage);
                if (item.TeamBattleMsgItem != null)
                {
                    BattleItems.Push(item.TeamBattleMsgItem);
                    item.TeamBattleMsgItem.Visible = false;
                    item.TeamBattleMsgItem = null;
                }
                if (item.TeamChatMsgItem != null)
                {
                    MsgItems.Push(item.TeamChatMsgItem);
                    item.TeamChatMsgItem.Visible = false;
                    item.TeamChatMsgItem = null;
                }
                if (item.TeamDonationRequestItem != null)
                {
                    DonationRequestItems.Push(item.TeamDonationRequestItem);
                    item.TeamDonationRequestItem.Visible = false;
                    item.TeamDonationRequestItem = null;
                }
            }
            else if (item.IsDonationMsg)
            {
                if (item.TeamDonationRequestItem == null)
                {
                    item.TeamDonationRequestItem = GetMsgItem(DonationRequestItems, DonationRequestItemPrefab);
                }
                if (item.AnimationState == FakeChatItem.ChatAnimationState.Appear)
                {
                    item.AnimationState = FakeChatItem.ChatAnimationState.None;
                    item.AttachedChatItem.Play();
                }
                
                item.TeamDonationRequestItem.SetUp(item.TextMessage as DonationRequestMessage);
                // VisibleIndex reads this copy, so it reflects the view's state from the last time
                // the entry was near the viewport.
                item.CanDonation = item.TeamDonationRequestItem.CanDonation;
                if (item.TeamBattleMsgItem != null)
                {
                    BattleItems.Push(item.TeamBattleMsgItem);
                    item.TeamBattleMsgItem.Visible = false;
                    item.TeamBattleMsgItem = null;
                }
                if (item.TeamChatMsgItem != null)
                {
                    MsgItems.Push(item.TeamChatMsgItem);
                    item.TeamChatMsgItem.Visible = false;
                    item.TeamChatMsgItem = null;
                }
                if (item.TeamActionItem != null)
                {
                    ActionItems.Push(item.TeamActionItem);
                    item.TeamActionItem.Visible = false;
                    item.TeamActionItem = null;
                }
            }
            else if (item.IsBattleMsg)
            {
                if (item.TeamBattleMsgItem == null)
                {
                    item.TeamBattleMsgItem = GetMsgItem(BattleItems, BattleItemPrefab);
                }
                if (item.AnimationState == FakeChatItem.ChatAnimationState.Appear)
                {
                    item.AnimationState = FakeChatItem.ChatAnimationState.None;
                    item.AttachedChatItem.Play();
                }
                
                item.TeamBattleMsgItem.SetUp(item.TextMessage as BattleTextMessage);
                if (item.TeamDonationRequestItem != null)
                {
                    DonationRequestItems.Push(item.TeamDonationRequestItem);
                    item.TeamDonationRequestItem.Visible = false;
                    item.TeamDonationRequestItem = null;
                }
                if (item.TeamChatMsgItem != null)
                {
                    MsgItems.Push(item.TeamChatMsgItem);
                    item.TeamChatMsgItem.Visible = false;
                    item.TeamChatMsgItem = null;
                }
                if (item.TeamActionItem != null)
                {
                    ActionItems.Push(item.TeamActionItem);
                    item.TeamActionItem.Visible = false;
                    item.TeamActionItem = null;
                }
            }
            else
            {
                if (item.TeamChatMsgItem == null)
                {
                    item.TeamChatMsgItem = GetMsgItem(MsgItems, MsgItemPrefab);
                }
                
                if (item.AnimationState == FakeChatItem.ChatAnimationState.Appear)
                {
                    item.AnimationState = FakeChatItem.ChatAnimationState.None;
                    item.AttachedChatItem.Play();
                }
                
                // Only chat views are also given the entry's height.
                item.TeamChatMsgItem.SetUp(item.TextMessage, item.Height);
                if (item.TeamDonationRequestItem != null)
                {
                    DonationRequestItems.Push(item.TeamDonationRequestItem);
                    item.TeamDonationRequestItem.Visible = false;
                    item.TeamDonationRequestItem = null;
                }
                if (item.TeamBattleMsgItem != null)
                {
                    BattleItems.Push(item.TeamBattleMsgItem);
                    item.TeamBattleMsgItem.Visible = false;
                    item.TeamBattleMsgItem = null;
                }
                if (item.TeamActionItem != null)
                {
                    ActionItems.Push(item.TeamActionItem);
                    item.TeamActionItem.Visible = false;
                    item.TeamActionItem = null;
                }
            }
        }
        else
        {
            // An entry outside the margin loses any pending appear animation, so scrolling back
            // later shows it without one. All of its views go back to their pools.
            item.AnimationState = FakeChatItem.ChatAnimationState.None;
            if (item.TeamActionItem != null)
            {
                ActionItems.Push(item.TeamActionItem);
                item.TeamActionItem.Visible = false;
                item.TeamActionItem = null;
            }
            if (item.TeamBattleMsgItem != null)
            {
                BattleItems.Push(item.TeamBattleMsgItem);
                item.TeamBattleMsgItem.Visible = false;
                item.TeamBattleMsgItem = null;
            }
            if (item.TeamChatMsgItem != null)
            {
                MsgItems.Push(item.TeamChatMsgItem);
                item.TeamChatMsgItem.Visible = false;
                item.TeamChatMsgItem = null;
            }
            if (item.TeamDonationRequestItem != null)
            {
                DonationRequestItems.Push(item.TeamDonationRequestItem);
                item.TeamDonationRequestItem.Visible = false;
                item.TeamDonationRequestItem = null;
            }
        }
    }

    private void UpdateMsgs()
    {
        for (var i = 0; i < Length; i++)
        {
            var fakeChatItem = FakeChatItems[i];
            UpdateMsg(fakeChatItem);
        }
    }

    private void OnEnable()
    {
        foreach (var teamBattleMsgItem in BattleItems)
        {
            teamBattleMsgItem.Visible = false;
        }
        foreach (var teamChatMsgItem in MsgItems)
        {
            teamChatMsgItem.Visible = false;
        }
        foreach (var donationRequestItem in DonationRequestItems)
        {
            donationRequestItem.Visible = false;
        }
        foreach (var teamActionItem in ActionItems)
        {
            teamActionItem.Visible = false;
        }
    }

    private void UpdateCorners()
    {
        if (ViewPortRectTrans != null)
        {
            ViewPortRectTrans.GetWorldCorners(_viewWorldCorners);
            for (var i = 0; i < _viewWorldCorners.Length; i++)
            {
                _viewCornersInContent[i] = transform.InverseTransformPoint(_viewWorldCorners[i]);
            }
        }
    }

    private void Update()
    {
        // Unity sets hasChanged when the transform moves, as when the content scrolls, but never
        // clears it. So it is cleared here after the corners are recomputed and views reassigned.
        if (transform.hasChanged)
        {
            UpdateCorners();
            UpdateMsgs();
            transform.hasChanged = false;
        }

        // Runs every frame so attached views follow their entries, including views that UpdateMsg
        // just attached.
        for (var i = 0; i < Length; i++)
        {
            var fakeChatItem = FakeChatItems[i];

            if (fakeChatItem.AttachedTrans != null)
            {
                fakeChatItem.AttachedTrans.localPosition = fakeChatItem.Position;
            }
        }
    }

    public List<FakeChatItem> FakeChatItems = new List<FakeChatItem>();

    /// <summary>
    /// A new entry is appended at the end of the list, so it sits at index i only when i equals
    /// FakeChatItems.Count.
    /// </summary>
    private FakeChatItem GetFakeItem(int i)
    {
        if (FakeChatItems.Count > i)
        {
            return FakeChatItems[i];
        }
        
        var newItem = new FakeChatItem(this);
        FakeChatItems.Add(newItem);
        return newItem;
    }

    public void AddFakeItem(int i, float height, TextMessage textMessage)
    {
        var item = GetFakeItem(i);
        // Sums the top padding plus the height and spacing of the first Length entries, so a call
        // with i equal to Length places the entry right below the last one. Example: top padding
        // 10, heights 100 and 60 and Space 15 give 200. A new entry of height 80 is then centred
        // at y = -240.
        float totalHeight = RectOffset.top;
        for (var j = 0; j < Length; j++)
        {
            totalHeight += FakeChatItems[j].Height;
            totalHeight += Space;
        }

        item.SetUp(new UnityEngine.Vector2(0, -(totalHeight + height / 2)), height, i, textMessage);

        // With bottom padding 10, the content height in that example becomes 200 + 80 + 10 = 290.
        totalHeight += height + RectOffset.bottom;

        // Length comes from i, so a smaller i shortens the laid-out list. Entries past the new end
        // keep their views until RemoveRedundantItem runs.
        Length = i + 1;

        RectTransform.sizeDelta = new UnityEngine.Vector2(RectTransform.sizeDelta.x, totalHeight);
        
        UpdateMsg(item);

        // _lastMsg is updated only after SetUp, so this message's Appear check ran against the
        // previous newest. It keeps the message with the highest ServerTimestamp and, on a tie,
        // the first one seen.
        if (_lastMsg == null)
        {
            _lastMsg = textMessage;
        }

        if (_lastMsg != null && textMessage.ServerTimestamp > _lastMsg.ServerTimestamp)
        {
            _lastMsg = textMessage;
        }
        
        // Positions the view at once instead of waiting for the next Update.
        if (item.AttachedTrans != null)
        {
            item.AttachedTrans.localPosition = item.Position;
        }
    }

    private TextMessage _lastMsg = null;

    [ShowInInspector("", false)]
    public long LastServerTimeStamp
    {
        get
        {
            return _lastMsg == null ? 0 : _lastMsg.ServerTimestamp;
        }
    }

    /// <summary>
    /// Returns the views of every entry from index to the end of the list to their pools. The
    /// entries themselves and Length are left unchanged.
    /// </summary>
    public void RemoveRedundantItem(int index)
    {
        for (; index < FakeChatItems.Count; index++)
        {
            var fakeChatItem = FakeChatItems[index];
            if (fakeChatItem.TeamActionItem != null)
            {
                ActionItems.Push(fakeChatItem.TeamActionItem);
                fakeChatItem.TeamActionItem.Visible = false;
                fakeChatItem.TeamActionItem = null;
            }
            if (fakeChatItem.TeamBattleMsgItem != null)
            {
                BattleItems.Push(fakeChatItem.TeamBattleMsgItem);
                fakeChatItem.TeamBattleMsgItem.Visible = false;
                fakeChatItem.TeamBattleMsgItem = null;
            }
            if (fakeChatItem.TeamChatMsgItem != null)
            {
                MsgItems.Push(fakeChatItem.TeamChatMsgItem);
                fakeChatItem.TeamChatMsgItem.Visible = false;
                fakeChatItem.TeamChatMsgItem = null;
            }
            if (fakeChatItem.TeamDonationRequestItem != null)
            {
                DonationRequestItems.Push(fakeChatItem.TeamDonationRequestItem);
                fakeChatItem.TeamDonationRequestItem.Visible = false;
                fakeChatItem.TeamDonationRequestItem = null;
            }
        }
    }
}
