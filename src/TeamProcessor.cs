/*
 * Static entry points for team features, in two groups. The first group handles friendly battles:
 * it creates or joins a Photon room, posts or retracts a battle message in the team conversation,
 * and records the room in CurrentBattleId. Two flags block repeated create or join clicks until
 * the callback arrives. The second group handles team management: each method checks membership
 * and permissions locally, then sends a named request through Server. The matching *Success
 * handlers mostly refresh the local team through TeamInfoPool.AddMyTeam, and some also clear the
 * stored team messages or show a tip.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using LM;
using UnityEngine;
using UnityEngine.Events;

public static class TeamProcessor
{
	/// <summary>
	/// Both flags are set before the Photon call and cleared in both its success and failure
	/// callbacks. A click made while a request is pending is dropped.
	/// </summary>
	public static bool IsCreating = false;    // true表示正在创建好友房
	public static bool IsJoining = false;	  // true表示正在加入好友房

    /// <summary>
    /// Set when a battle message is posted or a join succeeds. Cleared on cancel, on remove and on
    /// a failed join.
    /// </summary>
    public static string CurrentBattleId = null;   // 当前对战房间邀请ID

    private static UnityAction BeforLoadBattlefieldAction;
    private static Action AfterLoadBattlefieldAction;

    // 发送备战消息
    private static TextMessage SendBattleMessage(string text, int gameMode, string roomName, string server, int matchVersion)
    {
        // The room is recorded as the current battle before the message is built, so it stays set
        // even when the send result is only processed later.
        CurrentBattleId = roomName;

        BattleTextMessage msg = new BattleTextMessage(text, server, gameMode, roomName, matchVersion, UserProfile.Inst.UserAlias);     
        // Expiry is server time in milliseconds plus TeamBattleExpireTime in seconds times 1000.
        // For example, a setting of 60 puts ExpireAt 60000 ms after the current server timestamp.
        msg.ExpireAt = (long)(MonoSingleton<TimeManager>.Inst.ServerTimestamp_MS + CfgDataCollection.GetMiscCfgData().TeamBattleExpireTime * 1000);
        msg.IsVip = ProfileMgr.VipProfile.IsVip();
        msg.Title = (int)ProfileMgr.TeamProfile.GetTeamTitle(UserProfile.Inst.id);   
        // The send result goes back to the caller, which passes it to
        // TeamMessageHandler.ProcessMessages.
        return AV.SendMessage(msg, true, ProfileMgr.TeamProfile.TeamConvId);
    }

    /// <summary>
    /// 取消好友对战
    /// </summary>    
    /// <param name="roomName"></param>
    public static void CancelTeamBattle(string roomName)
    {
        // Outside a team nothing happens, and CurrentBattleId is left unchanged.
        if (UserProfile.Inst.InTeam)
        {
            CurrentBattleId = null;

            // The room name travels as the message text, with DELETE_BATTLEMSG as the command. The
            // send result is fed to the local handler like any other sent message.
            CmdTextMessage msg = new CmdTextMessage(roomName, CMD.DELETE_BATTLEMSG.ToString());
            TeamMessageHandler teamMsgHandler = MonoSingletonAC<TeamMessageHandler>.Inst;
            teamMsgHandler.ProcessMessages(AV.SendMessage(msg, true, ProfileMgr.TeamProfile.TeamConvId));
        }
    }

    public static void RemoveTeamBattle(string roomName)
    {
        // Unlike CancelTeamBattle, this sends nothing and only drops the local copy of the battle
        // message.
        CurrentBattleId = null;

        TeamMessageHandler teamMsgHandler = MonoSingletonAC<TeamMessageHandler>.Inst;
        teamMsgHandler.RemoveBattleMessage(roomName);
    }

    // 创建好友房
    public static void CreatFriendlyBattle(int gameModeIndex)
    {
        // Ignores calls while a create request is outstanding. IsCreating is cleared only by one
        // of the two callbacks below.
        if (IsCreating)
        {
			return;
        }
        // Stores the click time in Social_ChatPage, next to LastClickCancelTime, which
        // JoinFriendlyBatttle uses for its cooldown.
        Social_ChatPage.LastClickJoinOrCreateTime = Time.realtimeSinceStartup;

		IsCreating = true;

		// The index is narrowed to byte before becoming a GameMode, so only its low 8 bits count.
		// For example, 256 becomes 0.
		GameMode gameMode = (GameMode)((byte)gameModeIndex);
		PhotonHelper.CreateFriendlyBattle(gameMode, 
			() => {
				IsCreating = false;

				// Once the room exists, the battle message is retracted automatically when the
				// battlefield starts loading.
				MonoSingleton<GameRoomMgr>.Inst.BeforLoadBattlefield.AddListener(BeforLoadBattlefield);

                TeamMessageHandler teamMsgHandler = MonoSingletonAC<TeamMessageHandler>.Inst;
                // Only the host part of the Photon server address is posted: an address of the
                // form host:port yields host. The match version comes from the Photon config.
                teamMsgHandler.ProcessMessages(SendBattleMessage(string.Empty, gameModeIndex, PhotonNetwork.room.Name, PhotonNetwork.ServerAddress.Split(':')[0], CfgDataCollection.GetPhotonCfgData().MatchVersion));
            },
			() => {
				// On failure no message is posted and CurrentBattleId is not touched. The user
				// only gets a red tip.
				IsCreating = false;

                TipsMar tipsMar = MonoSingletonAC<TipsMar>.Inst;
                tipsMar.Create(LanguageManager.GetValue("CreateFriendlyBattleFailed"), Color.red);
			});
    }

    private static void BeforLoadBattlefield()
    {
        // Listener for GameRoomMgr.BeforLoadBattlefield. It retracts the posted message only for
        // friendly battles, using the current room name.
        if (MonoSingleton<GameRoomMgr>.Inst.IsFriendlyBattle)
        {
            CancelTeamBattle(MonoSingleton<GameRoomMgr>.Inst.RoomName);
        }
    }

    // 加入好友房
    public static void JoinFriendlyBatttle(string roomName, string serverAddress)
    {
        // Cooldown after a cancel click. With an interval of 3, a cancel at 10.0 s and a join at
        // 12.0 s, the difference of 2 is below 3, so the join is ignored.
        if ((Time.realtimeSinceStartup - Social_ChatPage.LastClickCancelTime) < CfgDataCollection.GetMiscCfgData().TeamBattleChangeInterval)
        {
            return;
        }

        if (IsJoining)
        {
            return;
        }
        Social_ChatPage.LastClickJoinOrCreateTime = Time.realtimeSinceStartup;

		IsJoining = true;

		// On success the joined room becomes CurrentBattleId and the flag is released.
		PhotonHelper.JoinFriendlyBattle(roomName, serverAddress, () => {
                                        Debug.Log("JoinFriendlyBattle Success");
                                        CurrentBattleId = roomName;
                                        IsJoining = false;
                                    },
                                    () => {
                                        Debug.Log("JoinFriendlyBattle Failed");
                                        // On failure the local battle message for that room is
                                        // removed. The flag is cleared before disconnecting from
                                        // Photon, and then a red tip is shown.
                                        CurrentBattleId = null;

                                        // 删除对战信息
                                        TeamMessageHandler teamMsgHandler = MonoSingletonAC<TeamMessageHandler>.Inst;
                                        teamMsgHandler.RemoveBattleMessage(roomName);

                                        IsJoining = false;
                                        PhotonNetwork.Disconnect();

                                        TipsMar tipsMar = MonoSingletonAC<TipsMar>.Inst;
                                        tipsMar.Create(LanguageManager.GetValue("JoinRoomFailed"), Color.red);
                                    }
		);
	}

	// Send text message
	public static void SendTextMessage(string text)
	{
        // Null or empty text is dropped without sending.
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        TextMessage msg = new TextMessage();
        msg.TextContent = text;
        msg.IsVip = ProfileMgr.VipProfile.IsVip();
        msg.SendAlias = UserProfile.Inst.UserAlias;
        msg.Title = (int)ProfileMgr.TeamProfile.GetTeamTitle(UserProfile.Inst.id);
        TeamMessageHandler teamMsgHandler = MonoSingletonAC<TeamMessageHandler>.Inst;
        // The message carries the sender's VIP state, alias and team title, and is sent to the
        // team conversation. As with the battle messages, the result is fed to the local handler.
        teamMsgHandler.ProcessMessages(AV.SendMessage(msg, false, ProfileMgr.TeamProfile.TeamConvId));
	}

    /// <summary>
    /// 拉取战队成功向服务器发起的Request
    /// </summary>    
    public static void UpdateTeam(string json, long updateTime)
    {
        // If the JSON does not deserialize to a dictionary, nothing is updated and updateTime is
        // ignored.
        Dictionary<string, object> teamProperty = Json.Deserialize(json) as Dictionary<string, object>;
        if (teamProperty != null)
        {
            // 更新战队信息
            ProfileMgr.TeamProfile.LoadProfile(teamProperty, updateTime);

            Singleton<TeamInfoPool>.Inst.AddMyTeam();

            Singleton<PlayerInfoPool>.Inst.UpdatePlayerProfileForTeamUpdate();
        }
    }

    /// <summary>
    /// 创建战队
    /// </summary>
    public static void CreateTeam(string teamName, string teamAvatar, TeamTypeEnum teamType, int teamRequire, string teamDesc)
    {
        // Only players outside a team may create one. Otherwise the call just logs an error.
        if (!UserProfile.Inst.InTeam)
        {
            // 创建即时对话
            BlockPage.Show(true);
            // The chat conversation is created before the server request, because the request
            // needs the resulting convId.
            AV.CreateConversation(teamName, false, (success, error, convId) => 
            {
                if (success)
                {
                    Loom.DispatchToMainThread(() => 
                    {
                        // The conversation callback may arrive off the main thread, so the server
                        // request is dispatched to the main thread. The block page stays shown on
                        // this path.
                        MonoSingleton<Server>.Inst.HandRequest("CreateTeam", teamName, teamAvatar, (int)teamType, teamRequire, teamDesc, convId);
                    }, false, true);
                }
                else
                {
                    Loom.DispatchToMainThread(() =>
                    {
                        // On failure the block page is hidden and an error dialog is shown. No
                        // server request is made.
                        BlockPage.Hide();
                        DialogPage.Show("Error", "CreateTeamFailed", "Ok", null, true);
                    }, false, true);
                }
            });                        
        }
        else
        {
            Debug.LogError("you are in a team");
        }
    }

    /// <summary>
    /// 创建战队成功
    /// </summary>
    public static void CreateTeamSuccess()
    {
        Singleton<TeamInfoPool>.Inst.AddMyTeam();
    }

    /// <summary>
    /// 编辑战队属性
    /// </summary>
    public static void EditTeam(string teamAvatar, TeamTypeEnum teamType, int teamRequire, string teamDesc)
    {
        // Requires team membership and the edit permission from CanEditTeam. Otherwise the call
        // only logs.
        if (UserProfile.Inst.InTeam && CanEditTeam())
        {
            MonoSingleton<Server>.Inst.HandRequest("EditTeam", teamAvatar, (int)teamType, teamRequire, teamDesc);
        }
        else
        {
            Debug.LogError("you are not in a team or not commander");
        }
    }

    /// <summary>
    /// 编辑战队属性成功
    /// </summary>
    public static void EditTeamSuccess()
    {
        Singleton<TeamInfoPool>.Inst.AddMyTeam();
    }

    /// <summary>
    /// 扩大战队规模
    /// </summary>
    public static void UpgradeTeamScale(int num)
    {
        if (UserProfile.Inst.InTeam && CanEditTeam())
        {
            MonoSingleton<Server>.Inst.HandRequest("UpgradeTeamScale", num);
        }
        else
        {
            Debug.LogError("you are not in a team or not commander");
        }
    }

    /// <summary>
    /// 扩大战队规模成功
    /// </summary>
    public static void UpgradeTeamScaleSuccess()
    {
        // Refreshes the team and shows a tip with the new TeamCount before the analytics step
        // below.
        Singleton<TeamInfoPool>.Inst.AddMyTeam();
        TipsMar tipsMar = MonoSingletonAC<TipsMar>.Inst;
        tipsMar.Create(LanguageManager.GetValue("TeamExpanded", ProfileMgr.TeamProfile.TeamCount), Color.red);

        int cost = 0;
        CostType costType = CostType.ZS;
        // Analytics are logged only for the two known sizes. At 20 the UpgradeTeamScale20Cost is
        // logged as JB, and at 30 the UpgradeTeamScale30Cost as ZS. Any other count, such as 25,
        // returns without logging.
        switch (ProfileMgr.TeamProfile.TeamCount)
        {
            case 20:
                cost = CfgDataCollection.GetMiscCfgData().UpgradeTeamScale20Cost;
                costType = CostType.JB;
                break;
            case 30:
                cost = CfgDataCollection.GetMiscCfgData().UpgradeTeamScale30Cost;
                costType = CostType.ZS;
                break;
            default:
                return;
        }
        Cost consumeInfos = new Cost(costType, cost);
        GameAnalysis.Consume(ProfileMgr.TeamProfile.TeamCount.ToString(), GameAnalysis.ConsumeType.扩容战队, consumeInfos);
    }

    /// <summary>
    /// 变更战队成员职位
    /// </summary>
    public static void ChangeTitle(int receiverId, int teamTitle)
    {
        // Three gates: the sender is in a team, the receiver is in the same team, and the sender
        // may edit the team.
        if (UserProfile.Inst.InTeam && ProfileMgr.TeamProfile.IsInTeam(receiverId) && CanEditTeam())
        {
            TeamTitleEnum receiveTitle = ProfileMgr.TeamProfile.GetTeamTitle(receiverId);
            TeamTitleEnum senderTitle = ProfileMgr.TeamProfile.GetTeamTitle(UserProfile.Inst.id);
            // Compares the TeamTitleEnum values directly, so the sender's title must rank at least
            // as high as the receiver's under that enum's ordering.
            if (senderTitle >= receiveTitle)
            {
                // The commander may assign titles up to 4, and the deputy commander only titles
                // below 3. For example, a deputy assigning 3 falls through to the no-permission
                // log.
                if ((senderTitle == TeamTitleEnum.TITLE_COMMANDER && teamTitle <= 4) || (senderTitle == TeamTitleEnum.TITLE_DEPUTYCOMMANDER && teamTitle < 3))
                {
                    MonoSingleton<Server>.Inst.HandRequest("ChangeTeamMemberTitle", receiverId, teamTitle);
                    return;
                }
            }
            // 权限不足
            Debug.LogError("no permission");
        }
        else
        {
            Debug.LogError("you are not in a team or not commander");
        }
    }

    /// <summary>
    /// 变更战队成员职位成功
    /// </summary>
    public static void ChangeTeamMemberTitleSuccess(object obj)
    {
        // Like most success handlers here, this only reloads the player's team into TeamInfoPool.
        // The obj argument is ignored.
        Singleton<TeamInfoPool>.Inst.AddMyTeam();
    }

    /// <summary>
    /// 申请加入战队
    /// </summary>
    public static void RequestJoinTeam(int teamId, string requestMsg)
    {
        // Only players without a team may apply. The request carries the team id and the message
        // text.
        if (!UserProfile.Inst.InTeam)
        {
            MonoSingleton<Server>.Inst.HandRequest("RequestJoinTeam", teamId, requestMsg);
        }
        else
        {
            Debug.LogError("you are in a team");
        }
    }

    /// <summary>
    /// 申请加入战队成功，成功加入另一个战队
    /// </summary>
    public static void JoinTeamSuccess()
    {
        Singleton<TeamInfoPool>.Inst.AddMyTeam();
    }
    /// <summary>
    /// 申请加入战队成功 
    /// </summary>
    public static void RequestJoinTeamSuccess()
    {
        Singleton<TeamInfoPool>.Inst.AddMyTeam();
    }

    /// <summary>
    /// 处理加入战队请求
    /// </summary>
    public static void HandleRequestJoinTeam(bool agree, int requestJoinId, string requestJoinAlias)
    {
        if (UserProfile.Inst.InTeam && CanInvite())
        {
            // The decision is sent as 1 or 0, together with the applicant's id and alias.
            MonoSingleton<Server>.Inst.HandRequest("HandleRequestJoinTeam", agree ? 1 : 0, requestJoinId, requestJoinAlias);
        }
        else
        {
            // Besides the log, the player also sees a red tip about missing permission.
            Debug.LogError("no permission");
            TipsMar tipsMar = MonoSingletonAC<TipsMar>.Inst;
            tipsMar.Create(LanguageManager.GetValue("NoHandleRequestPermission"), Color.red);
        }
    }

    /// <summary>
    /// 拒绝申请加入战队成功
    /// </summary>
    public static void RefuseJoinTeamSuccess(object obj)
    {
        Singleton<TeamInfoPool>.Inst.AddMyTeam();
    }

    /// <summary>
    /// 同意申请加入战队成功
    /// </summary>
    public static void AgreeJoinTeamSuccess(object obj)
    {
        Singleton<TeamInfoPool>.Inst.AddMyTeam();
    }

    /// <summary>
    /// 退出战队
    /// </summary>
    public static void LeftTeam()
    {
        if (UserProfile.Inst.InTeam)
        {
            // Local team messages are cleared right after sending, without waiting for
            // LeftTeamSuccess, which clears them again.
            MonoSingleton<Server>.Inst.HandRequest("LeftTeam");
            
            TeamMessageHandler teamMsgHandler = MonoSingletonAC<TeamMessageHandler>.Inst;
            teamMsgHandler.ClearTeamMessage();
        }
        else
        {
            Debug.LogError("you are not in a team");
        }
    }

    /// <summary>
    /// 解散战队成功
    /// </summary>
    public static void DismissTeamSuccess(object obj)
    {
        // After a dismissal the team is refreshed first, then the stored conversation messages are
        // cleared.
        Singleton<TeamInfoPool>.Inst.AddMyTeam();

        // 清除对话记录
        TeamMessageHandler teamMsgHandler = MonoSingletonAC<TeamMessageHandler>.Inst;
        teamMsgHandler.ClearTeamMessage();
    }

    /// <summary>
    /// 退出战队成功
    /// </summary>
    public static void LeftTeamSuccess(object obj)
    {
        Singleton<TeamInfoPool>.Inst.AddMyTeam();

        // 清除对话记录
        TeamMessageHandler teamMsgHandler = MonoSingletonAC<TeamMessageHandler>.Inst;
        teamMsgHandler.ClearTeamMessage();
    }

    /// <summary>
    /// 领取战队礼物成功
    /// </summary>
    public static void ReceiveTeamGiftSuccess(object obj)
    {
        // A tip is shown only when obj is a dictionary containing TeamGiftNum, and that count is
        // inserted into the text.
        Dictionary<string, object> data = obj as Dictionary<string, object>;
        if (null != data)
        {
            if (data.ContainsKey("TeamGiftNum"))
            {
                TipsMar tipsMar = MonoSingletonAC<TipsMar>.Inst;
                tipsMar.Create(LanguageManager.GetValue("ReceiveTeamGiftSuccess", data["TeamGiftNum"]), Color.white);
            }
        }
    }

    /// <summary>
    /// 领取战队礼物失败
    /// </summary>
    public static void ReceiveTeamGiftFailed(object obj)
    {
        Dictionary<string, object> data = obj as Dictionary<string, object>;
        if (null != data)
        {
            // The dictionary must contain State. Only "1" and "2" show a tip, using
            // ReceiveTeamGiftFailed_1 or ReceiveTeamGiftFailed_2, and other states stay silent.
            string state = data["State"].ToString();
            if (state == "1" || state == "2")
            {
                TipsMar tipsMar = MonoSingletonAC<TipsMar>.Inst;
                tipsMar.Create(LanguageManager.GetValue("ReceiveTeamGiftFailed_"+ state), Color.white);
            }
        }
    }

    /// <summary>
    /// 踢出指定战队成员
    /// </summary>  
    /// <param name="receiverId">踢出成员Id</param>  
    public static void KickoutPlayer(int receiverId)
    {
        // Requires membership and the kick permission. Unlike ChangeTitle, the receiver's
        // membership is not checked locally.
        if (UserProfile.Inst.InTeam && CanKickout())
        {
            MonoSingleton<Server>.Inst.HandRequest("KickoutTeamPlayer", receiverId);
        }
        else
        {
            // 权限不足
            Debug.LogError("no permission");
        }
    }

    public static void KickoutTeamPlayerSuccess(object obj)
    {
        Singleton<TeamInfoPool>.Inst.AddMyTeam();
    }

    /// <summary>
    /// 检查是否有权限修改战队
    /// </summary>    
    /// <returns></returns>
    public static bool CanEditTeam()
    {
        // All three permission checks ask TeamProfile about the local player's own id.
        return ProfileMgr.TeamProfile.CanEditTeam(UserProfile.Inst.id);
    }

    /// <summary>
    /// 检查是否有权限踢除成员
    /// </summary>
    /// <returns></returns>
    public static bool CanKickout()
    {
        return ProfileMgr.TeamProfile.CanKickout(UserProfile.Inst.id);
    }

    /// <summary>
    /// 检查是否有权限邀请成员加入战队
    /// </summary>    
    /// <returns></returns>
    public static bool CanInvite()
    {
        return ProfileMgr.TeamProfile.CanInvite(UserProfile.Inst.id);
    }

    #region TeamOnlineState
    /// <summary>
    /// Convert.ToInt32 accepts boxed numbers or numeric strings, for example a long 5 or "5" both
    /// give 5, and the count is broadcast as UpdateOnlineState.
    /// </summary>
    public static void CheckOnlineSuccess(object count)
    {
        // 战队在线人数
        Messenger<int>.Broadcast("UpdateOnlineState", Convert.ToInt32(count));
    }
    #endregion

    /// <summary>
    /// 邀请好友加入战队
    /// </summary>   
    /// <param name="id">受邀请的好友id</param>    
    public static void Invite(int id)
    {
        // Inviting uses the same invite permission as handling join requests.
        if (UserProfile.Inst.InTeam && CanInvite())
        {
            MonoSingleton<Server>.Inst.HandRequest("Invite", id);
        }
        else
        {
            Debug.LogError("you are not in a team");
        }
    }

    /// <summary>
    /// 处理来自战队的邀请
    /// </summary>
    public static void ProcessInvite(int teamId, string inviter, bool accept)
    {
        // No local checks: the answer is forwarded as 1 for accept and 0 for decline, along with
        // the team id and inviter.
        MonoSingleton<Server>.Inst.HandRequest("ProcessInvite", teamId, inviter, accept ? 1 : 0);
    }
}
