/*
 * Runs a chest-opening popup. When the page is brought in, it reads the chest id and optional
 * callbacks from Param, sets the base and chest images, stamps the request time and replays three
 * named DOTween tweens. A UserProfileUpdate message sets gotResponse, but only while the component
 * is enabled. Each tap then hides the page once 10 seconds pass without a response, is ignored
 * while a request is running, or, after the response, takes rewards from the callback and passes
 * them to PopPage_Chest_Include. OnDismiss removes the keys it read.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PopPage_Chest_Open : AbstractPage
{
    private UIBinding.Property<string> _privateChestIconProperty = new UIBinding.Property<string>();
    public string ChestIcon
    {
        get
        {
            return this._privateChestIconProperty.GetValue();
        }
        set
        {
            this._privateChestIconProperty.SetValue(value);
        }
    }
    private readonly UIBinding.BoolProperty _privateTipActiveProperty = new UIBinding.BoolProperty();
    public bool TipActive
    {
        get
        {
            return this._privateTipActiveProperty.GetValue();
        }
        set
        {
            this._privateTipActiveProperty.SetValue(value);
        }
    }

    /// <summary>
    /// requestTime and gotResponse are reset together in OnBringIn, and only when Param holds
    /// chestId.
    /// </summary>
    private float requestTime;
    private bool gotResponse;
    /// <summary>
    /// Seconds, compared with Time.time minus requestTime: a request stamped at 3.0 and a tap at
    /// 13.5 gives 10.5, which is over 10, so the page hides.
    /// </summary>
    private static int MaxWaitRequestSec = 10;
    private System.Action onShow;
    private GetChestContentCallback callChestContent;
    private int chestId;

    private void OnUserProfileUpdate()
    {
        this.gotResponse = true;  
    }

    private void OnEnable()
    {
        Messenger.AddListener("UserProfileUpdate", this.OnUserProfileUpdate);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("UserProfileUpdate", this.OnUserProfileUpdate);
    }
    
    public UnityEngine.ParticleSystem[] particleSystems;
    private readonly UIBinding.Property<string> _privateChestBaseProperty = new UIBinding.Property<string>();
    public string ChestBase
    {
        get
        {
            return this._privateChestBaseProperty.GetValue();
        }
        set
        {
            this._privateChestBaseProperty.SetValue(value);
        }
    }
    private readonly UIBinding.BoolProperty _privateActiveBaseProperty = new UIBinding.BoolProperty();
    public bool ActiveBase
    {
        get
        {
            return this._privateActiveBaseProperty.GetValue();
        }
        set
        {
            this._privateActiveBaseProperty.SetValue(value);
        }
    }


    public override void OnCreate()
    {
    }

    public override void OnBringIn()
    {
        this.SetTipActive(false);
        if(Param.ContainsKey("chestId"))
        {
            this.chestId = (int)Param["chestId"];
            // Both callbacks are cleared before being read, so a callback from an earlier showing
            // does not survive when the new Param lacks that key.
            this.onShow = null;
            this.callChestContent = null;
            if(Param.ContainsKey("onShow"))
            {
                this.onShow = (System.Action)Param["onShow"];
            }

            if(Param.ContainsKey("callChestContent"))
            {
                this.callChestContent = (GetChestContentCallback)Param["callChestContent"];
            }
            if(this.onShow != null)
            {
                // onShow runs before the images are set and before requestTime is stamped.
                onShow();
            }

            string chestBase = UIDataUtils.GetChestBase(this.chestId);
            // A null or empty base turns the base off and leaves ChestBase holding its previous
            // value.
            if (string.IsNullOrEmpty(chestBase))
            {
                this.ActiveBase = false;
            }
            else
            {
                this.ActiveBase = true;
                this.ChestBase = chestBase;
            }
            this.ChestIcon = UIDataUtils.GetBigChest(this.chestId);
            this.requestTime = Time.time;
            this.gotResponse = false;
        }
        // OpenChest runs even without a chestId, replaying the tweens over whatever state the page
        // already had.
        this.OpenChest();
    }

    public override void OnDismiss()
    {
        base.OnDismiss();

        if (this.Param.ContainsKey("chestId"))
        {
            this.Param.Remove("chestId");
        }

        if (this.Param.ContainsKey("onShow"))
        {
            this.Param.Remove("onShow");
        }

        if (this.Param.ContainsKey("callChestContent"))
        {
            this.Param.Remove("callChestContent");
        }
    }

    public void OnTapChest()
    {
        // Execution continues after Hide, and with gotResponse still false, the reward branch
        // below does nothing.
        if (!this.gotResponse && (Time.time - this.requestTime) > MaxWaitRequestSec)
        {
            Debugger.LogWarning("获取服务端回调超时,关闭界面!");
            this.Hide();
        }

        if (Request.Inst.Running)
        {
            Debugger.Log("正在交互中!");
            return;
        }

        if (this.gotResponse)
        {
            // With no callback the list is empty, so the page just hides without showing a reward
            // page.
            List<RewardContentItem> rewardContent = this.callChestContent != null ? this.callChestContent() : new List<RewardContentItem>();

            if (rewardContent.Count > 0)
            {
                // handle is read from Param before Hide so it can be passed on to the reward page.
                System.Action handle = this.Param.ContainsKey("handle") ? (System.Action)this.Param["handle"] : null;
                // The page is popped from the popup stack only when it is the current popup, and
                // this happens before the reward page is pushed.
                if (PageCaches.InstAC.CurrentPopPage == this)
                {
                    PageCaches.InstAC.PopPopPageFromStack(this);
                }
                PageMgr.ShowPopPage("PopPage_Chest_Include", PageParam.Hash("rewardContent", rewardContent, "handle", handle));
                this.Hide();
            }
            else
            {
                this.Hide();
            }
        }
    }

    public void SetTipActive(bool active)
    {
        this.TipActive = active;
    }
    
    public void OpenChest()
    {
        // Rewind returns each tween to its start, and Restart with true replays it including its
        // delay, so every showing starts the animation from the beginning.
        DG.Tweening.DOTween.Rewind("ChestOpenLocalMove");
        DG.Tweening.DOTween.Rewind("ChestOpenScale");
        DG.Tweening.DOTween.Rewind("ChestOpenRotate");

        DG.Tweening.DOTween.Restart("ChestOpenLocalMove", true);
        DG.Tweening.DOTween.Restart("ChestOpenScale", true);
        DG.Tweening.DOTween.Restart("ChestOpenRotate", true);
    }
    
    public void PlayAudioClip_Move()
    {
        AudioHelper.PlayUIClip("ChestDown");
    }
}
