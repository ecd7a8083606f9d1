/*
 * Shows a popup listing the rewards of a chest. OnBringIn takes the reward list and an optional
 * callback from Param. RefreshData turns each reward into a ChestBalanceItemModel in BalanceList.
 * A coroutine then waits 0.5 s and starts the tween sequence. Until that delay ends, OnTapClose
 * ignores taps. After the sequence finishes, a tap hides the page and runs the callback once.
 * allChestItems is static, so every instance shares the last list passed in.
 */
using UnityEngine;
using UIBinding;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Data;
using DG.Tweening;
using System;


public class PopPage_Chest_Balance : AbstractPage
{
    private static List<RewardContentItem> allChestItems = new List<RewardContentItem>();
    Action lastHandle;

    public UIBinding.Collection<ChestBalanceItemModel> BalanceList { get { return _privateBalanceList; } }
    private readonly UIBinding.Collection<ChestBalanceItemModel> _privateBalanceList = new UIBinding.Collection<ChestBalanceItemModel>();
    public DOTweenSequence dOTweenSequence;
    public float timeScale = 2f;
    private Coroutine coroutine;

    private void RefreshData()
    {
        // Clearing first means each refresh shows only the current list.
        BalanceList.Clear();
        ChestBalanceItemModel itemModel;
        for (int j = 0; j < allChestItems.Count; j++)
        {
            RewardContentItem rewardContentItem = allChestItems[j];
            itemModel = new ChestBalanceItemModel();
            // A k1 value that matches no case still adds a model with default fields.
            switch (rewardContentItem.k1)
            {
                case "JB":
                    itemModel.IsBp = false;
                    itemModel.Icon = "IAP_Gold_1";
                    itemModel.Num = "x" + rewardContentItem.amount.ToString();
                    itemModel.IconSize = Vector3.one * 0.75f;
                    break;
                case "ZS":
                    itemModel.IsBp = false;
                    itemModel.Icon = "IAP_1";
                    itemModel.Num = "x" + rewardContentItem.amount.ToString();
                    itemModel.IconSize = Vector3.one * 0.75f;
                    break;
                case "LJ":
                    itemModel.IsBp = false;
                    itemModel.Icon = "IAP_Part";
                    itemModel.Num = "x" + rewardContentItem.amount.ToString();
                    itemModel.IconSize = Vector3.one * 0.75f;
                    break;
                case "LT":
                    // k2 must be an integer tank id, or int.Parse throws a FormatException.
                    int tankId = int.Parse(rewardContentItem.k2);
                    TankRarity rarity = MonoSingleton<TankInfoManager>.Inst.GetTankRarity(tankId);
                    itemModel.IsBp = true;
                    itemModel.BpBottom = UIDataUtils.GetTankBlueprintBottomSpritePath(rarity);
                    itemModel.Icon = UIDataUtils.GetTankBlueprintSpritePath(tankId);
                    itemModel.Num = "x" + rewardContentItem.amount.ToString();
                    // Blueprint icons use a scale of 1.02, while the gold, ZS and part icons use
                    // 0.75.
                    itemModel.IconSize = Vector3.one * 1.02f;
                    break;
            }
            BalanceList.Add(itemModel);
        }


    }

    public override void OnCreate()
    {

    }

    public override void OnBringIn()
    {
        if (Param.ContainsKey("rewardContent"))
        {
            allChestItems = (List<RewardContentItem>)Param["rewardContent"];
            // The callback is optional. Without the key, closing the page only hides it.
            lastHandle = Param.ContainsKey("handle") ? (Action)Param["handle"] : null;
            RefreshData();
            // The coroutine is stored so OnTapClose can tell that the 0.5 s delay has not yet
            // finished.
            coroutine = StartCoroutine(Create());
        }
    }   
    public override void OnDismiss()
    {
        base.OnDismiss();
        // Removes the reward list key from Param when the page is dismissed.
        if (Param.ContainsKey("rewardContent"))
            Param.Remove("rewardContent");
    }

    public IEnumerator Create()
    {
        yield return Yielders.GetWaitForSeconds(0.5f);
        dOTweenSequence.Create();
        // Clearing the field marks the delay as over and lets OnTapClose act.
        coroutine = null;
    }

    public void OnTapClose()
    {
        if (coroutine != null) return;

        // A tap while the sequence is playing speeds it up by timeScale, 2 by default; any other
        // tap closes the dialog.
        if (dOTweenSequence.sequence.IsPlaying())
        {
            dOTweenSequence.sequence.timeScale = timeScale;
        }
        else
        {
            Hide();
            if (lastHandle != null)
            {
                lastHandle();
                // The callback is cleared after it runs, so a second close does not run it again.
                lastHandle = null;
            }
        }
    }

    public void PlayAudio_YouGot()
    {
        AudioHelper.PlayUIClip("YouGot");
    }

    public void PlayAudio_ChestItemDisplay()
    {
        AudioHelper.PlayUIClip("ChestItemDisplay");
    }
}
