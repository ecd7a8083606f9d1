/*
 * Holds the layout and type data for one chat entry. The view object that shows the entry is
 * borrowed from a pool and is attached or released by the manager passed to the constructor. SetUp
 * places the entry, classifies its message and decides whether it should animate in. Every
 * vertical test compares Top and Bottom with viewport edges that the manager keeps in its content
 * coordinates.
 */
#region using

using UnityEngine;

#endregion

public class FakeChatItem
{
    public ChatAnimationState AnimationState = ChatAnimationState.None;
    public Alignment Alignment;
    private readonly FakeChatItemMgr _fakeChatItemMgr;
    private const float Width = 1150f;
    public float Height;
    public Vector2 Position;
    /// <summary>
    /// NeedVisible widens the entry by this margin above and below. A view is attached up to 400
    /// units before the entry reaches the viewport and kept until the entry is 400 units past it.
    /// </summary>
    private const float Offset = 400f;
    public int Index;
    public TeamActionItem TeamActionItem;
    public TeamBattleMsgItem TeamBattleMsgItem;
    public TeamDonationRequestItem TeamDonationRequestItem;
    public TeamChatMsgItem TeamChatMsgItem;
    public TextMessage TextMessage;
    
    public bool IsActionMsg { get; private set; }
    public bool IsDonationMsg { get; private set; }
    public bool IsBattleMsg { get; private set; }
    public bool IsChatMsg { get; private set; }
    /// <summary>
    /// The manager's UpdateMsg copies this from the attached donation view. It keeps its last value
    /// while no view is attached.
    /// </summary>
    public bool CanDonation = false;

    public FakeChatItem(FakeChatItemMgr fakeChatItemMgr)
    {
        _fakeChatItemMgr = fakeChatItemMgr;
    }

    public Transform AttachedTrans
    {
        get
        {
            return AttachedChatItem != null ? AttachedChatItem.transform : null;
        }
    }

    /// <summary>
    /// Checks chat, action, battle, then donation. After each UpdateMsg call the manager leaves at
    /// most one of these filled.
    /// </summary>
    public ChatMsgItem AttachedChatItem
    {
        get
        {
            if (TeamChatMsgItem != null)
            {
                return TeamChatMsgItem;
            }

            if (TeamActionItem != null)
            {
                return TeamActionItem;
            }
            if (TeamBattleMsgItem != null)
            {
                return TeamBattleMsgItem;
            }
            if (TeamDonationRequestItem != null)
            {
                return TeamDonationRequestItem;
            }
            return null;
        }
    }

    public void SetUp(Vector2 position, float height, int index, TextMessage textMessage)
    {
        // A message newer than the newest one the manager has recorded animates in. The manager
        // records a message only after this call, so each new arrival is compared with the
        // previous newest. While none is recorded the threshold is 0.
        this.AnimationState = ChatAnimationState.None;
        if (textMessage.ServerTimestamp > _fakeChatItemMgr.LastServerTimeStamp)
        {
            AnimationState = ChatAnimationState.Appear;
        }
        Position = position;
        Height = height;
        Index = index;
        this.TextMessage = textMessage;
        
        IsChatMsg = false;
        IsActionMsg = false;
        IsDonationMsg = false;
        IsBattleMsg = false;
        // Every flag is reset, so a reused entry can switch message type. Only plain chat messages
        // are aligned to a side.
        Alignment = Alignment.Center;

        if (textMessage is ActionTextMessage)
        {
            IsActionMsg = true;
        }
        else if (textMessage is DonationRequestMessage)
        {
            IsDonationMsg = true;
        }
        else if (textMessage is BattleTextMessage)
        {
            IsBattleMsg = true;
        }
        else
        {
            // Own messages move 50 units right and others 50 units left. From the manager's x of 0
            // this gives x = 50 or x = -50.
            Alignment = AV.IsMyself(textMessage.FromClientId) ? Alignment.Right : Alignment.Left;
            
            if (Alignment == Alignment.Right)
            {
                Position.x += 50;
            }
            else
            {
                Position.x -=  50;
            }

            IsChatMsg = true;
        }
    }

    /// <summary>
    /// For a donation entry that can still take donations, -1 means the entry lies wholly below the
    /// viewport, 1 wholly above it, and 0 overlapping it. Every other entry returns 0.
    /// </summary>
    public int VisibleIndex
    {
        get
        {
            if (IsDonationMsg && CanDonation)
            {
                if (Top < _fakeChatItemMgr.BottomPointInContent)
                {
                    return -1;
                }
                if (Bottom > _fakeChatItemMgr.TopPointInContent)
                {
                    return 1;
                }
                return 0;
            }
            return 0;
        }
    }

    public enum ChatAnimationState
    {
        None,
        Appear,
        Disappear
    }

    /// <summary>
    /// Example: with the viewport bottom at -1000 and Top at -1300, TopOffset is -900. That is not
    /// below -1000, so the entry keeps its view.
    /// </summary>
    [ShowInInspector("", false)]
    public bool NeedVisible
    {
        get
        {
            if (TopOffset < _fakeChatItemMgr.BottomPointInContent)
            {
                return false;
            }
            if (BottomOffset > _fakeChatItemMgr.TopPointInContent)
            {
                return false;
            }
            return true;
        }
    }

    [ShowInInspector("", false)]
    public bool VisibleInViewPort
    {
        get
        {
            if (Top < _fakeChatItemMgr.BottomPointInContent)
            {
                return false;
            }
            if (Bottom > _fakeChatItemMgr.TopPointInContent)
            {
                return false;
            }
            return true;
        }
    }

    public bool FullVisibleInViewPort
    {
        get
        {
            if (Bottom > _fakeChatItemMgr.BottomPointInContent &&
                Top < _fakeChatItemMgr.TopPointInContent)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Position.y is the entry's centre. Later entries sit at more negative y.
    /// </summary>
    [ShowInInspector("", false)]
    public float Top
    {
        get { return Position.y + Height / 2f; }
    }

    [ShowInInspector("", false)]
    public float Bottom
    {
        get { return Position.y - Height / 2f; }
    }

    [ShowInInspector("", false)]
    public float TopOffset
    {
        get { return Top + Offset; }
    }

    [ShowInInspector("", false)]
    public float BottomOffset
    {
        get { return Bottom - Offset; }
    }

    /// <summary>
    /// Mathf.Lerp clamps its factor. The result is 0 at or below the viewport bottom, 1 at or above
    /// its top, and the fraction of the viewport height in between.
    /// </summary>
    [ShowInInspector("", false)]
    public float VerticalNormalizedPos
    {
        get { return Mathf.Lerp(0, 1, (Position.y - _fakeChatItemMgr.BottomPointInContent) / _fakeChatItemMgr.OffsetInContent); }
    }

    [ShowInInspector("", false)]
    public float TopVerticalNormalizedPos
    {
        get { return Mathf.Lerp(0, 1, (Top - _fakeChatItemMgr.BottomPointInContent) / _fakeChatItemMgr.OffsetInContent); }
    }

    [ShowInInspector("", false)]
    public float BottomVerticalNormalizedPos
    {
        get { return Mathf.Lerp(0, 1, (Bottom - _fakeChatItemMgr.BottomPointInContent) / _fakeChatItemMgr.OffsetInContent); }
    }
}
