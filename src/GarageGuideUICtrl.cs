/*
 * Drives a tutorial overlay for the chest, garage, tank, subassembly and battle screens. It places
 * a guide prefab under the tutorial canvas, and each Warn method then finds its target control by
 * scene path, moves and resizes the active-area rect onto that control, and shows a looping arrow
 * pointing at it. Init must run before any other call, because every method uses the transforms it
 * caches. WarnTapBasicTank, WarnTapWeapon and WarnStartBattle lock scroll views or disable a
 * button, and RestoreModifiedUI undoes those changes. A message bar slides in and out, switching
 * between two labels so the old text leaves while the new one arrives.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PelraRix;

public class GarageGuideUICtrl
{
    private GameObject guideUI;
    private RectTransform activeArea;
    private RectTransform arrowParent;
    private RectTransform guideArrow;
    private RectTransform msgAnchor;
    private Text textMsgA;
    private Text textMsgB;
    /// <summary>
    /// Index of the label that holds the current message: 0 is textMsgA and 1 is textMsgB; any
    /// other value means no message has been shown yet.
    /// </summary>
    private int activeTextMsgIdx;
    /// <summary>
    /// Id of the pending delayed HideGuideMsg returned by Invoker.InvokeDelay; DisplayGuideMsg
    /// cancels it only when the id is greater than 0.
    /// </summary>
    private int delayingInvokeEventId;

    /// <summary>
    /// Keeps nothing from the guide argument; all setup happens in Init.
    /// </summary>
    public GarageGuideUICtrl(GarageGuide guide)
    {
    }

    /// <summary>
    /// InitGuideUI must run first, because HideActiveArea uses the activeArea reference that
    /// InitGuideUI caches.
    /// </summary>
    public void Init()
    {
        InitGuideUI();
        HideActiveArea();
        AddListener();
    }

    /// <summary>
    /// After this the cached references point at a destroyed hierarchy, so no other method should
    /// be called on this instance.
    /// </summary>
    public void Destroy()
    {
        Object.Destroy(guideUI);
        RemoveListener();
    }

    private void InitGuideUI()
    {
        // GameObject.Find returns null for missing or inactive objects, so reading .transform
        // throws unless the tutorial parent exists and is active.
        Transform uiParent = GameObject.Find("Canvas/UIParentTutorial").transform;
        GameObject guideUIPrefab = Loader.UIPrefabLoader("GarageGuideUI");
        guideUI = GameObject.Instantiate<GameObject>(guideUIPrefab, uiParent);

        //trans cached
        activeArea = guideUI.transform.Find("TutorialMask/ActiveArea").GetComponent<RectTransform>();
        arrowParent = guideUI.transform.Find("ArrowParent").GetComponent<RectTransform>();
        guideArrow = guideUI.transform.Find("ArrowParent/GuideArrow").GetComponent<RectTransform>();
        // The arrow starts hidden with no tween running, until a Warn method calls ShowArrawTween.
        HideArrawTween();

        //msg texts
        msgAnchor = guideUI.transform.Find("Msg/MsgBar").GetComponent<RectTransform>();
        // The bar starts at y 98, its hidden position; DisplayGuideMsg slides it down to y -60.
        msgAnchor.anchoredPosition = HidenMsgAnchorPos;
        textMsgA = guideUI.transform.Find("Msg/MsgBar/Label_MsgA").GetComponent<Text>();
        textMsgB = guideUI.transform.Find("Msg/MsgBar/Label_MsgB").GetComponent<Text>();
        // Starting at -1 means the first DisplayGuideMsg increments the index to 0 and writes into
        // textMsgA.
        activeTextMsgIdx = -1;
        textMsgA.text = string.Empty;
        textMsgB.text = string.Empty;
    }
    
    /// <summary>
    /// Every Warn method follows the same pattern: copy the target's sizeDelta and world position
    /// onto activeArea, then point the arrow at the same position.
    /// </summary>
    public void WarnTapChest()
    {
        string hightLightRectPath = "Canvas/UIParent/MainPage/SubPage/Main_BattlePage/Anchor_Right/BattleChest_0/Contain/Image_Highlight";
        RectTransform rectTran = GameObject.Find(hightLightRectPath).GetComponent<RectTransform>();
        // CalcRectCenter returns the pivot position, so this is the visual center only when the
        // target's pivot is (0.5, 0.5).
        Vector3 worldCenter = CalcRectCenter(rectTran);
        Vector2 cSize = rectTran.sizeDelta;
        // sizeDelta equals the drawn size only when the target's anchors do not stretch; with
        // stretched anchors the rect would end up the wrong size.
        activeArea.sizeDelta = cSize;
        activeArea.position = worldCenter;
        // The arrow parent is rotated 45 degrees and the arrow sits a quarter of the width back
        // from the center; a 200-wide target gives offset -50, and the arrow bounces between -50
        // and -150.
        ShowArrawTween(worldCenter, -cSize.x * 0.25f, 45);
    }

    public void WarnUnlockChest()
    {
        string hightLightRectPath = "Canvas/UIParent/PopPage_UnlockChest/Lock/Button_Ready";
        RectTransform rectTran = GameObject.Find(hightLightRectPath).GetComponent<RectTransform>();
        Vector3 worldCenter = CalcRectCenter(rectTran);
        Vector2 cSize = rectTran.sizeDelta;
        activeArea.sizeDelta = cSize;
        activeArea.position = worldCenter;
        // At 270 degrees the arrow's local x axis points vertically, so the offset is taken from
        // the height: a 120-high button gives -30.
        ShowArrawTween(worldCenter, -cSize.y * 0.25f, 270);
    }

    /// <summary>
    /// Highlights the same chest rect with the same arrow as WarnTapChest.
    /// </summary>
    public void WarnOpenChest()
    {
        string hightLightRectPath = "Canvas/UIParent/MainPage/SubPage/Main_BattlePage/Anchor_Right/BattleChest_0/Contain/Image_Highlight";
        RectTransform rectTran = GameObject.Find(hightLightRectPath).GetComponent<RectTransform>();
        Vector3 worldCenter = CalcRectCenter(rectTran);
        Vector2 cSize = rectTran.sizeDelta;
        activeArea.sizeDelta = cSize;
        activeArea.position = worldCenter;
        ShowArrawTween(worldCenter, -cSize.x * 0.25f, 45);
    }

    public void WarnEnterGarage()
    {
        string hightLightRectPath = "Canvas/UIParent/MainPage/Grid_Toggles/Garage";
        RectTransform rectTran = GameObject.Find(hightLightRectPath).GetComponent<RectTransform>();
        Vector3 worldCenter = CalcRectCenter(rectTran);
        Vector2 cSize = rectTran.sizeDelta;
        activeArea.sizeDelta = cSize;
        activeArea.position = worldCenter;
        ShowArrawTween(worldCenter, -cSize.y * 0.25f, 270);
    }

    public void WarnTapBasicTank()
    {
        // Runs on the Invoker singleton's coroutine runner, since this class is not a
        // MonoBehaviour; the scroll view below is locked at once, while the highlight waits for
        // the page to finish building.
        MonoSingletonAC<Invoker>.Inst.StartCoroutine(IE_WarnTapBasicTank());
        string viewRectPath = "Canvas/UIParent/MainPage/SubPage/Main_GaragePage/SubPage/Garage_TankPage/Scroll View";
        ScrollRect sr = GameObject.Find(viewRectPath).GetComponent<ScrollRect>();
        sr.vertical = false;
    }

    private IEnumerator IE_WarnTapBasicTank()
    {
        while (true)
        {
            // Polls once per frame with no limit until the page exists and reports IsFinishInit,
            // then highlights once and exits.
            yield return Yielders.EndOfFrame;
            Garage_TankPage garage_TankPage = PageMgr.GetPage("Garage_TankPage").GetComponent<Garage_TankPage>();
            if (garage_TankPage != null && garage_TankPage.IsFinishInit)
            {
                string parentPath = "Canvas/UIParent/MainPage/SubPage/Main_GaragePage/SubPage/Garage_TankPage/Scroll View/Viewport/Content";
                Transform contentTran = GameObject.Find(parentPath).GetComponent<Transform>();
                // The last child of Content is the item highlighted; an empty Content makes
                // GetChild(-1) throw.
                Transform tankItem = contentTran.GetChild(contentTran.childCount - 1);
                RectTransform tmpRect = tankItem.GetComponent<RectTransform>();
                Vector3 worldCenter = CalcRectCenter(tmpRect);
                Vector2 cSize = tmpRect.sizeDelta;
                activeArea.sizeDelta = cSize;
                activeArea.position = worldCenter;

                ShowArrawTween(worldCenter, -cSize.x * 0.25f, 45);

                break;
            }
        }
    }

    public void WarnEnterTankUpgrade()
    {
        // Uses the same last tank item as IE_WarnTapBasicTank, then finds the upgrade button by a
        // path relative to that item.
        string parentPath = "Canvas/UIParent/MainPage/SubPage/Main_GaragePage/SubPage/Garage_TankPage/Scroll View/Viewport/Content";
        Transform contentTran = GameObject.Find(parentPath).GetComponent<Transform>();
        Transform tankItem = contentTran.GetChild(contentTran.childCount - 1);
        string hightLightRectPath = "PlaceHold/Selected/Buttons/OwnYes/Button_Upgrade";
        RectTransform rectTran = tankItem.Find(hightLightRectPath).GetComponent<RectTransform>();
        Vector3 worldCenter = CalcRectCenter(rectTran);
        Vector2 cSize = rectTran.sizeDelta;
        activeArea.sizeDelta = cSize;
        activeArea.position = worldCenter;

        // Uses a smaller offset than the other Warn methods: a 160-wide button gives -16, so the
        // arrow bounces between -16 and -116.
        ShowArrawTween(worldCenter, -cSize.x * 0.1f, 45);
    }

    public void WarnUpgradeTank()
    {
        string hightLightRectPath = "Canvas/UIParent/PopPage_TankUpgrade/Button_Upgrade";
        RectTransform rectTran = GameObject.Find(hightLightRectPath).GetComponent<RectTransform>();
        Vector3 worldCenter = CalcRectCenter(rectTran);
        Vector2 cSize = rectTran.sizeDelta;
        activeArea.sizeDelta = cSize;
        activeArea.position = worldCenter;

        ShowArrawTween(worldCenter, -cSize.y * 0.25f, 270);
    }

    public void WarnClosePageTankUpgrade()
    {
        string hightLightRectPath = "Canvas/UIParent/PopPage_TankUpgrade/PopWindow_B/Button_Close";
        RectTransform rectTran = GameObject.Find(hightLightRectPath).GetComponent<RectTransform>();
        Vector3 worldCenter = CalcRectCenter(rectTran);
        Vector2 cSize = rectTran.sizeDelta;
        activeArea.sizeDelta = cSize;
        activeArea.position = worldCenter;

        ShowArrawTween(worldCenter, -cSize.x * 0.25f, 45);
    }

    public void WarnEnterSubassembly()
    {
        string hightLightRectPath = "Canvas/UIParent/MainPage/SubPage/Main_GaragePage/BasePage/Right/Grid_Btns/Button_Subassembly";
        RectTransform rectTran = GameObject.Find(hightLightRectPath).GetComponent<RectTransform>();
        Vector3 worldCenter = CalcRectCenter(rectTran);
        Vector2 cSize = rectTran.sizeDelta;
        activeArea.sizeDelta = cSize;
        activeArea.position = worldCenter;

        ShowArrawTween(worldCenter, -cSize.x * 0.25f, 45);
    }

    public void WarnTapWeapon()
    {
        string hightLightRectPath = "Canvas/UIParent/MainPage/SubPage/Main_GaragePage/SubPage/Garage_SubassemblyPage/Scroll View/Viewport/Content/SubassemblyItem_0/MainModule";
        RectTransform rectTran = GameObject.Find(hightLightRectPath).GetComponent<RectTransform>();
        Vector3 worldCenter = CalcRectCenter(rectTran);
        Vector2 cSize = rectTran.sizeDelta;
        activeArea.sizeDelta = cSize;
        activeArea.position = worldCenter;

        // Angle 0 leaves the arrow parent unrotated.
        ShowArrawTween(worldCenter, -cSize.x * 0.25f, 0);

        string viewRectPath = "Canvas/UIParent/MainPage/SubPage/Main_GaragePage/SubPage/Garage_SubassemblyPage/Scroll View";
        // Stops vertical scrolling so the highlighted item stays under the active area;
        // RestoreModifiedUI turns it back on.
        GameObject.Find(viewRectPath).GetComponent<ScrollRect>().vertical = false;
    }

    public void WarnTapUpgradeWeapon()
    {
        string hightLightRectPath = "Canvas/UIParent/PopPage_UpgradeSubassembly/Button";
        RectTransform rectTran = GameObject.Find(hightLightRectPath).GetComponent<RectTransform>();
        Vector3 worldCenter = CalcRectCenter(rectTran);
        Vector2 cSize = rectTran.sizeDelta;
        activeArea.sizeDelta = cSize;
        activeArea.position = worldCenter;

        ShowArrawTween(worldCenter, -cSize.y * 0.25f, 270);
    }

    public void WarnClosePageUpgradeSubassembly()
    {
        string hightLightRectPath = "Canvas/UIParent/PopPage_UpgradeSubassembly/PopWindow_B/Button_Close";
        RectTransform rectTran = GameObject.Find(hightLightRectPath).GetComponent<RectTransform>();
        Vector3 worldCenter = CalcRectCenter(rectTran);
        Vector2 cSize = rectTran.sizeDelta;
        activeArea.sizeDelta = cSize;
        activeArea.position = worldCenter;

        ShowArrawTween(worldCenter, -cSize.x * 0.25f, 45);
    }

    public void WarnEnterBattlePage()
    {
        string hightLightRectPath = "Canvas/UIParent/MainPage/Grid_Toggles/Battle";
        RectTransform rectTran = GameObject.Find(hightLightRectPath).GetComponent<RectTransform>();
        Vector3 worldCenter = CalcRectCenter(rectTran);
        Vector2 cSize = rectTran.sizeDelta;
        activeArea.sizeDelta = cSize;
        activeArea.position = worldCenter;
        ShowArrawTween(worldCenter, -cSize.y * 0.25f, 270);
    }

    public void WarnStartBattle()
    {
        string hightLightRectPath = "Canvas/UIParent/MainPage/SubPage/Main_BattlePage/Button_Battle";
        RectTransform rectTran = GameObject.Find(hightLightRectPath).GetComponent<RectTransform>();
        Vector3 worldCenter = CalcRectCenter(rectTran);
        Vector2 cSize = rectTran.sizeDelta;
        activeArea.sizeDelta = cSize;
        activeArea.position = worldCenter;
        ShowArrawTween(worldCenter, -cSize.y * 0.25f, 270);

        string buttonGolPath = "Canvas/UIParent/MainPage/SubPage/Main_BattlePage/Button_Battle/Stamina";
        // Disables the CustomButton on the Stamina child while the battle button is highlighted;
        // RestoreModifiedUI re-enables it.
        GameObject.Find(buttonGolPath).GetComponent<CustomButton>().enabled = false;
    }

    /// <summary>
    /// Each block checks for null because Find skips inactive objects and the page may be hidden. A
    /// missing object therefore skips only its own restore step.
    /// </summary>
    public void RestoreModifiedUI()
    {
        string buttonGolPath = "Canvas/UIParent/MainPage/SubPage/Main_BattlePage/Button_Battle/Stamina";
        GameObject obj = GameObject.Find(buttonGolPath);
        if(obj != null)
        {
            CustomButton cbtn = GameObject.Find(buttonGolPath).GetComponent<CustomButton>();
            if (cbtn != null)
                cbtn.enabled = true;
        }

        string viewRectPath = "Canvas/UIParent/MainPage/SubPage/Main_GaragePage/SubPage/Garage_SubassemblyPage/Scroll View";
        obj = GameObject.Find(viewRectPath);
        if(obj != null)
        {
            ScrollRect sr = obj.GetComponent<ScrollRect>();
            if (sr != null)
                sr.vertical = true;
        }

        viewRectPath = "Canvas/UIParent/MainPage/SubPage/Main_GaragePage/SubPage/Garage_TankPage/Scroll View";
        obj = GameObject.Find(viewRectPath);
        if(obj != null)
        {
            ScrollRect sr = obj.GetComponent<ScrollRect>();
            if (sr != null)
                sr.vertical = true;
        }
    }

    private Vector3 CalcRectCenter(RectTransform tmpRect)
    {
        return tmpRect.position;
    }

    /// <summary>
    /// DOKill comes first so that repeated calls do not stack arrow tweens. The parent carries the
    /// rotation and position, so the child's x offset runs along the direction the arrow points.
    /// The tween moves anchored x from offset to offset - 100 over 0.618 s and back, looping
    /// without end.
    /// </summary>
    private void ShowArrawTween(Vector3 center, float offset, int angle)
    {
        //kill the old one
        guideArrow.DOKill();

        arrowParent.gameObject.SetActive(true);
        arrowParent.localEulerAngles = new Vector3(0, 0, angle);
        arrowParent.position = center;
        guideArrow.localPosition = new Vector3(offset, 0, 0);
        guideArrow.DOAnchorPosX(offset - 100, 0.618f).SetLoops(-1, LoopType.Yoyo);
        // Clears any rotation on the arrow itself, so its direction comes only from the parent's
        // angle.
        guideArrow.localRotation = Quaternion.Euler(0, 0, 0);
    }

    public bool IsActive_Main_GaragePage()
    {
        string pageMain_Garage = "Canvas/UIParent/MainPage/SubPage/Main_GaragePage";
        return IsPageActive(pageMain_Garage);
    }

    public bool IsActive_Garage_SubassemblyPage()
    {
        string pageGarage_Subassembly = "Canvas/UIParent/MainPage/SubPage/Main_GaragePage/SubPage/Garage_SubassemblyPage";
        return IsPageActive(pageGarage_Subassembly);
    }

    /// <summary>
    /// False when the object is missing, and that includes any object inside an inactive hierarchy,
    /// because Find cannot see those.
    /// </summary>
    private bool IsPageActive(string objPath)
    {
        GameObject obj = GameObject.Find(objPath);
        if (obj != null && obj.activeSelf)
            return true;

        return false;
    }

    public void HideArrawTween()
    {
        // Deactivating the parent hides the arrow, and DOKill stops its endless yoyo tween.
        arrowParent.gameObject.SetActive(false);
        //kill the old guideArrow's anim
        guideArrow.DOKill();
    }

    public void HideActiveArea()
    {
        // Shrinks the active area to zero size and leaves its position unchanged.
        activeArea.sizeDelta = Vector2.zero;
    }

    public void OpenActiveArea()
    {
        activeArea.transform.localPosition = Vector3.zero;
        // Centers the rect on its parent and makes it 3000 units on each side.
        activeArea.sizeDelta = Vector2.one * 3000;
    }

    private void AddListener() { }

    private void RemoveListener() { }

    /// <summary>
    /// A label enters from y -30, rests at y 0 and leaves upward to y 40; the scale goes from 0.7
    /// when hidden to 1 when shown.
    /// </summary>
    private static Vector2 TxtMsgFromPos = new Vector2(0, -30);
    private static Vector2 TxtMsgStandPos = new Vector2(0, 0);
    private static Vector2 TxtMsgToPos = new Vector2(0, 40);

    private static Vector3 TxtMsgFromScale = new Vector3(0.7f, 0.7f, 1f);
    private static Vector3 TxtMsgStandScale = new Vector3(1f, 1f, 1f);

    /// <summary>
    /// Bar anchored positions: y -60 when shown, y 98 when hidden.
    /// </summary>
    private static Vector2 DisplayMsgAnchorPos = new Vector2(0f, -60.0f);
    private static Vector2 HidenMsgAnchorPos = new Vector2(0f, 98.0f);

    public void DisplayGuideMsg(string msg, bool doTxtTween, float sustain)
    {
        // Kills any running bar slide and cancels a pending auto-hide, so a hide timer from an
        // earlier message cannot hide this one.
        msgAnchor.DOKill();
        if(delayingInvokeEventId > 0)
            Invoker.Inst.CancelInvokeEvent(delayingInvokeEventId);

        // Slides the bar to the shown position over 0.5 s. When sustain is above 0, HideGuideMsg
        // is scheduled that many seconds later; sustain 0 or below keeps the bar shown until
        // HideGuideMsg is called.
        DOTween.To(() =>
        {
            return msgAnchor.anchoredPosition;
        }, (v) =>
        {
            msgAnchor.anchoredPosition = v;
        }, DisplayMsgAnchorPos, 0.5f).SetEase(Ease.OutExpo).SetTarget(msgAnchor).OnStepComplete(()=> {
            if (sustain > 0)
                delayingInvokeEventId = Invoker.Inst.InvokeDelay(HideGuideMsg, sustain);
        });

        // Alternates the two labels: -1 becomes 0 (A), then 1 (B), then 0 (A), and so on.
        activeTextMsgIdx++;
        activeTextMsgIdx %= 2;
        Text newTxt = activeTextMsgIdx == 0 ? textMsgA : textMsgB;
        Text oldTxt = activeTextMsgIdx == 0 ? textMsgB : textMsgA;

        // The outgoing label is dismissed before the new text arrives, so the two animate at the
        // same time on separate labels.
        DismissTextMsg(oldTxt, doTxtTween);
        BringinTextMsg(newTxt, msg, doTxtTween);
    }

    public void HideGuideMsg()
    {
        // SetTarget(msgAnchor) lets msgAnchor.DOKill in DisplayGuideMsg stop this slide when a new
        // message arrives mid-hide.
        DOTween.To(() =>
        {
            return msgAnchor.anchoredPosition;
        }, (v) =>
        {
            msgAnchor.anchoredPosition = v;
        }, HidenMsgAnchorPos, 0.5f).SetEase(Ease.OutExpo).SetTarget(msgAnchor);
    }

    private void DismissTextMsg(Text text, bool doTween)
    {
        // Stops any fade still running on this label before the new one starts.
        text.DOKill();
        Color c = text.color;
        // With tweening on, the label rises to y 40, shrinks to 0.7 and fades to alpha 0 over 0.5
        // s; otherwise it jumps straight to that end state.
        if (doTween)
        {
            text.rectTransform.DOAnchorPos(TxtMsgToPos, 0.5f).SetEase(Ease.InOutQuad);
            text.rectTransform.DOScale(TxtMsgFromScale, 0.5f).SetEase(Ease.InOutQuad);
            text.DOFade(0f, 0.5f).SetEase(Ease.InOutQuad);
        }
        else
        {
            c.a = 0;
            text.color = c;
            text.rectTransform.anchoredPosition = TxtMsgToPos;
            text.rectTransform.localScale = TxtMsgFromScale;
        }
    }

    private void BringinTextMsg(Text text, string msg, bool doTween)
    {
        text.DOKill();
        Color c = text.color;
        if (doTween)
        {
            // The color is written back unchanged, so the fade below starts from whatever alpha
            // the label has, usually 0 after an earlier dismissal.
            text.color = c;
            text.text = msg;
            // The label is snapped to y -30 at scale 0.7 first, then eased to y 0 and scale 1 over
            // 0.5 s while fading to alpha 1.
            text.rectTransform.anchoredPosition = TxtMsgFromPos;
            text.rectTransform.DOAnchorPos(TxtMsgStandPos, 0.5f).SetEase(Ease.InOutQuad);
            text.rectTransform.localScale = TxtMsgFromScale;
            text.rectTransform.DOScale(TxtMsgStandScale, 0.5f).SetEase(Ease.InOutQuad);
            text.DOFade(1f, 0.5f).SetEase(Ease.InOutQuad);
        }
        else
        {
            // Without tweening the label is set fully opaque, at rest position and full scale, in
            // a single step.
            c.a = 1f;
            text.color = c;
            text.text = msg;
            text.rectTransform.anchoredPosition = TxtMsgStandPos;
            text.rectTransform.localScale = TxtMsgStandScale;
        }
    }
}
