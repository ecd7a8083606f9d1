/*
 * Holds the settings that AV.Awake copies onto the realtime prefab; the asset is created through
 * the Create menu. The application id and key are not serialized, so the asset keeps only their
 * field defaults.
 */
using UnityEngine;
using System;
using Common;
using LeanCloud;

[CreateAssetMenu(fileName = "AVParams.asset", menuName = "AVParams", order = 1100)]
public class AVParams : ScriptableObject
{
  /// <summary>
  /// 参照 ：https://leancloud.cn/docs/realtime_guide-cs.html#hash375523428
  /// </summary>
  [NonSerialized]
  public string ApplicationID = "YOUR_APP_ID";

  [NonSerialized]
  public string ApplicationKey = "YOUR_APP_KEY";

  public AVClient.Configuration.AVRegion Region = AVClient.Configuration.AVRegion.Public_East_China;
  public bool UseProduction = true;
  public string Server;
  public string EngineServer;
  public bool Secure;
  /// <summary>
  /// Copied to AVRealtime.HeartBeatingInterval in Awake.
  /// </summary>
  public long HeatbeatingInterval = 10000;
  public float IntervalBeforCreateClient = 1.0f;
}
