/*
 * Tracks the current Photon battle room: a roster of TankGameData keyed by actor number, the
 * lifecycle flags, and the loading of the battlefield scene. StartLoadBattlefield waits until the
 * roster is full, pauses the Photon message queue and loads Level4. OnSceneLoaded resumes the
 * queue and raises event 5 once the terrain scene arrives. The object survives scene loads so that
 * its scene hooks keep firing, and Reset clears the roster and the flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameRoomMgr : MonoSingleton<GameRoomMgr>
{
	[ShowInInspector("", false)]
	private bool _tanksContainsPlayer;

	private readonly Dictionary<int, TankGameData> _tanks = new Dictionary<int, TankGameData>(10);

	[InspectorReadOnly(InspectorDiplayMode.Normal)]
	public bool GameClosed;

	[InspectorReadOnly(InspectorDiplayMode.Normal)]
	public GameMode GameMode;

	[InspectorReadOnly(InspectorDiplayMode.Normal)]
	public bool GameStarted;

	[InspectorReadOnly(InspectorDiplayMode.Normal)]
	public int MaxGameTime;

	[InspectorReadOnly(InspectorDiplayMode.Normal)]
	public int OvertimeTime;

	[InspectorReadOnly(InspectorDiplayMode.Normal)]
	public int Invincibility;

	[InspectorReadOnly(InspectorDiplayMode.Normal)]
	public int MaxPlayers;

	[InspectorReadOnly(InspectorDiplayMode.Normal)]
	public TerrainName TerrainName;

	[InspectorReadOnly(InspectorDiplayMode.Normal)]
	public string RoomName;

	[InspectorReadOnly(InspectorDiplayMode.Normal)]
	public bool IsFriendlyBattle;

	[InspectorReadOnly(InspectorDiplayMode.Normal)]
	public bool InOvertime;

	[InspectorReadOnly(InspectorDiplayMode.Normal)]
	public bool LoadingSceneUnloaded;

	public UnityEvent BeforLoadBattlefield = new UnityEvent();

	[ShowInInspector("", false)]
	public Camp MyCamp
	{
		get
		{
			// Uses the live player tank's camp first, then the roster entry flagged IsMyself, and
			// otherwise Camp.Null.
			if (MonoSingleton<BattlefieldMgr>.Exist() && MonoSingleton<BattlefieldMgr>.Inst.PlayerTank != null)
			{
				return MonoSingleton<BattlefieldMgr>.Inst.PlayerTank.Camp;
			}
			foreach (TankGameData tankGameData in this._tanks.Values)
			{
				if (tankGameData.IsMyself)
				{
					return (Camp)tankGameData.Camp;
				}
			}
			return Camp.Null;
		}
	}

	[ShowInInspector("", false)]
	public bool IsInBattle
	{
		get
		{
			// A game that is both started and closed is neither in battle nor waiting.
			return this.GameStarted && !this.GameClosed;
		}
	}

	[ShowInInspector("", false)]
	public bool IsWating
	{
		get
		{
			return !this.GameStarted && !this.GameClosed;
		}
	}

	[ShowInInspector("", false)]
	public bool InRoom
	{
		get
		{
			// Requires Photon to be in a room with a positive player ID, and the player's actor
			// number to be in the roster.
			if (PhotonNetwork.inRoom && PhotonNetwork.player != null && PhotonNetwork.player.ID > 0)
			{
				if (this._tanksContainsPlayer)
				{
					return true;
				}
				this._tanksContainsPlayer = this._tanks.ContainsKey(PhotonNetwork.player.ID);
				return this._tanksContainsPlayer;
			}
			return false;
		}
	}

	[ShowInInspector("", false)]
	public bool IsEveryoneHere
	{
		get
		{
			// The count must match exactly: with a room MaxPlayers of 6, both five and seven
			// entries give false.
			return this.InRoom && this._tanks.Count == PhotonNetwork.room.MaxPlayers;
		}
	}

	public static bool IsNetworkConnected
	{
		get
		{
			// Offline mode always counts as connected.
			return !BattleSetting.IsOnlineMode || PhotonNetwork.connectionStateDetailed == ClientState.Joined;
		}
	}

	protected override void Construct()
	{
		// Keeping the object across loads keeps the sceneLoaded and sceneUnloaded handlers alive;
		// Release removes them.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		this.Reset();
		SceneManager.sceneLoaded += new UnityAction<Scene, LoadSceneMode>(this.OnSceneLoaded);
		SceneManager.sceneUnloaded += new UnityAction<Scene>(this.OnSceneUnloaded);
	}

	public IEnumerator OnJoinedGame(TankGameData data)
	{
		this.AddOrReplaceTankGameData(data);
		// If the player's own entry never reaches the roster, this coroutine waits indefinitely.
		yield return new WaitUntil(() => this.InRoom);
		Messenger.Broadcast("OnPlayerJoinedGame", MessengerMode.DONT_REQUIRE_LISTENER);
		yield break;
	}

	public void OnLeaveGame(int actorNr)
	{
		this.RemoveTankGameData(actorNr);
	}

	public void UpdateGameState(TankGameData data)
	{
		this.AddOrReplaceTankGameData(data);
	}

	private void AddOrReplaceTankGameData(TankGameData data)
	{
		// The indexer adds or overwrites, so a repeated ActorNr replaces the earlier data.
		this._tanks[data.ActorNr] = data;
	}

	private void RemoveTankGameData(int actorNr)
	{
		if (this._tanks.ContainsKey(actorNr))
		{
			this._tanks.Remove(actorNr);
		}
	}

	public IEnumerator StartLoadBattlefield(TerrainName terrainName, bool inOverTime)
	{
		yield return new WaitUntil(() => this.IsEveryoneHere);
		Debug.Log("StartLoadBattlefield : " + terrainName);
		this.TerrainName = terrainName;
		this.StartGame(inOverTime);
		Scene scene = SceneManager.GetSceneByName(terrainName.ToString());
		// When the terrain is already loaded, only event 5 is needed, which OnSceneLoaded would
		// otherwise send.
		if (scene.isLoaded)
		{
			PhotonNetwork.RaiseEvent(5, (byte)1, true, RaiseEventOptions.Default);
		}
		else
		{
			GameRoomMgr.SaveLastRoom(this.MaxGameTime);
			// The queue stays paused until OnSceneLoaded sees the terrain scene, so incoming
			// events wait while scenes change.
			PhotonNetwork.isMessageQueueRunning = false;
			this.LoadingSceneUnloaded = false;
			this.BeforLoadBattlefield.Invoke();
			// The listeners fire once for this load and are then dropped.
			this.BeforLoadBattlefield.RemoveAllListeners();
			if (PageMgr.IsPageActice("PopPage_VersusPage"))
			{
				float tmpTime = Time.time;
				// Waits at most about 2 seconds for the versus display to finish, then one more
				// second.
				while (PopPage_VersusPage.IsAllJoinedDisplay)
				{
					if (Time.time - tmpTime > 2f)
					{
						break;
					}
					yield return Yielders.EndOfFrame;
				}
				yield return Yielders.GetWaitForSeconds(1f);
			}
			RuntimeSpriteMaker.Inst.Make();
			while (!RuntimeSpriteMaker.Inst.IsProcessCompleted)
			{
				yield return null;
			}
			// Analytics are recorded only when the room entry is not a rejoin.
			if (!PhotonNetwork.networkingPeer.enterRoomParamsCache.RejoinOnly)
			{
				GameAnalysis.Battle(this.GameMode, BattleSetting.ActMode, this.IsFriendlyBattle);
			}
			LevelManager.LoadLevelWithLoading("Level4");
		}
		yield break;
	}

	public static void SaveLastRoom(int leftTime)
	{
		if (!BattleSetting.IsOnlineMode)
		{
			return;
		}
		// Saved only for rooms with more than one player, in the form
		// host:roomName:ticks:leftTime. Host is the master server address up to its first colon,
		// so any port suffix is dropped.
		if (PhotonNetwork.room != null && PhotonNetwork.room.PlayerCount > 1)
		{
			string text = PhotonNetwork.networkingPeer.MasterServerAddress.Split(new char[]
			{
				':'
			})[0];
			PlayerPrefs.SetString("LastPhotonRoom", string.Concat(new object[]
			{
				text,
				":",
				PhotonNetwork.room.Name,
				":",
				DateTime.Now.Ticks,
				":",
				leftTime
			}));
			PlayerPrefs.Save();
		}
	}

	public void StartGame(bool inOverTime)
	{
		this.GameStarted = true;
		this.GameClosed = false;
		this.InOvertime = inOverTime;
	}

	public void CloseGame(string content)
	{
		// Repeat calls return here, so the battlefield is closed and the client disconnected only
		// once per game.
		if (this.GameClosed)
		{
			return;
		}
		this.GameClosed = true;
		if (MonoSingleton<BattlefieldMgr>.Exist())
		{
			MonoSingleton<BattlefieldMgr>.Inst.CloseBattlefield(content);
		}
		PhotonNetwork.Disconnect();
		PhotonConnect.ClearLastPhotonRoom();
	}

	public void Reset()
	{
		this.GameStarted = false;
		this.GameClosed = false;
		this.InOvertime = false;
		this.RoomName = string.Empty;
		this._tanksContainsPlayer = false;
		this._tanks.Clear();
	}

	public void OnDisconnect()
	{
		// Forwards the disconnect only while in battle, the same condition that IsInBattle checks.
		if (!this.GameStarted)
		{
			return;
		}
		if (this.GameClosed)
		{
			return;
		}
		if (MonoSingleton<BattlefieldMgr>.Exist())
		{
			MonoSingleton<BattlefieldMgr>.Inst.OnDisconnect();
		}
	}

	private void OnSceneLoaded(Scene scene, LoadSceneMode loadingMode)
	{
		if (!this.InRoom)
		{
			return;
		}
		if (loadingMode == LoadSceneMode.Additive)
		{
			// An additively loaded scene is made active, so newly created objects go into it.
			SceneManager.SetActiveScene(scene);
		}
		if (scene.name == this.TerrainName.ToString())
		{
			PhotonNetwork.isMessageQueueRunning = true;
			PhotonNetwork.RaiseEvent(5, (byte)1, true, RaiseEventOptions.Default);
		}
	}

	private void OnSceneUnloaded(Scene scene)
	{
		if (scene.name == "Level3")
		{
			this.LoadingSceneUnloaded = true;
			// If the server has not yet sent a game time when Level3 unloads, event 7 is raised
			// and the local GameTime is set to zero.
			if (MonoSingleton<BattlefieldMgr>.Exist() && MonoSingleton<BattlefieldMgr>.Inst.GameTimeFromServer == 0)
			{
				PhotonNetwork.RaiseEvent(7, (byte)1, true, RaiseEventOptions.Default);
				MonoSingleton<BattlefieldMgr>.Inst.GameTime = 0;
			}
		}
	}

	public void OnJoinedBattlefield()
	{
		Debug.Log("OnJoinedBattlefield");
		base.StartCoroutine(this.UnloadLoadingScene());
	}

	private IEnumerator UnloadLoadingScene()
	{
		if (!this.LoadingSceneUnloaded)
		{
			yield return Yielders.EndOfFrame;
			LevelManager.UnloadLoadingScene();
		}
		yield break;
	}

	public TankGameData GetTankGameData(int actorNr)
	{
		return (!this._tanks.ContainsKey(actorNr)) ? null : this._tanks[actorNr];
	}

	public Dictionary<int, TankGameData>.ValueCollection AllTankGameDatas()
	{
		// Returns a live view of the dictionary, so adding or removing a tank while enumerating it
		// throws InvalidOperationException.
		return this._tanks.Values;
	}

	protected override void Release()
	{
		SceneManager.sceneLoaded -= new UnityAction<Scene, LoadSceneMode>(this.OnSceneLoaded);
		SceneManager.sceneUnloaded -= new UnityAction<Scene>(this.OnSceneUnloaded);
	}

	public static bool IsTeammate(Camp campA, Camp campB)
	{
		// Camp.Null is never a teammate, even of Camp.Null; every other camp matches only itself.
		if (campA == Camp.Null || campB == Camp.Null)
		{
			return false;
		}
		if (campA == campB)
		{
			return true;
		}
		return false;
	}

	public static bool IsPlayerTeamate(Camp camp)
	{
		if (!MonoSingleton<GameRoomMgr>.Exist())
		{
			return false;
		}
		Camp myCamp = MonoSingleton<GameRoomMgr>.Inst.MyCamp;
		return GameRoomMgr.IsTeammate(myCamp, camp);
	}
}
