/*
 * Shows the team mailbox as two pools of reusable items, one for invites and one for other
 * actions, under Content. A refresh runs when the page is brought in and on the mail-update and
 * profile-update messages. Each refresh waits for the end of the frame, walks DisplayMailMessages,
 * and fills items from the matching pool, creating more as needed. It orders the items to follow
 * the message list and hides pool entries that go unused. After another frame, it calls AV.ReadMsg
 * when unread mail exists and updates MailCount.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UIBinding;

public class Social_Mail : AbstractPage
{
    public TeamActionMail ActionMailPrefab;
    public List<TeamActionMail> MailItems;

    public TeamInviteMail InviteMailPrfab;
    public List<TeamInviteMail> InviteMailItems;

    public Transform Content;

    private readonly IntProperty _privateMailCountProperty = new IntProperty();

    public int MailCount
    {
        get { return _privateMailCountProperty.GetValue(); }
        set { _privateMailCountProperty.SetValue(value); }
    }

    private void OnEnable()
    {
        Messenger.AddListener("UpdateMailMsg", UpdateMsg);
        Messenger.AddListener("UserProfileUpdate", UpdateMsg);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("UpdateMailMsg", UpdateMsg);
        Messenger.RemoveListener("UserProfileUpdate", UpdateMsg);
    }

    public override void OnCreate()
    {
    }

    public override void OnBringIn()
    {
        ((Main_SocialPage) ParentPage).ReturnVisible = false;
        UpdateMsg();
    }

    private void UpdateMsg()
    {
        // Each call starts a new coroutine, so several messages in one frame run several
        // refreshes.
        StartCoroutine(UpdateMsg_Coroutine());
    }

    private IEnumerator UpdateMsg_Coroutine()
    {
        yield return Yielders.EndOfFrame;

        //更新信封内数据
        int inviteCount = 0;
        int actionCount = 0;
        for (int i = 0; i < MonoSingletonAC<TeamMessageHandler>.Inst.DisplayMailMessages.Count; i++)
        {
            var tMsg = MonoSingletonAC<TeamMessageHandler>.Inst.DisplayMailMessages[i];
            // Any message that is not an InviteMailTextMessage goes to the action pool.
            if (tMsg as InviteMailTextMessage != null)
            {
                var inviteMail = GetMsgItem(inviteCount, InviteMailItems, InviteMailPrfab);
                inviteMail.SetUp(tMsg);
                // The sibling index comes from the combined list, so invites and actions
                // interleave in message order. For example, for [invite, action, invite], invite
                // item 0 goes to position 0, action item 0 to position 1, and invite item 1 to
                // position 2.
                inviteMail.transform.SetSiblingIndex(i);
                inviteCount++;
            }
            else
            {
                var actionMail = GetMsgItem(actionCount, MailItems, ActionMailPrefab);
                actionMail.SetUp(tMsg);
                actionMail.transform.SetSiblingIndex(i);
                actionCount++;
            }
        }
        
        RemoveUnnecessaryItem(inviteCount, InviteMailItems);
        RemoveUnnecessaryItem(actionCount, MailItems);

        yield return Yielders.EndOfFrame;

        if (MonoSingletonAC<TeamMessageHandler>.Inst.UnreadMailMsgCount > 0)
        {
            AV.ReadMsg(UserProfile.Inst.MailConvId);
        }

        // Counts only the items shown in this refresh, not hidden leftovers.
        MailCount = inviteCount + actionCount;
    }

    /// <summary>
    /// The index always equals the number of items used so far, so a new instance is appended at
    /// the end and the pool stays contiguous.
    /// </summary>
    private T GetMsgItem<T>(int index, IList<T> collection, T prefab) where T : UnityEngine.Object
    {
        if (collection.Count > index)
        {
            return collection[index];
        }
        else
        {
            var item = Instantiate<T>(prefab, Content);
            collection.Add(item);
            return item;
        }
    }

    /// <summary>
    /// Leftover items are hidden, not destroyed, so a later refresh can reuse them.
    /// </summary>
    public void RemoveUnnecessaryItem<T>(int index, IList<T> collection) where T : MailItem
    {
        while (index < collection.Count)
        {
            var item = collection[index];
            item.Visible = false;
            index++;
        }
    }
}
