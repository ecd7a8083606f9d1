/*
 * Drives reconnection to Photon during a battle. Awake subscribes to the room join, room leave and
 * join-failure events. Leaving the room during a battle starts a repeating Reconnect every 2
 * seconds, and a successful join stops it. Attempts run in two rounds, capped by the configured
 * first and second counts, with a Retry dialog between them. Using up the second round, or running
 * out of battle time, sends the player back to Level1. Reconnecting and the counters are shared by
 * all handlers, and Reset clears them together.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DisconnectProcessor : MonoBehaviour
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool _reconnectFailedAndOver;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool _reconnecting;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int _maxReconnectCount;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int _reconnectCount;

	private int _firstReconnectTime;

	private int _secondReconnectTime;

	private const float ReconnectInterval = 2f;

	[ShowInInspector("", false)]
	public bool ReconnectFailedAndOver
	{
		get
		{
			return this._reconnectFailedAndOver;
		}
		private set
		{
			this._reconnectFailedAndOver = value;
		}
	}

	[ShowInInspector("", false)]
	private bool Reconnecting
	{
		get
		{
			return this._reconnecting;
		}
		set
		{
			this._reconnecting = value;
		}
	}

	[ShowInInspector("", false)]
	public int MaxReconnectCount
	{
		get
		{
			return this._maxReconnectCount;
		}
		private set
		{
			this._maxReconnectCount = value;
		}
	}

	[ShowInInspector("", false)]
	public int ReconnectCount
	{
		get
		{
			return this._reconnectCount;
		}
		private set
		{
			this._reconnectCount = value;
		}
	}

	private void Awake()
	{
		// Offline play has no room to rejoin, so the component removes itself before subscribing
		// to anything.
		if (!BattleSetting.IsOnlineMode)
		{
			UnityEngine.Object.Destroy(this);
			return;
		}
		this._firstReconnectTime = CfgDataCollection.GetPhotonCfgData(true).FirstReconnectTime;
		this._secondReconnectTime = CfgDataCollection.GetPhotonCfgData(true).SecondReconnectTime;
		this.Reset();
		TankPhotonPlugin.OnJoinedRoomEvent += new Action(this.OnJoinedRoomEvent);
		TankPhotonPlugin.OnLeftRoomEvent += new Action(this.OnLeftRoomEvent);
		TankPhotonPlugin.OnPhotonJoinRoomFailedEvent += new Action<object[]>(this.OnPhotonJoinRoomFailedEvent);
	}

	private void OnPhotonJoinRoomFailedEvent(object[] codeAndMsg)
	{
		if (this.Reconnecting)
		{
			short num = (short)codeAndMsg[0];
			// During a reconnect, failure code 32746 while still connected to the master server
			// forces a disconnect. The next Reconnect tick then takes the ReconnectAndRejoin path
			// instead of ReJoinRoom.
			if (num == 32746 && PhotonNetwork.connectionStateDetailed == ClientState.ConnectedToMaster)
			{
				PhotonNetwork.Disconnect();
			}
		}
	}

	private void Reset()
	{
		this.Reconnecting = false;
		this.ReconnectCount = 0;
		// A new sequence always starts in the first round.
		this.MaxReconnectCount = this._firstReconnectTime;
	}

	private void OnLeftRoomEvent()
	{
		if (!GameRoomMgr.Inst.IsInBattle)
		{
			return;
		}
		// Either guard means a loop is already scheduled or a reconnect is in progress, which
		// includes waiting on the Retry dialog. A second leave event therefore starts no duplicate
		// loop.
		if (base.IsInvoking("Reconnect"))
		{
			return;
		}
		if (this.Reconnecting)
		{
			return;
		}
		base.InvokeRepeating("Reconnect", 2f, 2f);
	}

	private void Reconnect()
	{
		Debug.Log("Begin Reconnecting");
		this.Reconnecting = true;
		if (BattlefieldMgr.Inst.LeftTime > 0)
		{
			Scene sceneByName = SceneManager.GetSceneByName("Level3");
			if (sceneByName.isLoaded)
			{
				LevelManager.UnloadLoadingScene();
			}
			// Example with a first count of 3: ticks one to three each attempt a rejoin and raise
			// ReconnectCount to 3, and the fourth tick cancels the loop. If the first and second
			// counts are equal, that first exhaustion already gives up.
			if (this.ReconnectCount >= this.MaxReconnectCount)
			{
				base.CancelInvoke("Reconnect");
				if (this.MaxReconnectCount == this._secondReconnectTime)
				{
					this.ReconnectFailedAndOver = true;
					this.StopReconnect();
					base.StartCoroutine(this.LoadToLevel1());
				}
				else
				{
					string title = "Tip";
					string text = "ReconnectFailed";
					string buttonText = "Retry";
					Action onClick = delegate()
					{
						// Retry restarts the loop with the count at zero and the cap at the second
						// count, so the next exhaustion takes the give-up branch.
						this.ReconnectCount = 0;
						this.MaxReconnectCount = this._secondReconnectTime;
						base.InvokeRepeating("Reconnect", 2f, 2f);
					};
					bool forced = false;
					DialogPage.Show(title, text, buttonText, onClick, forced, PageParam.Hash(new object[]
					{
						"pageName",
						"DialogPage_InGame"
					}));
				}
			}
			else
			{
				this.ReconnectCount++;
				Debug.Log("Reconnecting ... " + PhotonNetwork.connectionStateDetailed);
				if (PhotonNetwork.connectionStateDetailed == ClientState.ConnectedToMaster)
				{
					PhotonNetwork.ReJoinRoom(GameRoomMgr.Inst.RoomName);
				}
				else
				{
					PhotonNetwork.ReconnectAndRejoin();
				}
			}
		}
		else
		{
			Debug.Log("Stop Reconnect because GameOver");
			this.StopReconnect();
			// OnDestroy is called directly here only to unsubscribe the handlers and cancel the
			// loop; the component itself is not destroyed.
			this.OnDestroy();
			DialogPage.Show("Tip", "CanNotReconnect", "Quit", new Action(DisconnectProcessor.BackToLevel1), false, PageParam.Hash(new object[]
			{
				"pageName",
				"DialogPage_InGame"
			}));
		}
	}

	private void StopReconnect()
	{
		this.Reset();
		base.CancelInvoke("Reconnect");
	}

	private void OnJoinedRoomEvent()
	{
		this.StopReconnect();
	}

	private void OnDestroy()
	{
		TankPhotonPlugin.OnJoinedRoomEvent -= new Action(this.OnJoinedRoomEvent);
		TankPhotonPlugin.OnLeftRoomEvent -= new Action(this.OnLeftRoomEvent);
		TankPhotonPlugin.OnPhotonJoinRoomFailedEvent -= new Action<object[]>(this.OnPhotonJoinRoomFailedEvent);
		base.CancelInvoke("Reconnect");
	}

	private IEnumerator LoadToLevel1()
	{
		// Unsubscribing before the 2-second wait keeps further room events from restarting
		// reconnection.
		this.OnDestroy();
		yield return Yielders.GetWaitForSeconds(2f);
		DisconnectProcessor.BackToLevel1();
	}

	private static void BackToLevel1()
	{
		PhotonConnect.ClearLastPhotonRoom();
		PhotonNetwork.Disconnect();
		TankConsole.Inst.ShutdownSystems();
		BGMController.Inst.FadeOut();
		BattlefieldUnitsMgr.Inst.ShutdownAllAI();
		RuntimeSpriteMaker.Inst.DestroyPacker();
		LevelManager.LoadToLevel1();
	}
}
