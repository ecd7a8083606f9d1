/*
 * Wraps the LeanCloud realtime messaging SDK behind static members that the rest of the game
 * calls. Awake loads AVParams and copies them onto a prefab, then instantiates it. It builds the
 * shared AVRealtime, registers the custom message types and hooks the connection events.
 * CreatClient then creates the shared AVIMClient, wires its events and fills the conversation
 * cache from the server's conversation query. Sending, reading, joining, leaving and kicking all
 * resolve conversations through GetConversation, which fills that cache lazily. Logout, also run
 * from OnDestroy, unhooks the client handlers and clears the cache and joined list, so CreatClient
 * can then run again.
 */
using LeanCloud;
using LeanCloud.Realtime;
using LM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public partial class AV : MonoBehaviour
{
  /// <summary>
  /// Gates the per-conversation log line written while the post-login conversation query is
  /// processed.
  /// </summary>
  public static bool ShowLog = false;

  /// <summary>
  /// Test : use this action to handle message
  /// </summary>
  public static Action<IAVIMMessage> OnMessageReceived = null;

  /// <summary>
  /// Test : use this action to invoke when reconnected
  /// </summary>
  public static Action OnReconnected = null;

  /// <summary>
  /// Awake overwrites this prefab's settings from AVParams before instantiating it, so values set
  /// on the prefab in the editor are replaced.
  /// </summary>
  public AVRealtimeBehavior AVPrefab;

  /// <summary>
  /// Null until Awake has instantiated the prefab; the status properties report None or false while
  /// it is null.
  /// </summary>
  public static AVRealtime Realtime = null;
  /// <summary>
  /// Set only in CreatClient's success continuation and cleared by Logout; most static helpers skip
  /// their work while it is null.
  /// </summary>
  public static AVIMClient IMClient = null;

  /// <summary>
  /// AVIMClient.OnMessageReceived
  /// </summary>
  private static void IMClientOnOnMessageReceived(object sender, AVIMMessageEventArgs e)
  {
    // Forwards the SDK event to the static action so callers can subscribe without touching
    // IMClient; with no subscriber the message is dropped.
    if (OnMessageReceived != null)
      OnMessageReceived(e.Message);
  }

  private AVRealtimeBehavior _avRealtimeBehavior = null;

  /// <summary>
  /// AVParams
  /// </summary>
  private AVParams _params;

  private void Awake()
  {
    // The asset must load under the name "AVParams"; all realtime settings below come from it.
    _params = Loader.ScriptableConfigLoader<AVParams>("AVParams");

    AVPrefab.applicationID = _params.ApplicationID;
    AVPrefab.applicationKey = _params.ApplicationKey;
    AVPrefab.region = _params.Region;
    AVPrefab.Server = _params.Server;
    AVPrefab.engineServer = _params.EngineServer;
    AVPrefab.secure = _params.Secure;
    AVPrefab.useProduction = _params.UseProduction;

    // AVRealtime is built from the instantiated copy's application id and key, which were copied
    // from AVParams just above.
    _avRealtimeBehavior = UnityEngine.Object.Instantiate(AVPrefab);
    if (_avRealtimeBehavior != null)
    {
      Realtime = new AVRealtime(_avRealtimeBehavior.applicationID, _avRealtimeBehavior.applicationKey);

      // Taken from AVParams, whose default is 10000; ChangeHeatbeatingInterval can change it
      // later.
      Realtime.HeartBeatingInterval = _params.HeatbeatingInterval;


      // first register message types! 
      Realtime.RegisterMessageType<TextMessage>();
      Realtime.RegisterMessageType<ActionTextMessage>();
      Realtime.RegisterMessageType<CmdTextMessage>();
      Realtime.RegisterMessageType<BattleTextMessage>();
      Realtime.RegisterMessageType<DonationMessage>();
			Realtime.RegisterMessageType<MailTextMessage>();
			
      Realtime.RegisterMessageType<BattleUpdateMessage>();

			Realtime.RegisterMessageType<SubCmdTextMessage>();
			
      // events
      Realtime.OnDisconnected += OnDisconnected;
      // Each subscription here is matched by a removal in OnDestroy, so keep the two lists in
      // step.
      Realtime.OnOfflineMessageReceived += OnOfflineMessageReceived;
      Realtime.OnReconnected += RealtimeOnOnReconnected;
      Realtime.OnReconnectFailed += OnReconnectFailed;
      Realtime.OnReconnecting += OnReconnecting;
      Realtime.NoticeReceived += OnNoticeReceived;
    }

    // Keeps this object alive across scene loads; destroying it runs OnDestroy, which also logs
    // out.
    DontDestroyOnLoad(gameObject);
  }

  /// <summary>
  /// Does nothing when Realtime is null or the interval is unchanged; otherwise it stops
  /// heartbeating, sets the new interval and restarts, so the new value is used from the restart
  /// on.
  /// </summary>
  public static void ChangeHeatbeatingInterval(long heartBeatingInterval)
  {
    if (Realtime != null && Realtime.HeartBeatingInterval != heartBeatingInterval)
    {
      Realtime.ToggleHeartBeating(false, "{}");
      Realtime.HeartBeatingInterval = heartBeatingInterval;
      Realtime.ToggleHeartBeating(true, "{}");
    }
  }

  /// <summary>
  /// check connected when in playmode
  /// </summary>
  [ShowInInspector]
  public static bool Connected => Realtime != null && IMClient != null && Realtime.State == AVRealtime.Status.Online;

  /// <summary>
  /// Reports None instead of throwing while Realtime has not been built.
  /// </summary>
  [ShowInInspector]
  public static AVRealtime.Status Status => Realtime != null ? Realtime.State : AVRealtime.Status.None;

  /// <summary>
  /// Empty until CreatClient succeeds, so IsMyself compares against an empty string before login.
  /// </summary>
  [ShowInInspector]
  public static string ClientId => IMClient != null ? IMClient.ClientId : string.Empty;

  [InspectorButton]
  public void Reconnect()
  {
    Realtime.StartAutoReconnect();
  }

  public static string GetClientId(int id)
  {
    // For id 42 this yields "<GameSymbol>_<Region>_42", so players in different games or regions
    // get distinct client ids.
    return GameConfig.GameSymbol + "_" + GameConfig.Region + "_" + id;
  }

  public static bool IsMyself(string fromClientId)
  {
    // Exact string comparison with the current ClientId; before login an empty fromClientId also
    // matches.
    if (fromClientId == ClientId)
      return true;
    return false;
  }

  public static void SetAutoRead(bool autoRead)
  {
    if (IMClient != null)
    {
      // Replaces the whole configuration object rather than editing it, so any other setting in it
      // returns to its default.
      IMClient.CurrentConfiguration = new AVIMClient.Configuration
      {
        AutoRead = autoRead
      };
    }
  }

  public static void CreatClient(int id)
  {
    // Returns at once if a client already exists, so Logout must run first to switch ids; IMClient
    // stays null until the asynchronous continuation below runs.
    if (IMClient != null)
      return;

    var newClientId = GetClientId(id);

    Debug.Log("ClientId : " + newClientId);

    Realtime.CreateClientAsync(newClientId, "Unity", Identifys.DeviceId, true).ContinueWith(
      t =>
      {
        if (t.IsFaulted)
        {
          LogException(t.Exception);
          if (t.Exception != null)
          {
            var list = t.Exception.InnerExceptions;
            if (list != null)
            {
              foreach (var ex in list)
              {
                // Each inner exception is checked for the invalid-JSON message; on Android the
                // dialog's button result of -1 resets all local data, records the reset in
                // PlayerPrefs and quits.
                if (IsInvalidJson(ex.Message))
                {
                  if (Application.platform == RuntimePlatform.Android)
                  {
                    Android.ShowDialog("Error", "Local Data is Corrupted", "Reset", null, false, (i) =>
                     {
                       if (i == -1)
                       {
                         AppDebug.ResetAllData();
                         PlayerPrefs.SetInt("IsResetAllData", 1);
                         // Flushes the reset flag to storage before Application.Quit so it
                         // survives the exit.
                         PlayerPrefs.Save();
                         Application.Quit();
                       }
                     });
                  }
                }
              }
            }
          }
        }
        else
        {
          IMClient = t.Result;
          // New clients start with auto-read off; SetAutoRead can switch it later.
          IMClient.CurrentConfiguration = new AVIMClient.Configuration() { AutoRead = false };

          IMClient.OnInvited += IMClientOnOnInvited;
          IMClient.OnKicked += IMClientOnOnKicked;

          IMClient.OnMembersJoined += IMClientOnOnMembersJoined;
          IMClient.OnMembersLeft += IMClientOnOnMembersLeft;
          IMClient.OnMessageModified += IMClientOnOnMessageModified;
          IMClient.OnMessageReceived += IMClientOnOnMessageReceived;
          IMClient.OnMessageRecalled += IMClientOnOnMessageRecalled;

          IMClient.OnSessionClosed += IMClientOnOnSessionClosed;

          // After login, queries the client's conversations and rebuilds the cache and joined list
          // from the result.
          IMClient.GetQuery()
            .FindAsync().ContinueWith(s =>
            {
              if (s.IsFaulted)
              {
                LogException(s.Exception);
              }
              else
              {
                // Dictionary.Add throws on a duplicate key, so the cache is emptied first; this
                // also drops entries GetConversation added before the query finished.
                CachedConvs.Clear();
                foreach (var conv in s.Result)
                {
                  if (ShowLog)
                    Debug.Log("Joined Conv : " + conv.ConversationId);
                  CachedConvs.Add(conv.ConversationId, conv);
                  JoinedConvs.Add(conv.ConversationId);
                }
              }
            });
        }

      });
  }

  /// <summary>
  /// Conversation objects by id, filled by the post-login query and lazily by GetConversation, and
  /// emptied by Logout.
  /// </summary>
  private static readonly Dictionary<string, AVIMConversation> CachedConvs = new Dictionary<string, AVIMConversation>();

  /// <summary>
  /// Holds only ids returned by the post-login query; GetConversation never adds to it.
  /// </summary>
  public static readonly List<string> JoinedConvs = new List<string>();

  public static bool InCachedConvs(string convId)
  {
    return CachedConvs.ContainsKey(convId);
  }

  /// <summary>
  /// Collects every inner exception message, one per line, into a single Debug.Log call; null input
  /// logs nothing.
  /// </summary>
  public static void LogException(AggregateException aggregateException)
  {
    if (aggregateException != null)
    {
      var list = aggregateException.InnerExceptions;
      if (list != null)
      {
        var sb = new StringBuilder("InnerExceptions : \n");
        foreach (var ex in list)
        {
          sb.Append(ex.Message);
          sb.Append("\n");
        }
        Debug.Log(sb.ToString());
      }
    }
  }

  public static bool IsInvalidJson(string error)
  {
    // Plain substring match against the SDK's error text.
    if (error.Contains("Input JSON was invalid"))
    {
      return true;
    }

    return false;
  }

  /// <summary>
  /// Resets the conversation's Received counter, then marks it read up to the last unread message's
  /// server timestamp; exceptions thrown before the request starts are swallowed, and request
  /// failures are only logged.
  /// </summary>
  public static void ReadMsg(string convId)
  {
    try
    {
      if (IMClient != null)
      {
        var conv = GetConversation(convId);
        if (conv.Received != null)
          conv.Received.Reset();

        IMClient.ReadAsync(convId, conv.Unread.LastMessage.ServerTimestamp).ContinueWith(t =>
        {
          if (t.IsFaulted)
            LogException(t.Exception);
          else
          {
            Debug.Log("Read Success");
          }
        });
      }
    }
    catch (Exception)
    {
    }
  }

  [InspectorButton(InspectorDiplayMode.Expand)]
  public static TextMessage SendTextMessage(string text, bool transient, string convId)
  {
    var message = new TextMessage(text);
    return SendMessage(message, transient, convId);
  }

  /// <summary>
  /// Stamps the message with local UTC milliseconds and returns it at once without waiting for the
  /// send; on failure the continuation later sets Sent to false, so callers should check Sent
  /// afterwards.
  /// </summary>
  public static TextMessage SendMessage(TextMessage message, bool transient, string convId)
  {
    var serverTimestamp = GetTimestamp();
    message.ServerTimestamp = serverTimestamp;
    try
    {
      var conv = GetConversation(convId);
      conv.SendMessageAsync(message, true, transient).ContinueWith(t =>
      {
        if (t.IsFaulted)
        {
          message.Sent = false;
          LogException(t.Exception);
        }
      });
    }
    catch (Exception)
    {
    }
    return message;
  }

  private static long GetTimestamp()
  {
    var utcStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    var utcNow = DateTime.UtcNow;
    // Milliseconds since the Unix epoch: one second after it is 10,000,000 ticks, which divided by
    // 10,000 ticks per millisecond gives 1000.
    var timestamp = (utcNow.Ticks - utcStart.Ticks)/ TimeSpan.TicksPerMillisecond; ;
    return timestamp;
  }

  /// <summary>
  /// when close gameobject obj
  /// </summary>
  private void OnDestroy()
  {
    // Unhooks the realtime handlers added in Awake; Logout then unhooks the client handlers and
    // clears the caches.
    if (Realtime != null)
    {
      Realtime.OnDisconnected -= OnDisconnected;
      Realtime.OnOfflineMessageReceived -= OnOfflineMessageReceived;
      Realtime.OnReconnected -= RealtimeOnOnReconnected;
      Realtime.OnReconnectFailed -= OnReconnectFailed;
      Realtime.OnReconnecting -= OnReconnecting;
      Realtime.NoticeReceived -= OnNoticeReceived;
    }
    Logout();
  }

  /// <summary>
  /// The list and cache clearing runs even when no client exists; afterwards IMClient is null, so
  /// CreatClient can create a new client.
  /// </summary>
  public static void Logout()
  {
    if (IMClient != null)
    {
      IMClient.OnInvited -= IMClientOnOnInvited;
      IMClient.OnKicked -= IMClientOnOnKicked;
      IMClient.OnMembersJoined -= IMClientOnOnMembersJoined;
      IMClient.OnMembersLeft -= IMClientOnOnMembersLeft;
      IMClient.OnMessageModified -= IMClientOnOnMessageModified;
      IMClient.OnMessageReceived -= IMClientOnOnMessageReceived;
      IMClient.OnMessageRecalled -= IMClientOnOnMessageRecalled;
      IMClient.OnSessionClosed -= IMClientOnOnSessionClosed;

      if (Status == AVRealtime.Status.Closed)
      {
        IMClient.CloseAsync();
      }
      IMClient = null;
    }
    JoinedConvs.Clear();
    CachedConvs.Clear();
  }

  /// <summary>
  /// The callback receives success, error text and conversation id, from the task continuation or
  /// at once with "IMClient is Null" when no client exists.
  /// </summary>
  public static void CreateConversation(string convName, bool unique, Action<bool, string, string> callback)
  {
    if (IMClient != null)
    {
      IMClient.CreateConversationAsync(name:convName, isUnique:unique).ContinueWith(t =>
      {
        if (t.IsFaulted)
        {
          if (callback != null)
            callback(false, "CreateConversation failed", null);
        }
        else
        {
          Debug.Log("CreateConversation Success :  " + t.Result.ConversationId);
          if (callback != null)
            callback(true, null, t.Result.ConversationId);
        }
      });
    }
    else
    {
      if (callback != null)
        callback(false, "IMClient is Null", null);
    }
  }

  /// <summary>
  /// Starts the leave request without observing its result; exceptions thrown before it starts are
  /// swallowed.
  /// </summary>
  [InspectorButton(InspectorDiplayMode.Expand)]
  public static void LeftConversation(string convId)
  {
    try
    {
      if (IMClient != null)
        IMClient.LeaveAsync(GetConversation(convId));
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Starts the kick request without observing its result.
  /// </summary>
  [InspectorButton(InspectorDiplayMode.Expand)]
  public static void KickConversation(string convId, string clientId)
  {
    if (IMClient != null)
      IMClient.KickAsync(GetConversation(convId), clientId);
  }

  /// <summary>
  /// Starts the join request without observing its result; exceptions thrown before it starts are
  /// swallowed.
  /// </summary>
  [InspectorButton(InspectorDiplayMode.Expand)]
  public static void JoinConversation(string convId)
  {
    try
    {
      if (IMClient != null)
        IMClient.JoinAsync(GetConversation(convId));
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Returns the cached object, or creates a data-less reference with CreateWithoutData and caches
  /// it, so repeated calls for one id share one object.
  /// </summary>
  public static AVIMConversation GetConversation(string convId)
  {
    if (!CachedConvs.ContainsKey(convId))
    {
      var conv = AVIMConversation.CreateWithoutData(convId, IMClient);
      CachedConvs.Add(convId, conv);
    }
    return CachedConvs[convId];
  }

}

public partial class AV
{
  private static void IMClientOnOnInvited(object sender, AVIMOnInvitedEventArgs e)
  {
    Debug.Log("IMClientOnOnInvited [" + e.ConversationId + "] , By [" + e.InvitedBy);
  }

}

public partial class AV
{
  private static void IMClientOnOnKicked(object sender, AVIMOnKickedEventArgs e)
  {
    if (e.KickedClientIds != null)
    {
      // Logs only when the current client is among the kicked ids.
      if (e.KickedClientIds.Contains(ClientId))
      {
        Debug.Log("IMClientOnOnKicked [" + e.ConversationId + "] ,By [" + e.KickedBy + "]");
      }
    }
  }

}

public partial class AV
{
  private static void IMClientOnOnMembersJoined(object sender, AVIMOnMembersJoinedEventArgs e)
  {
    // Lists the joined members comma-separated.
    Debug.Log("IMClientOnOnMembersJoined [" + e.ConversationId + "] , Members [" + string.Join(",", e.Members.ToArray()) + "] , By : " + e.InvitedBy);
  }

}

public partial class AV
{
  private static void IMClientOnOnMembersLeft(object sender, AVIMOnMembersLeftEventArgs e)
  {
    Debug.Log("IMClientOnOnMembersLeft [" + e.ConversationId + "] , Members [" + string.Join(",", e.Members.ToArray()) + "] , By : " + e.KickedBy);
  }

}

public partial class AV
{
  private static void IMClientOnOnMessageModified(object sender, AVIMMessagePatchEventArgs e)
  {
    Debug.Log("IMClientOnOnMessageModified [" + e.Message.ConversationId + "]");
  }

  private static void IMClientOnOnMessageRecalled(object sender, AVIMMessagePatchEventArgs e)
  {
    Debug.Log("IMClientOnOnMessageRecalled [" + e.Message.ConversationId + "]");
    // Logs the conversation id of each patched message.
    foreach (var key in e.PatchedMessages)
    {
      Debug.Log("=> Recalled Key [" + key.ConversationId + "]");
    }
  }

}

public partial class AV
{
  private static void IMClientOnOnSessionClosed(object sender, AVIMSessionClosedEventArgs e)
  {
    Debug.Log("IMClientOnOnSessionClosed [" + e.ClientId + "] , Reason : " + e.Reason);
    // Both branches show a dialog whose Ok quits the application; "kicked_by_app" gets a fixed
    // message, any other reason is shown raw.
    if (e.Reason == "kicked_by_app")
    {
      // ScheduleUpdate defers showing the dialog to the Unity thread's update loop.
      Scheduler.UnityThread.ScheduleUpdate(() =>
      {
        DialogPage.Show("KickedByApp", "你的 client Id 在别处登录，当前登录失效，连接已断开。", "Ok", () =>
               {
                 Application.Quit();
               }, false);
      });
    }
    else
    {
      Scheduler.UnityThread.ScheduleUpdate(() =>
      {
        DialogPage.Show("KickedByApp", e.Reason, "Ok", () =>
               {
                 Application.Quit();
               }, false);
      });
    }
  }

}
