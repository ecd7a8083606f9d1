/*
 * Drives a Tapjoy point-wall placement. Awake subscribes to the SDK's static events and loads
 * settings, and Start connects using the configured SDK key. Once the connection succeeds, the
 * user id and currency multiplier are applied, the placement is created and its content is
 * requested. PlayAd shows the content only when the SDK is connected, the placement exists and its
 * content is ready. Ready and dismiss events both raise OnAdAvailabilityChange, and OnDestroy
 * unsubscribes every handler.
 */
using TapjoyUnity;
using UnityEngine;

public sealed class TapjoyAd : PointWallAd
{
	/// <summary>
	/// Loaded in Awake and read by Start and by every handler, so Awake has to run before any of
	/// them.
	/// </summary>
	private TapjoyParam _tapjoyParam;

	/// <summary>
	/// Stays null until HandleConnectSuccess creates it; PlayAd, IsAdAvailable and RequestAd all
	/// check for null first.
	/// </summary>
	private TJPlacement _placement;

	private void Awake()
	{
		Tapjoy.OnConnectSuccess += HandleConnectSuccess;
		Tapjoy.OnConnectFailure += HandleConnectFailure;
		TJPlacement.OnContentReady += HandlePlacementContentReady;
		TJPlacement.OnContentDismiss += HandlePlacementDismiss;
		TJPlacement.OnRequestFailure += OnRequestFailure;
		Object.DontDestroyOnLoad(base.gameObject);
        _tapjoyParam = Loader.ScriptableConfigLoader<AdParams>("AdParams").TapjoyParam;
	}

	private void Start()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			// Installs the Android API binding before any other Tapjoy call on that platform.
			TapjoyUnity.Internal.ApiBindingAndroid.Install();
		}
		Tapjoy.SetDebugEnabled(_tapjoyParam.EnableLog);
		Tapjoy.Connect(_tapjoyParam.SdkKey);
	}

	private void HandleConnectSuccess()
	{
		Debug.Log("Connect Success");
		Tapjoy.SetUserID(base.UserId);
		Tapjoy.SetCurrencyMultiplier(_tapjoyParam.Multiplier);
		_placement = TJPlacement.CreatePlacement(_tapjoyParam.PlacementId);
		_placement.RequestContent();
    }

	public override void PlayAd()
	{
		if (Tapjoy.IsConnected)
		{
			if (_placement != null)
			{
				if (_placement.IsContentReady())
				{
					// Applies the user id and multiplier again just before showing the content.
					Tapjoy.SetUserID(base.UserId);
					Tapjoy.SetCurrencyMultiplier(_tapjoyParam.Multiplier);
					_placement.ShowContent();
				}
				else if (_tapjoyParam.EnableLog)
				{
					Debug.LogError("placement is not ready");
				}
			}
			else if (_tapjoyParam.EnableLog)
			{
				Debug.LogError("placement is null");
			}
		}
		else if (_tapjoyParam.EnableLog)
		{
			Debug.LogError("not connected");
		}
	}

	public override bool IsAdAvailable()
	{
		if (!Tapjoy.IsConnected)
		{
			return false;
		}
		return _placement != null && _placement.IsContentReady();
	}

	/// <summary>
	/// Does nothing before the connection succeeds; the first content request is made in
	/// HandleConnectSuccess.
	/// </summary>
	public override void RequestAd()
	{
		if (Tapjoy.IsConnected && _placement != null)
		{
			_placement.RequestContent();
		}
	}

	private void HandleConnectFailure()
	{
		if (_tapjoyParam.EnableLog)
		{
			Debug.Log("Connect failure");
		}
	}

	private void OnRequestFailure(TJPlacement placement, string error)
	{
		if (_tapjoyParam.EnableLog)
		{
			Debug.Log("OnRequestFailure : " + placement.GetName() + " " + error);
		}
	}

	private void HandlePlacementContentReady(TJPlacement tjPlacement)
	{
		if (_tapjoyParam.EnableLog)
		{
			Debug.LogFormat("HandlePlacementContentReady {0} IsContentReady : {1}", new object[2]
			{
				tjPlacement.GetName(),
				tjPlacement.IsContentReady()
			});
		}
		// Listeners are notified on both ready and dismiss and can call IsAdAvailable to read the
		// new state.
		if (this.OnAdAvailabilityChange != null)
		{
			this.OnAdAvailabilityChange();
		}
	}

	private void HandlePlacementDismiss(TJPlacement tjPlacement)
	{
		if (_tapjoyParam.EnableLog)
		{
			Debug.LogFormat("HandlePlacementDismiss: {0} IsContentReady : {1}", new object[2]
			{
				tjPlacement.GetName(),
				tjPlacement.IsContentReady()
			});
		}
		if (this.OnAdAvailabilityChange != null)
		{
			this.OnAdAvailabilityChange();
		}
	}

	private void OnDestroy()
	{
		Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
		Tapjoy.OnConnectFailure -= HandleConnectFailure;
		TJPlacement.OnContentReady -= HandlePlacementContentReady;
		TJPlacement.OnContentDismiss -= HandlePlacementDismiss;
		TJPlacement.OnRequestFailure -= OnRequestFailure;
	}
}
