/*
 * Drives the in-battle HUD: it holds the displayed values and refreshes them every frame in
 * LateUpdate from TankConsole, BattlefieldMgr, GameRoomMgr and PhotonNetwork. These values include
 * the clock, scores, speed, ping, reticle, reload and the tank prop. Awake subscribes to the
 * GameOver, OnScoreChange and AutoSwitchWeapon messages, and OnDestroy removes those same three
 * listeners. OnCreate seeds the starting values and picks the equipped tank prop. Start waits for
 * the player entity to exist before it begins the reload countdown. Firing restarts the reload
 * coroutine, using the tank prop runs an active-then-cooling countdown coroutine, and game over
 * waits for kill notices to clear before it switches to the game-over page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UIBinding;
using PelraRix;

public class BattleControllerPage : AbstractPage
{
    #region Properties

    /// <summary>
    /// Displayed speed. LateUpdate sets it from the smoothed console velocity times 3.6, and sets
    /// it to 0 while the tank is dead.
    /// </summary>
    private readonly FloatProperty _privateSpeedProperty = new FloatProperty();

    public float Speed
    {
        get { return _privateSpeedProperty.GetValue(); }

        set { _privateSpeedProperty.SetValue(value); }
    }

    /// <summary>
    /// Remaining battle seconds as a whole number. OnCreate seeds 210 to match the "3:30" text, and
    /// LateUpdate reads the old value for the 30 and 12 second cues before it overwrites it.
    /// </summary>
    private readonly IntProperty _privateGameTimeProperty = new IntProperty();

    public int GameTime
    {
        get { return _privateGameTimeProperty.GetValue(); }

        set { _privateGameTimeProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTimeTextProperty = new Property<string>();

    public string TimeText
    {
        get { return _privateTimeTextProperty.GetValue(); }

        set { _privateTimeTextProperty.SetValue(value); }
    }

    private readonly IntProperty _privateLeftScoreProperty = new IntProperty();

    public int LeftScore
    {
        get { return _privateLeftScoreProperty.GetValue(); }

        set { _privateLeftScoreProperty.SetValue(value); }
    }

    private readonly IntProperty _privateRightScoreProperty = new IntProperty();

    public int RightScore
    {
        get { return _privateRightScoreProperty.GetValue(); }

        set { _privateRightScoreProperty.SetValue(value); }
    }

    /// <summary>
    /// Set to true outside online battles. Inside an online battle it is true only while the Photon
    /// client state is Joined.
    /// </summary>
    private readonly BoolProperty _privateConnectedProperty = new BoolProperty();

    public bool Connected
    {
        get { return _privateConnectedProperty.GetValue(); }

        set { _privateConnectedProperty.SetValue(value); }
    }

    private readonly Property<string> _privateNetworkStateProperty = new Property<string>();

    public string NetworkState
    {
        get { return _privateNetworkStateProperty.GetValue(); }

        set { _privateNetworkStateProperty.SetValue(value); }
    }


    private readonly ColorProperty _privateNetworkStateColorProperty = new ColorProperty();

    public Color NetworkStateColor
    {
        get { return _privateNetworkStateColorProperty.GetValue(); }

        set { _privateNetworkStateColorProperty.SetValue(value); }
    }

    /// <summary>
    /// Copied from the player tank each LateUpdate. It gates Speed, TankPropVisible and the revive
    /// countdown.
    /// </summary>
    private readonly BoolProperty _privateAliveProperty = new BoolProperty();

    public bool Alive
    {
        get { return _privateAliveProperty.GetValue(); }
        set { _privateAliveProperty.SetValue(value); }
    }

    /// <summary>
    /// Whole seconds until revive, rounded up, so 2.3 seconds left shows as 3.
    /// </summary>
    private readonly FloatProperty _privateReviveLeftTimeProperty = new FloatProperty();

    public float ReviveLeftTime
    {
        get { return _privateReviveLeftTimeProperty.GetValue(); }
        set { _privateReviveLeftTimeProperty.SetValue(value); }
    }

    private readonly BoolProperty _privateDisplayReviveLeftTimeProperty = new BoolProperty();

    public bool DisplayReviveLeftTime
    {
        get { return _privateDisplayReviveLeftTimeProperty.GetValue(); }
        set { _privateDisplayReviveLeftTimeProperty.SetValue(value); }
    }

    private readonly BoolProperty _privateIsGameOverProperty = new BoolProperty();

    public bool IsGameOver
    {
        get { return _privateIsGameOverProperty.GetValue(); }

        set { _privateIsGameOverProperty.SetValue(value); }
    }

    /// <summary>
    /// Reticle position in UI space. It is moved 5000 units up when the aim point lies behind the
    /// camera.
    /// </summary>
    private readonly Vector3Property _privateAimingPositionProperty = new Vector3Property();

    public Vector3 AimingPosition
    {
        get { return _privateAimingPositionProperty.GetValue(); }

        set { _privateAimingPositionProperty.SetValue(value); }
    }

    private readonly Vector3Property _privateAimingRotationProperty = new Vector3Property();

    public Vector3 AimingRotation
    {
        get { return _privateAimingRotationProperty.GetValue(); }

        set { _privateAimingRotationProperty.SetValue(value); }
    }

    private readonly FloatProperty _privateBulletLoadingProgressProperty = new FloatProperty();

    /// <summary>
    /// Reload fraction that counts from 0 up to 1. BulletReload can overshoot it, for example 0.98
    /// plus 0.05 gives 1.03, and firing needs at least 1.
    /// </summary>
    public float BulletLoadingProgress
    {
        get { return _privateBulletLoadingProgressProperty.GetValue(); }

        set
        {
            _privateBulletLoadingProgressProperty.SetValue(value);
            // Each write is also pushed to the aiming circle, so AimingCircle must be assigned
            // before OnCreate first sets this property.
            AimingCircle.Progress = value;
        }
    }

    /// <summary>
    /// Seconds of reload left as shown. RefreshBulletLoadingLeftTime throttles writes to it.
    /// </summary>
    private readonly FloatProperty _privateBulletLoadingLeftTimeProperty = new FloatProperty();

    public float BulletLoadingLeftTime
    {
        get { return _privateBulletLoadingLeftTimeProperty.GetValue(); }

        set { _privateBulletLoadingLeftTimeProperty.SetValue(value); }
    }

    private readonly BoolProperty _privateIsInSinperModeProperty = new BoolProperty();

    public bool IsInSinperMode
    {
        get { return _privateIsInSinperModeProperty.GetValue(); }

        set { _privateIsInSinperModeProperty.SetValue(value); }
    }

    private readonly ColorProperty _privateFriendlyColorProperty = new ColorProperty();

    public Color FriendlyColor
    {
        get { return _privateFriendlyColorProperty.GetValue(); }

        set { _privateFriendlyColorProperty.SetValue(value); }
    }

    private readonly ColorProperty _privateEnemyColorProperty = new ColorProperty();

    public Color EnemyColor
    {
        get { return _privateEnemyColorProperty.GetValue(); }

        set { _privateEnemyColorProperty.SetValue(value); }
    }

    private readonly Property<string> _privateWeaponIconProperty = new Property<string>();

    public string WeaponIcon
    {
        get { return _privateWeaponIconProperty.GetValue(); }

        set { _privateWeaponIconProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTankPropIconProperty = new Property<string>();

    public string TankPropIcon
    {
        get { return _privateTankPropIconProperty.GetValue(); }

        set { _privateTankPropIconProperty.SetValue(value); }
    }

    private readonly IntProperty _privateTankPropCountProperty = new IntProperty();

    public int TankPropCount
    {
        get { return _privateTankPropCountProperty.GetValue(); }

        set { _privateTankPropCountProperty.SetValue(value); }
    }

    /// <summary>
    /// Text form of the prop count. It shows "99999999+" once the count exceeds 99999999.
    /// </summary>
    private readonly Property<string> _privateTankPropCountStrProperty = new Property<string>();

    public string TankPropCountStr
    {
        get { return _privateTankPropCountStrProperty.GetValue(); }

        set { _privateTankPropCountStrProperty.SetValue(value); }
    }

    /// <summary>
    /// Shown when props remain or an effect is still active. LateUpdate also requires Alive.
    /// </summary>
    private readonly BoolProperty _privateTankPropVisibleProperty = new BoolProperty();

    public bool TankPropVisible
    {
        get { return _privateTankPropVisibleProperty.GetValue(); }

        set { _privateTankPropVisibleProperty.SetValue(value); }
    }

    private readonly FloatProperty _privateTankPropActiveLeftTimeProperty = new FloatProperty();

    public float TankPropActiveLeftTime
    {
        get { return _privateTankPropActiveLeftTimeProperty.GetValue(); }

        set { _privateTankPropActiveLeftTimeProperty.SetValue(value); }
    }

    private readonly FloatProperty _privateTankPropCoolingLeftTimeProperty = new FloatProperty();

    public float TankPropCoolingLeftTime
    {
        get { return _privateTankPropCoolingLeftTimeProperty.GetValue(); }

        set { _privateTankPropCoolingLeftTimeProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTankPropTimeProperty = new Property<string>();

    public string TankPropTime
    {
        get { return _privateTankPropTimeProperty.GetValue(); }

        set { _privateTankPropTimeProperty.SetValue(value); }
    }

    /// <summary>
    /// Cooling fraction. It starts at 1 when cooling begins, falls toward 0 as the cooling time
    /// runs out, and is 0 when not cooling.
    /// </summary>
    private readonly FloatProperty _privateTankPropCoolingProgressProperty = new FloatProperty();

    public float TankPropCoolingProgress
    {
        get { return _privateTankPropCoolingProgressProperty.GetValue(); }

        set { _privateTankPropCoolingProgressProperty.SetValue(value); }
    }

    private readonly BoolProperty _privateOvertimeVisibleProperty = new BoolProperty();

    public bool OvertimeVisible
    {
        get { return _privateOvertimeVisibleProperty.GetValue(); }

        set { _privateOvertimeVisibleProperty.SetValue(value); }
    }

    private readonly BoolProperty _privateIsTutorialProperty = new BoolProperty();

    public bool IsTutorial
    {
        get { return _privateIsTutorialProperty.GetValue(); }

        set { _privateIsTutorialProperty.SetValue(value); }
    }

    /// <summary>
    /// The bar is 530 wide with the star score in Rob_3v3 outside the tutorial, and 420 wide
    /// without it otherwise.
    /// </summary>
    private readonly Vector3Property _privateScoreBarSizeProperty = new Vector3Property();

    public Vector3 ScoreBarSize
    {
        get { return _privateScoreBarSizeProperty.GetValue(); }

        set { _privateScoreBarSizeProperty.SetValue(value); }
    }

    private readonly BoolProperty _privateDisplayStarScoreProperty = new BoolProperty();

    public bool DisplayStarScore
    {
        get { return _privateDisplayStarScoreProperty.GetValue(); }

        set { _privateDisplayStarScoreProperty.SetValue(value); }
    }

    private readonly BoolProperty _privateShowCountdownProperty = new BoolProperty();

    public bool ShowCountdown
    {
        get { return _privateShowCountdownProperty.GetValue(); }
        set { _privateShowCountdownProperty.SetValue(value); }
    }

    /// <summary>
    /// Ammo text. It shows the "Infinity" localisation for weapons whose price is 0 or less.
    /// </summary>
    private readonly Property<string> _privateBulletsProperty = new Property<string>();

    public string Bullets
    {
        get { return _privateBulletsProperty.GetValue(); }
        set { _privateBulletsProperty.SetValue(value); }
    }

    private readonly Property<string> _privatePropAnimIconProperty = new Property<string>();

    public string PropAnimIcon
    {
        get { return _privatePropAnimIconProperty.GetValue(); }
        set { _privatePropAnimIconProperty.SetValue(value); }
    }

    private readonly BoolProperty _privatePropAnimVisibleProperty = new BoolProperty();

    public bool PropAnimVisible
    {
        get { return _privatePropAnimVisibleProperty.GetValue(); }
        set { _privatePropAnimVisibleProperty.SetValue(value); }
    }

    #endregion

    #region OnClick

    /// <summary>
    /// Checks run in order: first the control gate, then the reload gate, which plays "CannotFire"
    /// if loading is incomplete. A shot is only allowed at progress 1 or more, so the previous
    /// BulletReload loop has already exited before a new one is started here.
    /// </summary>
    private void ClickFire()
    {
        if (!TankConsole.Inst.CanControlTank())
            return;
        if (BulletLoadingProgress < 1f)
        {
            AudioHelper.PlayUIClip("CannotFire");
            return;
        }
        BulletLoadingProgress = 0f;
        RefreshBulletLoadingLeftTime(BattlefieldMgr.Inst.PlayerTank.ReloadInterval);
        // Zeroing Lerp freezes the reticle in place. LateUpdate then raises it by deltaTime times
        // _orginalLerp per frame, so with 0.2 it regains full follow speed after about one second.
        Lerp = 0f;
        Messenger.Broadcast("Fire");
        RefreshWeaponAmount();
        StartCoroutine(BulletReload());
    }

    /// <summary>
    /// Only broadcasts the request. IsInSinperMode follows console.InSniperMode in the next
    /// LateUpdate.
    /// </summary>
    private void ClickTelescope()
    {
        if (!TankConsole.Inst.CanControlTank())
            return;
        Messenger.Broadcast("SwitchSniperMode");
    }

    private void ClickPause()
    {
        PageMgr.ShowPopPage("PausePage");
    }

    #endregion

    #region OnCreate

    /// <summary>
    /// Upper bound, read from misc config, for when the revive countdown is shown.
    /// </summary>
    private int cfgReviveInterval;

    /// <summary>
    /// Seeds the HUD before the first frame. Tutorial mode starts with a full reload so the first
    /// shot is ready at once, while normal play starts at 0 and fills once Start runs. Setting
    /// _lastLeftTime to -1 makes the first LateUpdate clock check differ from any non-negative
    /// remaining time, so the clock is refreshed.
    /// </summary>
    public override void OnCreate()
    {
        FriendlyColor = UIDataUtils.GetFriendlyColor(1);
        EnemyColor = UIDataUtils.GetEnemyColor(1);
        Alive = true;
        IsGameOver = false;
        IsInSinperMode = false;
        Speed = 0;
        cfgReviveInterval = CfgDataCollection.GetMiscCfgData().ReviveInterval;
        RefreshWeaponIcon();
        RefreshWeaponAmount();
        PropAnimVisible = false;
        List<int> equipedProp = ProfileMgr.PropProfile.GetEquipedProp();
        // Every equipped prop with a positive amount and the TankProp type is assigned in turn, so
        // the last one that matches wins. If none matches, _tankProp stays null and UseTankProp
        // does nothing.
        foreach (var item in equipedProp)
        {
            var own = ProfileMgr.PropProfile.GetPropAmount(item);
            if (own > 0)
            {
                var cfg = CfgDataCollection.GetPropCfgData().GetPropCfgItem(item);
                if (cfg.propType == PropType.TankProp)
                {
                    _tankProp = cfg;
                    TankPropIcon = UIDataUtils.GetInGamePropIconName(item);
                    TankPropCount = ProfileMgr.PropProfile.GetPropAmount(item);
                    TankPropCountStr = TankPropCount <= 99999999 ? TankPropCount.ToString() : string.Format("{0}+", 99999999);
                    TankPropActiveLeftTime = 0;
                    TankPropCoolingLeftTime = 0;
                    TankPropCoolingProgress = 0;
                    // Both time values were just zeroed, so this reduces to whether any props are
                    // owned.
                    TankPropVisible = TankPropCount > 0 || TankPropActiveLeftTime > 0;
                    TankPropTime = string.Empty;
                }
            }
        }
        IsInSinperMode = false;
        TimeText = "3:30";
        BulletLoadingProgress = TutorialMgr.Inst.IsWork ? 1 : 0;
        GameTime = 210;
        _lastLeftTime = -1;
        IsTutorial = TutorialMgr.Inst.IsWork;
        AdjustScoreBar();
        HandleDisplayFPS();
    }

    /// <summary>
    /// When false, HandleDisplayFPS hides the Label_FPS child if it exists.
    /// </summary>
    private static bool displayFPS = false;//display FPS or not.

    private void HandleDisplayFPS()
    {
        if (!displayFPS)
        {
            var fps = this.transform.Find("Label_FPS");
            if (fps != null)
            {
                fps.gameObject.SetActive(false);
            }
        }
    }

    private void AdjustScoreBar()
    {
        if (!TutorialMgr.Inst.IsWork && MonoSingleton<GameRoomMgr>.Inst.GameMode == GameMode.Rob_3v3)
        {
            ScoreBarSize = new Vector3(530, 65, 0);
            DisplayStarScore = true;
        }
        else
        {
            ScoreBarSize = new Vector3(420, 65, 0);
            DisplayStarScore = false;
        }
    }

    /// <summary>
    /// In the tutorial the icon uses weapon index 0 and tank id 1. Otherwise both come from the
    /// local profiles.
    /// </summary>
    private void RefreshWeaponIcon()
    {
        var weaponIndex = TutorialMgr.Inst.IsWork ? 0 : ProfileMgr.WeaponProfile.GetActiveWeapon();
        var tankId = TutorialMgr.Inst.IsWork ? 1 : ProfileMgr.LocalUserProfile.ActiveTank;
        var tankType = CfgDataCollection.GetTankEtcInfoCfgData().GetTankType(tankId);
        WeaponIcon = UIDataUtils.GetInGameWeaponIconName(tankType.ToString(), weaponIndex);
    }

    /// <summary>
    /// Unlike RefreshWeaponIcon, the weapon index always comes from the profile. Only the tank id
    /// switches to 1 in the tutorial.
    /// </summary>
    private void RefreshWeaponAmount()
    {
        var weaponCfgData = CfgDataCollection.GetWeaponCfgData();
        var weaponProfile = ProfileMgr.WeaponProfile;
        var weaponIndex = ProfileMgr.WeaponProfile.GetActiveWeapon();
        var tankId = TutorialMgr.Inst.IsWork ? 1 : ProfileMgr.LocalUserProfile.ActiveTank;
        var tankType = CfgDataCollection.GetTankEtcInfoCfgData().GetTankType(tankId);
        var weaponData = weaponCfgData.GetWeaponDataItem(tankType, weaponIndex);
        var weaponAmount = weaponProfile.GetWeaponAmount(weaponIndex);
        Bullets = weaponData.Price.Value <= 0 ? LanguageManager.GetValue("Infinity") : (weaponAmount <= 99999999 ? weaponAmount.ToString() : string.Format("{0}+", 99999999));
    }
    #endregion

    #region OnDestroy

    /// <summary>
    /// Removes the same three handlers that Awake added, so a destroyed page receives no further
    /// messages.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        Messenger<BattleResultStatus>.RemoveListener("GameOver", GameOver);
        Messenger.RemoveListener("OnScoreChange", OnScoreChange);
        Messenger.RemoveListener("AutoSwitchWeapon", OnAutoSwitchWeapon);
    }
    #endregion

    #region Start
    /// <summary>
    /// Captures the inspector value of Lerp as the target that LateUpdate restores after each shot.
    /// Reload cannot start until the player entity exists, because ReloadInterval is read from the
    /// player tank.
    /// </summary>
    IEnumerator Start()
    {
        _orginalLerp = Lerp;
        WifiSprite = UIDataUtils.GetWifiAnimtionSprite(3);
        NetworkStateColor = Color.green;
        yield return new WaitUntil(() => MonoSingleton<BattlefieldUnitsMgr>.Inst.PlayerObjectEntity != null);
        RefreshBulletLoadingLeftTime(BattlefieldMgr.Inst.PlayerTank.ReloadInterval);
        StartCoroutine(BulletReload());
    }
    #endregion

    /// <summary>
    /// Each frame adds deltaTime divided by ReloadInterval. With a 2 second interval and a 0.02
    /// second frame, that is 0.01 per frame, about 100 frames in total. The completion clip plays
    /// only on the frame that crosses 1. Setting progress to 1 on death also ends this loop.
    /// </summary>
    IEnumerator BulletReload()
    {
        while (BulletLoadingProgress < 1f)
        {
            var progressValue = BulletLoadingProgress + Time.deltaTime / BattlefieldMgr.Inst.PlayerTank.ReloadInterval;
            if (BulletLoadingProgress < 1f && progressValue >= 1f)
            {
                AudioHelper.PlayUIClip("BulletLoadComplete");
            }
            BulletLoadingProgress = progressValue;
            RefreshBulletLoadingLeftTime(_curBulletLoadingLeftTime - Time.deltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// Exact countdown of reload time. It may drift below zero on the last frame.
    /// </summary>
    private float _curBulletLoadingLeftTime;
    /// <summary>
    /// Last value pushed to BulletLoadingLeftTime. It starts at -1 so the first refresh is always
    /// written.
    /// </summary>
    private float _lastDisplayBulletLoadingLeftTime = -1;

    /// <summary>
    /// Publishes only when the value has moved more than 0.1 seconds, or 0.05 seconds once 0.1 or
    /// less remains. For example, with 1.00 last shown, 0.95 is not published but 0.89 is.
    /// </summary>
    private void RefreshBulletLoadingLeftTime(float leftTime)
    {
        _curBulletLoadingLeftTime = leftTime;
        float minDisplayInterval = _curBulletLoadingLeftTime > 0.1f ? 0.1f : 0.05f;
        if (Mathf.Abs(_curBulletLoadingLeftTime - _lastDisplayBulletLoadingLeftTime) > minDisplayInterval)
        {
            _lastDisplayBulletLoadingLeftTime = _curBulletLoadingLeftTime;
            BulletLoadingLeftTime = _lastDisplayBulletLoadingLeftTime;
        }
    }

    /// <summary>
    /// Per-frame blend factor toward the new reticle point. It is reset to 0 on fire and regrown in
    /// LateUpdate.
    /// </summary>
    public float Lerp = 0.2f;

    /// <summary>
    /// Speed smoothed over frames, which keeps the readout from jumping.
    /// </summary>
    private float _velocity;

    /// <summary>
    /// Frames are picked by whole seconds of _ellipsisValue modulo 4. For example, 5.7 seconds
    /// gives index 1, which is ".  ".
    /// </summary>
    readonly string[] _ellipsisText = new string[] { "   ", ".  ", ".. ", "..." };
    private float _ellipsisValue;

    private Vector3 _aimingRotation = Vector3.zero;
    private float _orginalLerp;
    private int _lastLeftTime;
    private float _lastDisplaySpeed;
    private float _lastNetworkStateTime;
    private int _wifiAnimationValue;

    private readonly Property<string> _privateWifiSpriteProperty = new Property<string>();

    public string WifiSprite
    {
        get { return _privateWifiSpriteProperty.GetValue(); }

        set { _privateWifiSpriteProperty.SetValue(value); }
    }

    /// <summary>
    /// Clock and connection state update every frame. Everything after the CanUIOrOtherUpdate
    /// check, including speed, overtime, ping, HP, alive state and reticle, is skipped while the
    /// console disallows updates.
    /// </summary>
    private void LateUpdate()
    {
        if (Lerp < _orginalLerp)
            Lerp += Time.deltaTime * _orginalLerp;

        // Outside online battles the ellipsis timer resets and Connected is forced to true, so no
        // reconnect text is built.
        if (GameRoomMgr.Inst.IsInBattle && BattleSetting.IsOnlineMode)
        {
            Connected = PhotonNetwork.connectionStateDetailed == ClientState.Joined;
            _ellipsisValue += Time.deltaTime;
            if (!Connected)
            {
                int ellipsisIndex = (int)_ellipsisValue % _ellipsisText.Length;
                if (_disconnectProcessor != null)
                {
                    if (_disconnectProcessor.ReconnectFailedAndOver)
                    {
                        ReconnectText = LanguageManager.GetValue("ReturnToGarage");
                    }
                    else
                    {
                        // The attempt number is clamped to the range 1 to MaxReconnectCount, so a
                        // count of 0 still reads as attempt 1.
                        ReconnectText = LanguageManager.GetValue("Reconnecting", Mathf.Clamp(_disconnectProcessor.ReconnectCount, 1, _disconnectProcessor.MaxReconnectCount), _disconnectProcessor.MaxReconnectCount, _ellipsisText[ellipsisIndex]);
                    }
                }
            }
        }
        else
        {
            _ellipsisValue = 0;
            Connected = true;
        }

        if (!isInTutorial && GameRoomMgr.Inst.IsInBattle)
        {
            // Game Time 
            var leftTime = BattlefieldMgr.Inst.LeftTime / 1000f;
            // Rounded up so the clock reaches 0 only at the end; 12.3 seconds displays as 13. The
            // block below runs once for each change of whole second.
            var totalSeconds = Mathf.CeilToInt(leftTime);
            if (totalSeconds != _lastLeftTime)
            {
                int currHours, currMins, currSecs;
                TimeText = TimeFormatter.ConvertToTime(totalSeconds, out currHours, out currMins, out currSecs);

                var gameTimeRemain = currHours * 3600 + currMins * 60 + currSecs;
                // GameTime still holds the previous second here, so each cue fires only on the
                // single update that crosses 30 or 12.
                if (GameTime > 30 && gameTimeRemain <= 30)
                {
                    MonoSingletonAC<Invoker>.Inst.InvokeDelay(() => AudioHelper.PlayUIClip("LessThen30Sec"), 0.1f);
                }
                if (GameTime > 12 && gameTimeRemain <= 12)
                {
                    MonoSingletonAC<Invoker>.Inst.InvokeDelay(() => AudioHelper.PlayUIClip("LessThen10Sec"), 0.1f);
                }
                GameTime = gameTimeRemain;

                if (GameTime < 0)
                    GameTime = 0;
                // While more than 0.1 and at most 10 seconds remain, the countdown shows and
                // "CountTime" plays once per whole-second change.
                if (leftTime > 0.1f && leftTime <= 10f)
                {
                    ShowCountdown = true;
                    AudioHelper.PlayUIClip("CountTime");
                }
                else
                    ShowCountdown = false;
                _lastLeftTime = totalSeconds;
            }
        }

        var console = TankConsole.Inst;
        if (!console.CanUIOrOtherUpdate())
            return;

        // Moves 20% toward the console velocity each frame, then multiplies by 3.6, so a velocity
        // of 10 reads 36. Values within 0.1 of zero snap to 0, and the bound speed is rewritten
        // only when it changes by more than 0.1.
        _velocity = Mathf.Lerp(_velocity, console.Velocity, 0.2f);
        float speed = _velocity * 3.6f;
        if (Mathf.Abs(speed) <= 0.1f)
            speed = 0f;
        if (Mathf.Abs(speed - _lastDisplaySpeed) > 0.1f)
        {
            Speed = Alive ? speed : 0;
            _lastDisplaySpeed = speed;
        }

        // The banner shows in overtime while GameTime is at least OvertimeTime in seconds minus 2.
        // For example, an OvertimeTime of 60000 gives 58. The clip plays only when the banner
        // changes from hidden to visible.
        if (!isInTutorial && GameRoomMgr.Inst.InOvertime &&
            GameTime >= GameRoomMgr.Inst.OvertimeTime * 0.001f - 2f)
        {
            if (OvertimeVisible == false)
            {
                AudioHelper.PlayUIClip("GameOverTime");
            }
            OvertimeVisible = true;
        }
        else
        {
            OvertimeVisible = false;
        }

        // RespondTime update
        if (Time.time - _lastNetworkStateTime > 1)
        {
            _wifiAnimationValue++;
            NetworkState = PhotonNetwork.networkingPeer.RoundTripTime + "ms";
            _lastNetworkStateTime = Time.time;
            WifiSprite = UIDataUtils.GetWifiAnimtionSprite(_wifiAnimationValue % 4);
            // refresh state color
            if (PhotonNetwork.networkingPeer.RoundTripTime < 120)
            {
                NetworkStateColor = Color.green;
            }
            else if (PhotonNetwork.networkingPeer.RoundTripTime < 250)
            {
                NetworkStateColor = Color.yellow;
            }
            else
            {
                NetworkStateColor = Color.red;
            }
        }

        RefreshPlayerHPBar();
        var playerTank = BattlefieldMgr.Inst.PlayerTank;
        IsInSinperMode = console.InSniperMode;
        Alive = playerTank.IsAlive;
        TankPropVisible = (TankPropCount > 0 || TankPropActiveLeftTime > 0) && Alive;
        if (!Alive)
        {
            // Forcing a full reload while dead also ends any running BulletReload loop.
            BulletLoadingProgress = 1f;
            BulletLoadingLeftTime = 0;

            // Counts down the tank's own revive timer, so this page advances that shared state
            // every frame it runs.
            playerTank.ReviveLeftTime -= Time.deltaTime;
            var reviveLeftTime = playerTank.ReviveLeftTime;
            if (reviveLeftTime < 0)
            {
                reviveLeftTime = 0;
            }
            ReviveLeftTime = Mathf.CeilToInt(reviveLeftTime);
        }
        else
        {
            ReviveLeftTime = 0;
        }
        // Shown only for values above 0 and no greater than the configured revive interval.
        DisplayReviveLeftTime = ReviveLeftTime > 0 && ReviveLeftTime <= cfgReviveInterval;

        // A zero aim point is treated as having no target, and the reticle keeps its last
        // position.
        if (console.AimingPoint != Vector3.zero)
        {
            var screenPoint = console.TankCamera.WorldToScreenPoint(console.AimingPoint);
            // A negative z means the point is behind the camera, so the reticle is parked far
            // above the screen instead of being mirrored.
            if (screenPoint.z < 0)
            {
                AimingPosition = Vector3.up * 5000;
            }
            else
            {
                Vector2 uiSpacePoint = MonoSingleton<ScreenHelper>.Inst.ScreenToUISpace(screenPoint);
                AimingPosition = Vector3.Lerp(AimingPosition, uiSpacePoint, Lerp);
            }
        }

        if (console.SystemsBooted && console.InSniperMode)
        {
            // Only the z angle of the virtual turret is used, and only in booted sniper mode.
            // Otherwise the reticle is unrotated.
            _aimingRotation.z = console.VirtualTurret.eulerAngles.z;
        }
        else
        {
            _aimingRotation.z = 0;
        }
        AimingRotation = _aimingRotation;
    }

    public MyHPBar MyHPBar;

    /// <summary>
    /// Star level is shown as 0 while the tank is dead.
    /// </summary>
    private void RefreshPlayerHPBar()
    {
        var playerTank = BattlefieldMgr.Inst.PlayerTank;
        int playerStar = playerTank.IsAlive ? playerTank.Star : 0;
        MyHPBar.SetHP(playerTank.TotalHP, playerTank.HP, playerStar);
    }

    /// <summary>
    /// Compares each side's shown score with the battlefield score. When a side changed, an
    /// AnimEnable that is already true is cleared and set again. When it did not change, the flag
    /// is cleared. The score sound plays once after 0.5 seconds, even if both sides changed.
    /// </summary>
    private void OnScoreChange()
    {
        bool playScoreChangeSound = false;
        if (LeftScore != BattlefieldMgr.Inst.MyTeamScore)
        {
            if (leftScoreAnim != null && leftScoreAnim.gameObject.activeInHierarchy)
            {
                if (leftScoreAnim.GetBool("AnimEnable"))
                {
                    leftScoreAnim.SetBool("AnimEnable", false);
                }
                leftScoreAnim.SetBool("AnimEnable", true);
            }
            LeftScore = BattlefieldMgr.Inst.MyTeamScore;
            playScoreChangeSound = true;
        }
        else
        {
            if (leftScoreAnim != null && leftScoreAnim.gameObject.activeInHierarchy)
                leftScoreAnim.SetBool("AnimEnable", false);
        }

        if (RightScore != BattlefieldMgr.Inst.EnemyTeamScore)
        {
            if (rightScoreAnim != null && rightScoreAnim.gameObject.activeInHierarchy)
            {
                if (rightScoreAnim.GetBool("AnimEnable"))
                {
                    rightScoreAnim.SetBool("AnimEnable", false);
                }
                rightScoreAnim.SetBool("AnimEnable", true);
            }
            RightScore = BattlefieldMgr.Inst.EnemyTeamScore;
            playScoreChangeSound = true;
        }
        else
        {
            if (rightScoreAnim != null && rightScoreAnim.gameObject.activeInHierarchy)
                rightScoreAnim.SetBool("AnimEnable", false);
        }

        if (playScoreChangeSound)
        {
            MonoSingletonAC<Invoker>.Inst.InvokeDelay(
                () => AudioHelper.PlayUIClip("BattleScoreChange"), 0.5f);
        }

    }

    public Animator leftScoreAnim;

    public Animator rightScoreAnim;

    /// <summary>
    /// Fades the music, freezes the HP bar and clock at their final values, then hands off to the
    /// coroutine that switches pages.
    /// </summary>
    private void GameOver(BattleResultStatus resultStatus)
    {
        Debugger.Log("GameOver");
        MonoSingleton<global::BGMController>.Inst.FadeOut();
        RefreshPlayerHPBar();
        GameTime = 0;
        TimeText = TimeFormatter.ConvertToTime(0);
        StartCoroutine(ShowGameOverPage(resultStatus));
    }

    public UIKillInfoMgr KillInfoMgr;

    /// <summary>
    /// Waits every frame until no kill notices remain. It then raises IsGameOver, pauses 2 seconds,
    /// hides the in-battle pages and opens GameOverPage with the result.
    /// </summary>
    IEnumerator ShowGameOverPage(BattleResultStatus resultStatus)
    {
        while (KillInfoMgr.HasAlive)
        {
            yield return null;
        }

        IsGameOver = true;
        AudioHelper.PlayUIClip("GameOver");
        yield return Yielders.GetWaitForSeconds(2f);
        PageMgr.Hide("PausePage");
        PageMgr.Hide("PopPage_ScorePage");
        PageMgr.Hide("DialogPage_InGame");
        PageMgr.Hide("BattlePage");
        PageMgr.ShowBasePage("GameOverPage", PageParam.Hash("GameResult", resultStatus));
    }

    private PropCfgItem _tankProp;
    /// <summary>
    /// A value of -1 marks the cooling time as not yet computed.
    /// </summary>
    private float _propCoolingTime = -1;

    /// <summary>
    /// Requires control, a configured prop, a remaining count and no cooling left. Cooling time is
    /// set at use, so the prop cannot be reused during its active phase either.
    /// </summary>
    public void UseTankProp()
    {
        if (!TankConsole.Inst.CanControlTank())
            return;
        if (null != _tankProp)
        {
            if (TankPropCount > 0 && TankPropCoolingLeftTime <= 0)
            {
                ProfileMgr.PropProfile.UseProp(_tankProp.id);
                // Only the local count shown here is decremented. The stored amount changes
                // through UseProp.
                TankPropCount--;
                TankPropCountStr = TankPropCount <= 99999999
                    ? TankPropCount.ToString()
                    : string.Format("{0}+", 99999999);
                TankPropActiveLeftTime = _tankProp.sustain;

                //计算cooling时长信息，进入战斗时仅初始化一遍，使用中直接使用该值即可(该值暂时不需要做实时动态变化)
                if (_propCoolingTime < 0)
                {
                    // For example, a coolingTime of 20 and a PropColdSPD of 0.25 give 15 seconds.
                    _propCoolingTime = _tankProp.coolingTime * (1 - TankConsole.Inst.FinalTankAttr.PropColdSPD);
                }
                TankPropCoolingLeftTime = _propCoolingTime;

                TankPropCoolingProgress = 0;

                StartCoroutine(ReloadTankProp());
                StartCoroutine(PlayTankPropAnim(_tankProp.id));
            }
        }
    }
    [Tooltip("道具动画图片切换间隔")]
    public float PropAnimInterval = 1;

    IEnumerator PlayTankPropAnim(int propId)
    {
        // With an empty list the animation becomes visible and hidden again in the same frame.
        var spriteNameList = UIDataUtils.GetPropAnimIcons(propId);
        // Each sprite is shown for PropAnimInterval seconds, and the animation only while it plays.
        PropAnimVisible = true;
        for (int i = 0; i < spriteNameList.Count; i++)
        {
            PropAnimIcon = spriteNameList[i];
            yield return Yielders.GetWaitForSeconds(PropAnimInterval);
        }
        PropAnimVisible = false;
    }

    /// <summary>
    /// The active phase counts down first, with the text rounded by F0 so 4.6 shows "5". Cooling
    /// runs only if props remain, and its progress is left time over full cooling time, so 7.5 of
    /// 15 gives 0.5. When no props remain, the cooling phase is skipped and TankPropCoolingLeftTime
    /// keeps its value. Both display values clear at the end.
    /// </summary>
    IEnumerator ReloadTankProp()
    {
        while (TankPropActiveLeftTime > 0)
        {
            TankPropTime = TankPropActiveLeftTime.ToString("F0");
            TankPropActiveLeftTime -= Time.deltaTime;
            yield return null;
        }
        if (TankPropCount > 0)
        {
            TankPropCoolingProgress = 1;
            while (TankPropCoolingLeftTime > 0)
            {
                TankPropTime = TankPropCoolingLeftTime.ToString("F0");
                TankPropCoolingLeftTime -= Time.deltaTime;
                TankPropCoolingProgress = TankPropCoolingLeftTime / _propCoolingTime;
                yield return null;
            }
        }
        TankPropTime = string.Empty;
        TankPropCoolingProgress = 0;
    }

    private void ClickSituation()
    {
        PageMgr.ShowPopPage("PopPage_ScorePage");
    }

    private void OnAutoSwitchWeapon()
    {
        RefreshWeaponIcon();
        RefreshWeaponAmount();
    }

    /// <summary>
    /// Only runs in training. The dictionary values are child paths to hide, and the keys are not
    /// read.
    /// </summary>
    private void HideTrainingCampUIElements()
    {
        if (!BattleSetting.IsTraining)
            return;
        Dictionary<string,string> uiElements = new Dictionary<string, string>()
        {
            {"Score","ScoreButton"}
        };
        foreach (var item in uiElements)
        {
            var letter = transform.Find(item.Value);
            if (letter != null)
            {
                letter.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Looked up once in Awake. It may be null, which LateUpdate checks before building the
    /// reconnect text.
    /// </summary>
    private DisconnectProcessor _disconnectProcessor;

    private readonly Property<string> _privateReconnectTextProperty = new Property<string>();

    public string ReconnectText
    {
        get { return _privateReconnectTextProperty.GetValue(); }
        set { _privateReconnectTextProperty.SetValue(value); }
    }

    public AimingCircleUGUI AimingCircle;

    // 是否处于新手训练营教程中
    private bool isInTutorial = false;

    /// <summary>
    /// Caches the tutorial state each time the page is brought in. While it is true, LateUpdate
    /// skips the clock and overtime sections.
    /// </summary>
    public override void OnBringIn()
    {
        isInTutorial = TutorialMgr.Inst.IsWork;
        HideTrainingCampUIElements();
    }

    /// <summary>
    /// The listeners here pair one-to-one with the removals in OnDestroy.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        Messenger<BattleResultStatus>.AddListener("GameOver", GameOver);
        Messenger.AddListener("OnScoreChange", OnScoreChange);
        Messenger.AddListener("AutoSwitchWeapon", OnAutoSwitchWeapon);
        _disconnectProcessor = FindObjectOfType<DisconnectProcessor>();
    }
}
