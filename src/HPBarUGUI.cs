/*
 * Shows a floating health bar over each other tank. HPBarMgr creates one HPBarUGUI per tank
 * ActorNr the first time it sees that tank. Every LateUpdate it then pushes health, reload
 * progress, star count, screen position and visibility into the bar, and reorders the bars by
 * camera depth. HPBarUGUI turns these calls into fill amounts, damage pop-ups, animations and
 * colors. Refreshing pauses while TankConsole.Inst.CanUIOrOtherUpdate() is false, except for one
 * forced refresh after a score change.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UGUIExtend;

/// <summary>
/// Runs after the LateUpdate of other scripts, so the bars read tank and camera positions after
/// those have moved this frame.
/// </summary>
[DefaultExecutionOrder(int.MaxValue)]
public class HPBarMgr : MonoSingleton<HPBarMgr> {
	private bool _mustRefreshNextFrame;
	public string HPBarPath;
    public Dictionary<int, HPBarUGUI> RegBars = new Dictionary<int, HPBarUGUI> ();
    public Vector2 HPBarOffset = new Vector3(0, 75);
    private readonly List<HPBarUGUI> _list = new List<HPBarUGUI>();

    /// <summary>
    /// Reload fill from 0 to 1 for each teammate; entries are added only for non-enemies when their
    /// bar is created, so FriendFire with an enemy ActorNr does nothing.
    /// </summary>
    private readonly Dictionary<int, float> _friendReloadProgress = new Dictionary<int, float>();

	private void LateUpdate()
	{
		// A pending score change forces one refresh even while updates are otherwise paused.
		if (_mustRefreshNextFrame)
		{
			RefreshBars();
			_mustRefreshNextFrame = false;
			return;
		}
		if (!TankConsole.Inst.CanUIOrOtherUpdate())
		{
		    return;
		}
		RefreshBars();
	}

	private void OnEnable()
	{
		Messenger.AddListener ("OnScoreChange", OnScoreChange);
		Messenger<int>.AddListener ("FriendFire", FriendFire);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener ("OnScoreChange", OnScoreChange);
		Messenger<int>.RemoveListener ("FriendFire", FriendFire);
	}

	private void FriendFire(int actorNr)
	{
		if (_friendReloadProgress.ContainsKey(actorNr))
		{
			_friendReloadProgress [actorNr] = 0;
		}
	}

	private void RefreshBars()
    {
	    foreach (var tank in BattlefieldMgr.Inst.OtherTanks)
        {
            if (tank != null)
            {
            	var isEnemy = !GameRoomMgr.IsPlayerTeamate (tank.Camp);
            	if (!RegBars.ContainsKey (tank.ActorNr))
            	{
		            // A new bar starts off screen at 5000 until SetPosition places it.
		            var obj = (GameObject) Instantiate(Loader.UIPrefabLoader(HPBarPath), transform);
		            obj.transform.position = Vector3.one * 5000;
		            obj.transform.localScale = Vector3.one;
		            var hpBar = obj.GetComponent<HPBarUGUI>();
		            hpBar.SetBarColor(!isEnemy);
		            hpBar.SetName(tank.NickName);
		            hpBar.SetStar(tank.Star);
		            var cfg = CfgDataCollection.GetTankEtcInfoCfgData (true).GetTankEtcInfo (tank.TankId);
		            hpBar.SetType (cfg.TankType);
		            if (!isEnemy)
		            {
			            // Starts full, at 1, until the first FriendFire resets it.
			            _friendReloadProgress.Add (tank.ActorNr, 1);
		            }
		            RegBars.Add (tank.ActorNr, hpBar);
		            _list.Add(hpBar);
            	}

                var hp = RegBars[tank.ActorNr];
                hp.SetHP(tank.TotalHP, tank.HP, tank.AttackerActorNr);
                if (_friendReloadProgress.ContainsKey(tank.ActorNr))
                {
                	if (_friendReloadProgress [tank.ActorNr] < 1)
                	{
		                // Grows by frame time divided by the reload interval: with a 2 s interval
		                // at 60 fps it gains about 0.0083 per frame and is full after about 120
		                // frames.
		                _friendReloadProgress[tank.ActorNr] += Time.deltaTime / BattlefieldMgr.Inst.GetTank (tank.ActorNr).ReloadInterval;
                	}
	                hp.SetFireReloadProgress(_friendReloadProgress[tank.ActorNr]);
                }

                var realTransform = BattlefieldUnitsMgr.Inst.GetAliveEntity (tank.ActorNr);
                if (realTransform != null)
                {
                    hp.SetPosition(realTransform.EntityTrans.
                        TransformPoint(realTransform.TopCenterPositionInLocal), HPBarOffset);
                    hp.SetStar(tank.Star);
                    hp.SetVisiable(realTransform.IsExposed);
                }
                else
                {
                	// When there is no alive entity, the bar stays at its last world position and
                	// keeps its last exposure state.
                	hp.SetPosition(hp.TankPosition, HPBarOffset);
                	hp.SetVisiable(hp.IsExposed);
                }
            }
        }

	    // Ordered by CompareDistance, so the nearest bar gets sibling index 0; in UGUI, later
	    // siblings draw over earlier ones.
	    Sort.QuikSort (_list, CompareDistance);
	    for (var i = 0; i < _list.Count; i++)
	    {
		    _list[i].transform.SetSiblingIndex (i);
	    }
	}

	private void OnScoreChange()
	{
		// 这里只是Star状态改变了，但具体谁是Star要在下次RefreshBars的时候才能知道
		_mustRefreshNextFrame = true;
	}

    private static bool CompareDistance(HPBarUGUI hpBarUGUI1, HPBarUGUI hpBarUGUI2)
    {
        return hpBarUGUI1.Distance < hpBarUGUI2.Distance;
    }

    protected override void Construct()
    {

    }

    protected override void Release()
    {
    }
}

public class HPBarUGUI : MonoBehaviour
{
	public Image HPBarBKG;
	public GameObject HPBar;
	public Image ProgressImage;
	public Image SecProgressImage;
	public Text ProgressText;
	public Image TypeSprite;
	public Text NameText;
	public Text DecreaseText;
	public Image DecreaseImage;
	public HpStarGroup starGroup;

	public float AnimationDuration = 1.0f;
	public float TypeSpriteAnimtionDuration = 0.6f;
	public float TypeSpriteAnimtionDelay = 0.2f;

	/// <summary>
	/// The last whole-number values shown; both start at 0, so the first SetHP counts as a gain and
	/// shows no damage.
	/// </summary>
	private float _cachedTotal;
	private float _cachedCurrent;
	public float Distance;

	public GameObject AnimationGo;
	public Animation Animation;
	/// <summary>
	/// Start time of the hold before the disappear animation; SetHP moves it forward on new damage
	/// to extend the hold.
	/// </summary>
	[ShowInInspector]
	private float _lastWaitingTime;
	[ShowInInspector]
	private bool _isWatingPlayFadeAnimation;

	private Tweener _progressTweener;
	private Tweener _typeIconTweener;

	private Canvas parentCanvas;

	public bool IsExposed;

	public bool IsPlayerTeamate;

	public GameObject FireReloadGo;
	public ProgressBar FireReloadProgress;

	private Color _originalColor;
	public bool IsDeath;

	private int lastStar;

	void Awake()
	{
		DecreaseText.text = string.Empty;
		parentCanvas = GetComponentInParent<Canvas> ();
		SecProgressImage.fillAmount = 1;
		ProgressImage.fillAmount = 1;
		AnimationGo.SetActive (false);
	}

	public void SetHP(float totalHP, float currentHP, int attackerActorNr)
	{
		// Values are rounded up to whole numbers, so a call is ignored unless the rounded total or
		// current value changes; 99.2 and 100 both show as 100.
		totalHP = Mathf.CeilToInt(totalHP);
		currentHP = Mathf.CeilToInt(currentHP);
	    if (Mathf.Approximately(_cachedTotal, totalHP)
	        && Mathf.Approximately(_cachedCurrent, currentHP))
	    {
	        return;
	    }
		// Negative on damage: going from 100 to 80 gives -20, shown as "-20".
		var decreaseHp = currentHP - _cachedCurrent;
		_cachedTotal = totalHP;
		_cachedCurrent = currentHP;

		ProgressImage.fillAmount = currentHP / totalHP;
		ProgressText.text = string.Format("{0:F0}/{1:F0}", currentHP < 0 ? 0 : currentHP, totalHP);
		if (decreaseHp < 0)
		{
			DecreaseText.text = decreaseHp.ToString("F0");
			// Pop-up background: an enemy hit by the player tank uses one sprite, an enemy hit by
			// anyone else uses a second, and a teammate uses a third.
			if (!IsPlayerTeamate)
			{
				if (attackerActorNr == BattlefieldMgr.Inst.PlayerTank.ActorNr)
				{
					DecreaseImage.sprite = Loader.RuntimeSpriteLoader ("BKG_Bleed_1");
				}
				else
				{
					DecreaseImage.sprite = Loader.RuntimeSpriteLoader ("BKG_Bleed_2");
				}
			}
			else
			{ 
				DecreaseImage.sprite = Loader.RuntimeSpriteLoader ("BKG_Bleed_3");
			}
			// Repeated hits replay the pop-up from the start and interrupt a running disappear
			// animation; when idle but waiting to fade, only the wait restarts.
			if (Animation.isPlaying)
			{
				if (Animation.IsPlaying("Animation_HP_Mobile"))
				{
					Animation.Stop ("Animation_HP_Mobile");
					Animation.Play ("Animation_HP_Mobile");
				}
				if (Animation.IsPlaying("Animation_HP_Disappear"))
				{
					Animation.Stop ("Animation_HP_Disappear");
					Animation.Play ("Animation_HP_Mobile");
				}
			}
			else
			{
				if (_isWatingPlayFadeAnimation)
				{
					_lastWaitingTime = Time.time;
				}
				else
				{
					Animation.Play ("Animation_HP_Mobile");
				}
			}

			if (ProgressImage.fillAmount > 0)
			{
				if (_progressTweener == null)
				{
					// The secondary fill trails the main fill, easing down to it over
					// AnimationDuration; a running tween is completed first so the two do not
					// fight.
					_progressTweener = DOTween.To(() => SecProgressImage.fillAmount, x => SecProgressImage.fillAmount = x, ProgressImage.fillAmount, AnimationDuration);
				}
				else
				{
					if (_progressTweener.IsPlaying ())
					{
						_progressTweener.Kill (true);
					}
					_progressTweener = DOTween.To(() => SecProgressImage.fillAmount, x => SecProgressImage.fillAmount = x, ProgressImage.fillAmount, AnimationDuration);
				}
			}
			else
			{
				SecProgressImage.fillAmount = 0;
			}
			if (currentHP > 0)
			{
				// The type icon flashes white, then tweens back to _originalColor after a delay;
				// auto-kill is on only in the editor, so elsewhere the same tween is restarted,
				// and OnKill clears the field when the tween is killed.
				TypeSprite.color = Color.white;
				if (_typeIconTweener == null)
				{
					_typeIconTweener = TypeSprite.DOColor (_originalColor, TypeSpriteAnimtionDuration).SetDelay(TypeSpriteAnimtionDelay).SetAutoKill (Application.isEditor).OnKill(() =>
					{
						_typeIconTweener = null;
					});
				}
				else
				{
					_typeIconTweener.Restart ();
				}


			}
		}
		else
		{
			SecProgressImage.fillAmount = ProgressImage.fillAmount;
		}
		HPBar.SetActive(currentHP > 0);
		HPBarBKG.enabled = currentHP > 0;

		// At zero health the bar and background hide and SetBarColor switches to the index-2
		// colors; a later positive health value switches them back.
		if (currentHP <= 0)
		{
			IsDeath = true;
			if (_typeIconTweener != null && _typeIconTweener.IsPlaying ())
			{
				_typeIconTweener.Pause ();
			}
			SetBarColor (IsPlayerTeamate);
		}
		else if (IsDeath)
		{
			IsDeath = false;

			SetBarColor (IsPlayerTeamate);
		}
	}

	public void SetFireReloadProgress(float progress)
	{
		// Only teammates show this, because SetBarColor activates FireReloadGo for teammates only.
		if (FireReloadGo.activeInHierarchy)
		{
			FireReloadProgress.Value = progress;
		}
	}

	/// <summary>
	/// Coroutines cannot start on an inactive object, so the fade hold begins only while this
	/// object is active.
	/// </summary>
	public void OnMoveAnimationCompleted()
	{
		if (gameObject.activeSelf)
		{
			StartCoroutine (PlayFadeAnimation ());
		}
	}

	private IEnumerator PlayFadeAnimation()
	{
		_lastWaitingTime = Time.time;
		// Waits until AnimationDuration seconds pass with no new damage, since SetHP resets
		// _lastWaitingTime while this flag is set.
		while (Time.time - _lastWaitingTime < AnimationDuration)
		{
			_isWatingPlayFadeAnimation = true;
			yield return null;
		}
		_isWatingPlayFadeAnimation = false;
		Animation.Play ("Animation_HP_Disappear");
	}

	public void SetBarColor(bool isPlayerTeamate)
	{
		IsPlayerTeamate = isPlayerTeamate;
		// Alive bars use color index 1 and dead bars index 2 from the friendly or enemy palette;
		// the chosen color also becomes the return color for the icon tween.
		SetBarColor (isPlayerTeamate 
			? (IsDeath ? UIDataUtils.GetFriendlyColor(2) : UIDataUtils.GetFriendlyColor(1))
			: (IsDeath ? UIDataUtils.GetEnemyColor(2) : UIDataUtils.GetEnemyColor(1)));

		FireReloadGo.SetActive (isPlayerTeamate);
	}

	private void SetBarColor(Color color)
	{
		_originalColor = color;
		if (ProgressImage != null)
		{
			ProgressImage.color = color;
		}
		if (NameText != null)
		{
			NameText.color = color;
		}
		if (TypeSprite != null)
		{
			TypeSprite.color = color;
		}
	}

	public void SetName(string nickName)
	{
		NameText.text = nickName;
	}

	public void SetType(TankType tankType)
	{
		TypeSprite.sprite = Loader.RuntimeSpriteLoader(UIDataUtils.GetTankTypeIcon(tankType));
	}

	public void SetStar(int star)
	{
		// The display refreshes only when the count changes, and RefreshDisplayStar shows stars
		// only in the Rob_3v3 mode.
		if (star != lastStar)
		{
			RefreshDisplayStar(star);	
		}
		lastStar = star;
	}

	private void RefreshDisplayStar(int starCnt)
	{
		if (!GameRoomMgr.Exist () || GameRoomMgr.Inst.GameMode != GameMode.Rob_3v3)
		{
			return;
		}
		starGroup.SetStar(starCnt);
	}

	public Vector3 TankPosition;

    public void SetPosition(Vector3 tankPosition, Vector2 offset)
    {
	    TankPosition = tankPosition;
	    // Screen z is depth in front of the camera; a point behind the camera is moved to 5000,
	    // which makes the ratio 0 and scales the bar to nothing.
	    var pos = TankConsole.Inst.TankCamera.WorldToScreenPoint (tankPosition);
	    if (pos.z < 0)
	    {
		    pos = Vector3.one * 5000;
	    }
	    // Bars shrink linearly with depth: at z 180 the ratio is 0.75, so the 75-pixel offset
	    // becomes 56.25 and the scale 0.75; from 720 onward the bar vanishes.
	    var ratio = Mathf.Clamp01 ((720 - pos.z) / 720);
	    transform.localPosition = ScreenHelper.Inst.ScreenToUISpace(pos) + offset * ratio;
	    transform.localScale = Vector3.one * ratio;
        // The depth is kept for the sort in HPBarMgr.
        Distance = pos.z;
    }

    public void SetVisiable(bool isExposed)
	{
		IsExposed = isExposed;
		// Teammates are always shown; enemies are shown only while exposed.
		var visible = IsPlayerTeamate || isExposed;
		if (gameObject.activeInHierarchy != visible)
		{
			gameObject.SetActive (visible);
			if (visible)
			{
				ForceUpdateCanvas ();
			}
		}
	}

	// 强制刷新canvas
	private void ForceUpdateCanvas()
	{
		if (parentCanvas != null)
		{
			parentCanvas.enabled = false;
			parentCanvas.enabled = true;
		}
	}

	private void OnDisable()
	{
		// Disabling the object also stops the fade coroutine, so the wait flag and pop-up visuals
		// are reset here, and OnEnable restores the stars from lastStar.
		RefreshDisplayStar(0);
		Animation.Stop ();
		DecreaseImage.color = Color.clear;
		DecreaseText.color = Color.clear;
		_isWatingPlayFadeAnimation = false;
	}

	private void OnEnable()
	{
		RefreshDisplayStar (lastStar);
	}
}
