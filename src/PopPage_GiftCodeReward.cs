/*
 * Popup listing the rewards from a redeemed gift code. OnBringIn takes a List<RewardContentItem>
 * from Param["rewardContent"] when present, and Refresh writes the name, currency icon and "x"
 * count into up to two GiftCodeModel rows. OnDismiss removes the key so that a later opening
 * without new data does not show the old rewards.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopPage_GiftCodeReward : AbstractPage
{
    private readonly UIBinding.Collection<GiftCodeModel> _privateGiftList = new UIBinding.Collection<GiftCodeModel>();

    #region binding

    public UIBinding.Collection<GiftCodeModel> GiftList
    {
        get
        {
            return this._privateGiftList;
        }
    }

    #endregion

    private List<RewardContentItem> rewardContent;

    /// <summary>
    /// With an empty list nothing is written or removed, so rows from an earlier showing stay
    /// visible.
    /// </summary>
    private void Refresh()
    {
        // Fills at most the first two rows; entries past the second are ignored.
        if (this.rewardContent.Count > 0)
        {
            for (int i = 0; i < Mathf.Min(2, this.rewardContent.Count); i++)
            {
                GiftCodeModel item = UIBinding.UIBindingHelper.GetItem(i, this.GiftList);
                RewardContentItem rewardContentItem = this.rewardContent[i];
                item.RwdName = LocalizeUtils.GetCostName(rewardContentItem.k1);
                item.RwdIcon = UIDataUtils.GetCurrencySprite(rewardContentItem.k1, 0);
                item.RwdCount = $"x{rewardContentItem.amount}";
            }
            // Rows left from an earlier code with more rewards are dropped.
            PageHepler.RemoveMoreoutItem(Mathf.Min(2, this.rewardContent.Count), this.GiftList);
        }
    }


    #region Event callbacks

    public override void OnCreate()
    {
    }

    public override void OnBringIn()
    {
        if (this.Param.ContainsKey("rewardContent"))
        {
            // Without this key, rewardContent keeps its earlier value and Refresh is skipped.
            this.rewardContent = (List<RewardContentItem>)this.Param["rewardContent"];
            this.Refresh();
        }
    }

    public override void OnDismiss()
    {
        if (this.Param.ContainsKey("rewardContent"))
        {
            this.Param.Remove("rewardContent");
        }
        base.OnDismiss();
    }
    public void OnTapConfirm()
    {
        this.Hide();
    }

    #endregion
}
