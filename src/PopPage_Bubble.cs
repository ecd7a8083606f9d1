/*
 * Shows a pop-up bubble next to the UI object that was selected when the page was refreshed. The
 * bubble holds either chest details (BubbleType 1) or a donation request (BubbleType 2). OnRefresh
 * toggles it: refreshing again from the same selected object hides it, while a different object
 * reads direction, offset, fill direction and type from Param, sets up the model, and places the
 * bubble one frame later. The canvas group is transparent after creation and after dismissal until
 * placement sets alpha to 1. While shown, a one-second loop re-runs the donation setup, and a
 * click or touch that leaves another object selected hides the page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PopPage_Bubble : AbstractPage<PopPage_Chest_BubbleModel>
{
    /// <summary>
    /// Each entry holds the arrow's anchor x and y and its z rotation in degrees, indexed by
    /// PageHepler.GetIntPos of the side chosen for the bubble; for example, entry 0 anchors the
    /// arrow at the right middle edge (1, 0.5), rotated 180 degrees.
    /// </summary>
    private static readonly List<Vector3> Anchors_ZRotation = new List<Vector3>
    {
        new Vector3(1,0.5f,180),
        new Vector3(0.5f,0,90),
        new Vector3(0,0.5f,0),
        new Vector3(0.5f,1,-90)
    };

    public RectTransform rect;
    public RectTransform layout;
    public RectTransform arrow;
    public CanvasGroup canvasG;
    
    
    /// <summary>
    /// Rect of the object that opened the bubble, passed to CalculationBubble as the target to
    /// place beside.
    /// </summary>
    Rect current;

    /// <summary>
    /// The object that opened the bubble, compared with the current selection to decide between
    /// re-showing and hiding.
    /// </summary>
    private GameObject _lastBubbleGo;

    Direction dir = Direction.Top;
    Vector2 offset = Vector2.zero;

    /// <summary>
    /// Unlike dir and offset, this is only overwritten when Param has FillDir, so a value from an
    /// earlier refresh carries over.
    /// </summary>
    Direction fillDir = Direction.Top;
    
    

    public override void OnBringIn()
    {
    }
    public override void OnCreate()
    {
        StandardModel.DonationBubble = new DonationBubble();
        this.canvasG.alpha = 0;

    }


    public override void OnDismiss()
    {
        this.StopAllCoroutines();
    }
    public override void OnFinishDismiss()
    {
        this.canvasG.alpha = 0;
        this._lastBubbleGo = null;
    }
    public override void OnRefresh()
    {
        // Stops the pending placement and the running one-second loop, so a new Refresh does not
        // stack a second UpdateSec loop.
        this.StopAllCoroutines();
        var go = EventSystem.current.currentSelectedGameObject;

        if (this._lastBubbleGo != go)
        {
            this._lastBubbleGo = go;
            this.Refresh();
        }
        else
        {
            this.Hide();
        }
    }


    private void Refresh()
    {
        if (this.Param.ContainsKey("Dir"))
        {
            dir = (Direction)this.Param["Dir"];
        }
        else
        {
            dir = Direction.Auto;
        }
        if (this.Param.ContainsKey("Offset"))
        {
            offset = (Vector2)this.Param["Offset"];
        }
        else
        {
            offset = Vector2.zero;
        }

        if (this.Param.ContainsKey("FillDir"))
        {
            fillDir = (Direction)this.Param["FillDir"];
        }

        // BubbleType is required; the cast throws if the key is absent.
        this.StandardModel.BubbleType = (int)this.Param["BubbleType"];

        this.RefreshDonationRequest();
        this.RefreshChestBubble();
        this.AfterRefresh();
    }
    private void AfterRefresh()
    {
        this.UpdateClickGo();
        this.StartCoroutine(Calculation(dir, offset));
        this.StartCoroutine(UpdateSec());
    }

    private void RefreshDonationRequest()
    {
        if (StandardModel.BubbleType != 2)
        {
            return;
        }
        StandardModel.DonationBubble.SetUp();
    } 

    private void RefreshChestBubble()
    {
        if (StandardModel.BubbleType != 1)
        {
            return;
        }
        int chestId = -1;
        int leagueLevel = -1;
        if (this.Param.ContainsKey("ChestId"))
        {
            chestId = (int)this.Param["ChestId"];
        }
        else
        {
            // Chest bubbles cannot be built without a chest id.
            throw new Exception("箱子ID不能为空!", new ArgumentNullException());
        }
        if (this.Param.ContainsKey("LeagueLevel"))
        {
            leagueLevel = (int)this.Param["LeagueLevel"];
        }
        else
        {
            // Without an explicit league level, derives it from the player's current medal through
            // the league config.
            int medalId = ProfileMgr.TankMedalProfile.GetMedal();
            leagueLevel = CfgDataCollection.GetLeagueCfgData(true).GetLevel(medalId);
        }
        StandardModel.SetUp(chestId, leagueLevel);
    }

    private void UpdateClickGo()
    {
        // Builds the rect from the object's world position and its local rect size.
        var stkRect =(_lastBubbleGo.transform as RectTransform);
        if (stkRect != null)
            current = new Rect(
                stkRect.position,
                stkRect.rect.size
            );
    }
    IEnumerator Calculation(Direction dir, Vector2 offset)
    {
        // Waits until the end of the frame so the layout has taken its new content's size before
        // it is measured.
        yield return Yielders.EndOfFrame;
        this.CalculationDir(dir, offset);
    }

    IEnumerator UpdateSec()
    {
        while (true)
        {
            if(StandardModel.BubbleType == 2)
            {
                RefreshDonationRequest();
            }
            yield return Yielders.GetWaitForSeconds(1);
        }
    }

    private void CalculationDir(Direction dir, Vector2 offset)
    {
        var bubbleRect = PageHepler.CalculationBubble(this.rect, this.current, this.layout.rect.size, dir, offset,fillDir);
        this.layout.position = bubbleRect.Pos;
        // Keeps the world x and y just applied but forces local z back to 0.
        this.layout.localPosition =  new Vector3(this.layout.localPosition.x, this.layout.localPosition.y, 0);


        //arrow
        this.arrow.anchorMin = arrow.anchorMax = Anchors_ZRotation[PageHepler.GetIntPos(bubbleRect.Dir)];
        this.arrow.pivot = 0.5f * Vector2.one;
        this.arrow.localRotation = Quaternion.Euler(0, 0, Anchors_ZRotation[PageHepler.GetIntPos(bubbleRect.Dir)].z);
        // Pushes the arrow 15 units against the PageHepler.Dir vector of the chosen side.
        this.arrow.anchoredPosition = Vector2.zero - PageHepler.Dir[PageHepler.GetIntPos(bubbleRect.Dir)] * 15;
        this.layout.localScale = Vector3.one;
        this.canvasG.alpha = 1;


    }

    void LateUpdate()
    {
        if (!gameObject.activeInHierarchy)
            return;
        // Any new click or touch counts; if the selection is no longer the opener, including when
        // nothing is selected, the bubble hides.
        if (Input.GetMouseButtonDown(0) || Input.touchCount>0)
        {
            var go = EventSystem.current.currentSelectedGameObject;

            if (this._lastBubbleGo != go)
            {
                this.Hide();
            }
        }
    }
}
