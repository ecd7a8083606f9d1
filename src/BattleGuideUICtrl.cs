/*
 * Runs the on-screen guidance for the battle tutorial. InitGuideUI hides the regular battle HUD,
 * creates the guide prefab and caches its message labels and radar arrows, so it must run before
 * the hint, message and DoUpdate methods that use guideUI and those fields. Hint methods show
 * prompts and animate them with DOTween. NavigateArrow places a bobbing world marker and sets a
 * point that DoUpdate tests against the tank camera to choose an edge arrow. DisplayGuideMsg
 * alternates two labels with an optional timed hide, the twinkle helpers pulse HUD shine sprites,
 * and DoDestroy removes the instantiated objects.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using PelraRix;

public class BattleGuideUICtrl
{
    public BattleGuideUICtrl(BattleGuide guide)
    {
    }

    #region instantiated gameobject

    /// <summary>
    /// NavigateArrow creates posArrObj and destArea on first use and then reuses them; DoDestroy
    /// destroys all three objects here.
    /// </summary>
    GameObject posArrObj;
    GameObject destArea;
    GameObject guideUI;
    #endregion

    #region static text message
    /// <summary>
    /// Message labels enter from below at y=-160, rest at y=-75 and leave upward to y=10, in
    /// anchored UI units.
    /// </summary>
    static Vector2 TxtMsgFromPos = new Vector2(0, -160);
    static Vector2 TxtMsgStandPos = new Vector2(0, -75);
    static Vector2 TxtMsgToPos = new Vector2(0, 10);

    /// <summary>
    /// Labels grow from 70% to full size on entry and shrink back to 70% on exit.
    /// </summary>
    static Vector3 TxtMsgFromScale = new Vector3(0.7f, 0.7f, 1f);
    static Vector3 TxtMsgStandScale = new Vector3(1f, 1f, 1f);

    #endregion
    #region navigation point
    Transform navRadarArrow_R;
    Transform navRadarArrow_L;

    /// <summary>
    /// navigationPoint is read only while this flag is true; NavigateArrow sets the flag and
    /// HideNavigateArrow clears it.
    /// </summary>
    bool hasNavigationPoint = false;
    Vector3 navigationPoint;
    #endregion

    /// <summary>
    /// Keys are the names SetUIActive accepts, and values are full hierarchy paths that HideAll
    /// passes to GameObject.Find.
    /// </summary>
    Dictionary<string, string> uiItemsDic = new Dictionary<string, string>()
    {
        { "MiniMap", "Canvas/UIParent/BattlePage/MiniMapCanvas" },
        { "NetworkState", "Canvas/UIParent/BattlePage/NetworkState" },
        { "TelescopeBtn", "Canvas/UIParent/BattlePage/TelescopeBtn" },
        { "BulletLoading", "Canvas/UIParent/BattlePage/BulletLoading" },
        { "ScoreButton", "Canvas/UIParent/BattlePage/ScoreButton" },
        { "Joystick", "Canvas/UIParent/BattlePage/Joystick" },
        { "Score", "Canvas/UIParent/BattlePage/Score" },
        { "Invincible", "Canvas/UIParent/BattlePage/Invincible" },
        { "TankProp", "Canvas/UIParent/BattlePage/TankProp" },
        { "Disconnect", "Canvas/UIParent/BattlePage/Disconnect" },
    };

    #region ui of battlefiled
    public void InitGuideUI()
    {
        // HUD elements are hidden before the guide prefab is created.
        HideAll();
        Transform uiParent = GameObject.Find("Canvas/UIParent").transform;
        GameObject prefab = Loader.UIPrefabLoader("BattlefiledGuideUI");
        guideUI = GameObject.Instantiate<GameObject>(prefab, uiParent);

        // All hint visuals start hidden, and the Warn methods switch them on later.
        guideUI.transform.Find("ThumbRight").gameObject.SetActive(false);
        guideUI.transform.Find("ThumbLeft").gameObject.SetActive(false);
        guideUI.transform.Find("HoldDevice").gameObject.SetActive(false);
        guideUI.transform.Find("SlipArrow").gameObject.SetActive(false);
        guideUI.transform.Find("SlipThumb").gameObject.SetActive(false);

        textMsgA = guideUI.transform.Find("Msg/Label_MsgA").GetComponent<Text>();
        textMsgB = guideUI.transform.Find("Msg/Label_MsgB").GetComponent<Text>();
        textMsgC = guideUI.transform.Find("Msg/Label_MsgC").GetComponent<Text>();
        // Starting at -1 makes the first DisplayGuideMsg increment the index to 0 and use
        // textMsgA.
        activeTextMsgIdx = -1;
        textMsgA.text = string.Empty;
        textMsgB.text = string.Empty;
        textMsgC.text = string.Empty;

        navRadarArrow_R = guideUI.transform.Find("RadarArrow_R");
        navRadarArrow_L = guideUI.transform.Find("RadarArrow_L");
        // A direction of 0 hides both radar arrows until a navigation point exists.
        DisplayNavRadarArrow(0);

        HandlePauseButton();
    }

    void HandlePauseButton()
    {
        // The pause button is wired up only after the tutorial has been finished; during the
        // tutorial it is hidden.
        bool finished = ProfileMgr.BattleRecordProfile.IsFinishBattleTutorial;
        if (finished)
        {
            CustomButton pauseButton = guideUI.transform.Find("PauseButton").GetComponent<CustomButton>();
            pauseButton.onClick.AddListener(OnTapPauseButton);
        }
        else
        {
            guideUI.transform.Find("PauseButton").gameObject.SetActive(false);
        }
    }

    void OnTapPauseButton()
    {
        PageMgr.ShowPopPage("PausePage", null);
    }
    #endregion

    #region navigation
    /// <summary>
    /// Does nothing until NavigateArrow sets a point. Viewport x runs from 0 to 1 across the
    /// screen, and z below 0 means the point is behind the camera. For example, (1.4, 0.5, 10)
    /// shows the right arrow, (0.5, 0.5, 10) hides both arrows, and (0.3, 0.5, -4) shows the right
    /// arrow through the behind-camera branch.
    /// </summary>
    public void DoUpdate()
    {
        if (hasNavigationPoint)
        {
            Vector3 viewportPos = MonoSingleton<TankConsole>.Inst.TankCamera.WorldToViewportPoint(navigationPoint);
            if (viewportPos.z < 0f)
            {
                // Behind the camera, an x below 0.5 selects the right arrow and any other x
                // selects the left.
                DisplayNavRadarArrow(viewportPos.x < 0.5f ? 1 : -1);
            }
            else if (viewportPos.x < 0f)
            {
                DisplayNavRadarArrow(-1);
            }
            else if (viewportPos.x > 1f)
            {
                DisplayNavRadarArrow(1);
            }
            else
            {
                DisplayNavRadarArrow(0);
            }
        }
    }

    /// <summary>
    /// Only the sign of dir matters: a negative value shows the left arrow only, a positive value
    /// the right arrow only, and zero hides both.
    /// </summary>
    void DisplayNavRadarArrow(int dir)
    {
        if (dir < 0)
        {
            navRadarArrow_R.gameObject.SetActive(false);
            navRadarArrow_L.gameObject.SetActive(true);
        }
        else if (dir > 0)
        {
            navRadarArrow_R.gameObject.SetActive(true);
            navRadarArrow_L.gameObject.SetActive(false);
        }
        else
        {
            navRadarArrow_R.gameObject.SetActive(false);
            navRadarArrow_L.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The null checks let this run even if InitGuideUI or NavigateArrow was never called.
    /// </summary>
    public void DoDestroy()
    {
        if (posArrObj != null)
        {
            Object.Destroy(posArrObj);
        }
        if (destArea != null)
        {
            Object.Destroy(destArea);
        }
        if (guideUI != null)
        {
            Object.Destroy(guideUI);
        }
    }

    /// <summary>
    /// Only the guide canvas is hidden; the world marker and circle stay as they are.
    /// </summary>
    public void HideGuideUI()
    {
        if (guideUI != null)
        {
            guideUI.SetActive(false);
        }
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so an item that is missing or already hidden is
    /// skipped.
    /// </summary>
    void HideAll()
    {
        foreach (KeyValuePair<string, string> item in uiItemsDic)
        {
            GameObject obj = GameObject.Find(item.Value);
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }

        // Sets the cull distance for the EffectPaticle layer on the tank camera to 1000, then
        // calls SetCullDistances.
        CamLayerCullDistances cullDistances = GameObject.Find("TankConsole/Pivot/CameraParent/Camera").GetComponent<CamLayerCullDistances>();
        cullDistances.LayerCullDistances[LayerMask.NameToLayer("EffectPaticle")] = 1000f;
        cullDistances.SetCullDistances();
    }

    /// <summary>
    /// 不能置active，置active的时候先判断所有ui是否处于隐藏状态，新手引导内再处理
    /// </summary>
    public void SetUIActive(string uiName, bool isActive)
    {
        // A name that is not in uiItemsDic is ignored.
        string path = string.Empty;
        if (uiItemsDic.TryGetValue(uiName, out path))
        {
            // HideAll has hidden the item, so it is found through its active parent's transform.
            int slash = path.LastIndexOf('/');
            // For "Joystick", the path is split at the last slash into
            // "Canvas/UIParent/BattlePage" and "Joystick". The parent must be active for its Find
            // to succeed.
            GameObject obj = GameObject.Find(path.Substring(0, slash)).transform.Find(path.Substring(slash + 1)).gameObject;
            obj.SetActive(isActive);
        }
    }

    #endregion

    #region Hint 1
    /// <summary>
    /// The wall is placed at the world origin with no rotation. No reference is kept, so each call
    /// creates another wall.
    /// </summary>
    public void CreateVirtualWall()
    {
        GameObject wall = GameObject.Instantiate<GameObject>(Resources.Load("Prefabs/Etc/InvisibleWall_turoial") as GameObject);
        wall.transform.position = Vector3.zero;
        wall.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// The arrow is placed 2 units above pos and bobs up a further 2 units over one second in a
    /// yoyo loop. For pos (10, 0, 5), it moves between y=2 and y=4. DOKill comes first so that
    /// repeated calls do not stack tweens.
    /// </summary>
    public void NavigateArrow(Vector3 pos)
    {
        if (posArrObj == null)
        {
            posArrObj = GameObject.Instantiate<GameObject>(Resources.Load("Prefabs/Etc/NavigateArrow") as GameObject);
        }
        posArrObj.SetActive(true);
        posArrObj.transform.position = pos + Vector3.up * 2f;
        posArrObj.transform.DOKill();
        posArrObj.transform.DOMoveY(posArrObj.transform.position.y + 2f, 1f).SetLoops(-1, LoopType.Yoyo);

        hasNavigationPoint = true;
        navigationPoint = pos;

        if (destArea == null)
        {
            destArea = GameObject.Instantiate<GameObject>(Resources.Load("Prefabs/Etc/Circle_tutorial") as GameObject);
        }
        destArea.SetActive(true);
        destArea.transform.position = pos;
        destArea.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// The arrows are reset here because DoUpdate stops changing them once the flag is false, so
    /// they would otherwise stay in their last state.
    /// </summary>
    public void HideNavigateArrow()
    {
        if (posArrObj != null)
        {
            posArrObj.SetActive(false);
            posArrObj.transform.DOKill();
        }
        if (destArea != null)
        {
            destArea.SetActive(false);
        }
        hasNavigationPoint = false;
        DisplayNavRadarArrow(0);
    }
    #endregion

    #region Hint 2
    /// <summary>
    /// Each thumb slides from x=350 to 0 in 2s, waits 2s, returns in 0.5s and waits 1s, a 5.5s
    /// cycle that repeats forever. Meanwhile each touch image fades between its alpha and 0.1 every
    /// 0.5s.
    /// </summary>
    public void WarnHoldDevice()
    {
        guideUI.transform.Find("ThumbRight").gameObject.SetActive(true);
        guideUI.transform.Find("ThumbLeft").gameObject.SetActive(true);
        guideUI.transform.Find("HoldDevice").gameObject.SetActive(true);

        Image touchRight = guideUI.transform.Find("ThumbRight/Touch").GetComponent<Image>();
        Image touchLeft = guideUI.transform.Find("ThumbLeft/Touch").GetComponent<Image>();
        touchRight.DOFade(0.1f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        touchLeft.DOFade(0.1f, 0.5f).SetLoops(-1, LoopType.Yoyo);

        RectTransform thumbLeft = guideUI.transform.Find("ThumbLeft/Thumb").GetComponent<RectTransform>();
        Vector2 leftThumbFromPos = new Vector2(350f, 0f);
        Vector2 leftThumbToPos = new Vector2(0f, 0f);
        thumbLeft.anchoredPosition = leftThumbFromPos;
        Sequence leftThumbSequence = DOTween.Sequence();
        leftThumbSequence
            .Append(thumbLeft.DOAnchorPos(leftThumbToPos, 2f).SetEase(Ease.Linear))
            .AppendInterval(2f)
            .Append(thumbLeft.DOAnchorPos(leftThumbFromPos, 0.5f).SetEase(Ease.Linear))
            .AppendInterval(1f)
            .SetLoops(-1);

        Button leftButton = touchLeft.GetComponent<Button>();
        // Clearing old listeners keeps a repeated call from broadcasting more than once per tap,
        // and from killing a sequence left over from an earlier call.
        leftButton.onClick.RemoveAllListeners();
        // A tap stops the fade, restores full alpha, kills only the sequence built by this call
        // and snaps the thumb back. It then broadcasts 1 for the left side, with
        // DONT_REQUIRE_LISTENER as the mode.
        leftButton.onClick.AddListener(() =>
        {
            touchLeft.DOKill();
            Color color = touchLeft.color;
            color.a = 1f;
            touchLeft.color = color;
            leftThumbSequence.Kill();
            thumbLeft.anchoredPosition = leftThumbFromPos;
            Messenger<int>.Broadcast("TapGuideFingerArea", 1, MessengerMode.DONT_REQUIRE_LISTENER);
        });

        RectTransform thumbRight = guideUI.transform.Find("ThumbRight/Thumb").GetComponent<RectTransform>();
        Vector2 rightThumbFromPos = new Vector2(350f, 0f);
        Vector2 rightThumbToPos = new Vector2(0f, 0f);
        thumbRight.anchoredPosition = rightThumbFromPos;
        Sequence rightThumbSequence = DOTween.Sequence();
        rightThumbSequence
            .Append(thumbRight.DOAnchorPos(rightThumbToPos, 2f).SetEase(Ease.Linear))
            .AppendInterval(2f)
            .Append(thumbRight.DOAnchorPos(rightThumbFromPos, 0.5f).SetEase(Ease.Linear))
            .AppendInterval(1f)
            .SetLoops(-1);

        // The right side mirrors the left, with the same timings, and broadcasts 2.
        Button rightButton = touchRight.GetComponent<Button>();
        rightButton.onClick.RemoveAllListeners();
        rightButton.onClick.AddListener(() =>
        {
            touchRight.DOKill();
            Color color = touchRight.color;
            color.a = 1f;
            touchRight.color = color;
            rightThumbSequence.Kill();
            thumbRight.anchoredPosition = rightThumbFromPos;
            Messenger<int>.Broadcast("TapGuideFingerArea", 2, MessengerMode.DONT_REQUIRE_LISTENER);
        });
    }

    /// <summary>
    /// Only the objects are hidden here; no tweens are killed.
    /// </summary>
    public void HideWarnHoldDevice()
    {
        guideUI.transform.Find("ThumbRight").gameObject.SetActive(false);
        guideUI.transform.Find("ThumbLeft").gameObject.SetActive(false);
        guideUI.transform.Find("HoldDevice").gameObject.SetActive(false);
    }
    #endregion

    #region Hint 3
    /// <summary>
    /// The arrow faces its default direction, and the thumb sweeps at y=95 from x=-350 to 100 in
    /// 3s, restarting each loop. DOKill first drops any earlier sweep, such as one started by
    /// WarnSlipLeft.
    /// </summary>
    public void WarnSlipRight()
    {
        Transform slipArrow = guideUI.transform.Find("SlipArrow");
        Transform slipThumb = guideUI.transform.Find("SlipThumb");
        slipArrow.gameObject.SetActive(true);
        slipThumb.gameObject.SetActive(true);
        slipArrow.localEulerAngles = new Vector3(0f, 0f, 0f);
        slipThumb.DOKill();
        RectTransform thumbRect = slipThumb.GetComponent<RectTransform>();
        thumbRect.anchoredPosition = new Vector2(-350f, 95f);
        thumbRect.DOAnchorPosX(100f, 3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }

    public void WarnSlipLeft()
    {
        Transform slipArrow = guideUI.transform.Find("SlipArrow");
        Transform slipThumb = guideUI.transform.Find("SlipThumb");
        slipArrow.gameObject.SetActive(true);
        slipThumb.gameObject.SetActive(true);
        // A 180° turn about Y mirrors the arrow, and the thumb sweeps the reverse path, from 100
        // to -350.
        slipArrow.localEulerAngles = new Vector3(0f, 180f, 0f);
        slipThumb.DOKill();
        RectTransform thumbRect = slipThumb.GetComponent<RectTransform>();
        thumbRect.anchoredPosition = new Vector2(100f, 95f);
        thumbRect.DOAnchorPosX(-350f, 3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }

    public void HideWarnSlip()
    {
        Transform slipArrow = guideUI.transform.Find("SlipArrow");
        Transform slipThumb = guideUI.transform.Find("SlipThumb");
        slipArrow.gameObject.SetActive(false);
        slipThumb.gameObject.SetActive(false);
    }
    #endregion

    #region Hint 4
    /// <summary>
    /// Uses textMsgC, which is outside the A/B rotation. The label starts at alpha 0.382 and fades
    /// to full in 0.3s, with the text looked up by the TTR_TapScreen key.
    /// </summary>
    public void WarnTapScreen()
    {
        textMsgC.gameObject.SetActive(true);
        Text tapText = textMsgC;
        tapText.text = LanguageManager.GetValue("TTR_TapScreen");
        Color color = tapText.color;
        color.a = 0.382f;
        tapText.color = color;
        tapText.DOFade(1f, 0.3f).SetEase(Ease.Linear);
    }

    public void HideWarnTapScreen()
    {
        textMsgC.gameObject.SetActive(false);
    }
    #endregion

    #region message 
    Text textMsgA;
    Text textMsgB;
    Text textMsgC;
    int delayingInvokeEventId;
    int activeTextMsgIdx = -1;

    /// <summary>
    /// The index alternates 0, 1, 0 and so on. The first call brings in A while dismissing B, and
    /// the second brings in B while dismissing A. A pending hide is cancelled so an older timer
    /// cannot dismiss the new message. If sustain is 0 or less, the message stays until
    /// HideGuideMsg or the next call.
    /// </summary>
    public void DisplayGuideMsg(string msg, float sustain)
    {
        activeTextMsgIdx++;
        activeTextMsgIdx %= 2;
        Text activeText = activeTextMsgIdx == 0 ? textMsgA : textMsgB;
        Text inactiveText = activeTextMsgIdx == 0 ? textMsgB : textMsgA;
        DismissTextMsg(inactiveText);
        BringinTextMsg(activeText, msg);

        if (delayingInvokeEventId > 0)
        {
            MonoSingletonAC<Invoker>.Inst.CancelInvokeEvent(delayingInvokeEventId);
        }
        if (sustain > 0f)
        {
            delayingInvokeEventId = MonoSingletonAC<Invoker>.Inst.InvokeDelay(HideGuideMsg, sustain, 0);
        }
    }

    public void HideGuideMsg()
    {
        // If no message has been shown yet, the index is -1 and textMsgB is chosen.
        Text activeText = activeTextMsgIdx == 0 ? textMsgA : textMsgB;
        DismissTextMsg(activeText);
    }

    void DismissTextMsg(Text text)
    {
        // Killing tweens first stops an unfinished entry animation. The label then moves up to
        // y=10, shrinks to 70% and fades out, all over 0.5s.
        text.DOKill();
        text.rectTransform.DOAnchorPos(TxtMsgToPos, 0.5f).SetEase(Ease.InOutQuad);
        text.rectTransform.DOScale(TxtMsgFromScale, 0.5f).SetEase(Ease.InOutQuad);
        text.DOFade(0f, 0.5f).SetEase(Ease.InOutQuad);
    }

    void BringinTextMsg(Text text, string msg)
    {
        // Alpha, position and scale are snapped to their start values before tweening, so entry
        // always begins from the same state whatever the previous exit left behind.
        text.DOKill();
        Color color = text.color;
        color.a = 0f;
        text.color = color;
        text.text = msg;

        text.rectTransform.anchoredPosition = TxtMsgFromPos;
        text.rectTransform.DOAnchorPos(TxtMsgStandPos, 0.5f).SetEase(Ease.InOutQuad);
        text.rectTransform.localScale = TxtMsgFromScale;
        text.rectTransform.DOScale(TxtMsgStandScale, 0.5f).SetEase(Ease.InOutQuad);
        text.DOFade(1f, 0.5f).SetEase(Ease.InOutQuad);
    }

    #endregion

    #region Twinkle

    /// <summary>
    /// These are looked up and cached on first access by the properties below.
    /// </summary>
    TwinkleSprite tsJoystick;
    TwinkleSprite tsBullet;
    TwinkleSprite tsTelescope;

    TwinkleSprite TsJoystick
    {
        get
        {
            // The lookup is repeated while the cache is still null, so a failed lookup is retried
            // on the next access.
            if (tsJoystick == null)
            {
                tsJoystick = TwinkleSprite.GetOrAddTwinkleSprite(GameObject.Find("Canvas/UIParent/BattlePage/Joystick/Shine"));
            }
            return tsJoystick;
        }
    }

    TwinkleSprite TsBullet
    {
        get
        {
            if (tsBullet == null)
            {
                tsBullet = TwinkleSprite.GetOrAddTwinkleSprite(GameObject.Find("Canvas/UIParent/BattlePage/BulletLoading/Shine"));
            }
            return tsBullet;
        }
    }

    TwinkleSprite TsTelescope
    {
        get
        {
            if (tsTelescope == null)
            {
                tsTelescope = TwinkleSprite.GetOrAddTwinkleSprite(GameObject.Find("Canvas/UIParent/BattlePage/TelescopeBtn/Shine"));
            }
            return tsTelescope;
        }
    }

    public void StartTwinkleJoystick()
    {
        TwinkleImage(TsJoystick);
    }

    /// <summary>
    /// The Stop methods read the field rather than the property, so they never create a
    /// TwinkleSprite that was not started; a null field is skipped by StopTwinkle.
    /// </summary>
    public void StopTwinkleJoystick()
    {
        StopTwinkle(tsJoystick);
    }

    public void StartTwinkleBullet()
    {
        TwinkleImage(TsBullet);
    }

    public void StopTwinkleBullet()
    {
        StopTwinkle(tsBullet);
    }

    public void StartTwinkleTelescope()
    {
        TwinkleImage(TsTelescope);
    }

    public void StopTwinkleTelescope()
    {
        StopTwinkle(tsTelescope);
    }

    /// <summary>
    /// A null sprite is ignored, so start calls are harmless when the lookup gave nothing.
    /// </summary>
    void TwinkleImage(TwinkleSprite ts)
    {
        if (ts == null)
        {
            return;
        }
        ts.StartTwinkle(0.5f, 0.5f, 2f);
    }

    void StopTwinkle(TwinkleSprite ts)
    {
        if (ts == null)
        {
            return;
        }
        ts.StopTwinkle();
    }
    #endregion
}
