/*
 * Static handlers for the LeanCloud realtime client's connection events. Disconnects, reconnect
 * attempts and reconnect failures are only logged with their code and reason. A completed
 * reconnect and any message delivered while offline are forwarded to OnReconnected and
 * OnMessageReceived. Each is checked for null first, so nothing is raised when no listener is
 * attached. Server notices are logged only when ShowLog is on.
 */
using LeanCloud.Realtime;
using System;
using UnityEngine;

public partial class AV
{
  private static void OnDisconnected(object sender, AVIMDisconnectEventArgs e)
  {
    Debug.Log("OnDisconnected [" + e.Code + "] , Reason : " + e.Reason);
  }

  private static void OnReconnecting(object sender, EventArgs e)
  {
    Debug.Log("OnReconnecting");
  }

  private static void RealtimeOnOnReconnected(object sender, EventArgs e)
  {
    Debug.Log("OnReconnected");
    if (OnReconnected != null)
      OnReconnected();
  }

  private static void OnReconnectFailed(object sender, AVIMDisconnectEventArgs e)
  {
    Debug.Log("OnReconnectFailed [" + e.Code + "] , Reason : " + e.Reason);
  }

  /// <summary>
  /// Messages that came while this client was away go the same way as live ones.
  /// </summary>
  private static void OnOfflineMessageReceived(object sender, AVIMMessageEventArgs e)
  {
    if (OnMessageReceived != null)
      OnMessageReceived(e.Message);
  }

  private static void OnNoticeReceived(object sender, AVIMNoticeEventArgs e)
  {
    if (ShowLog)
      Debug.Log("OnNoticeReceived [" + e.CommandName + "] : " + e.RawData);
  }

}
