/*
 * IAP chest page. On creation it takes the chest entries from ProfileMgr.IAPChestProfile and puts
 * them into the model's collection. Each bring-in and each UserProfileUpdate runs Refresh, which
 * resizes and rewrites that collection from the profile. Clicking an entry opens the chest
 * workflow for its ChestId.
 */
using System;
using UIBinding;
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;

/// <summary>
/// IAPChest页面
/// </summary>
public class Store_IAPChest : AbstractPage<Store_IAPChestModel> {
    # region 事件处理
    /// <summary>
    /// 页面打开时会被调用
    /// </summary>
    public override void OnBringIn()
    {
        Refresh();
        Messenger.AddListener("UserProfileUpdate", Refresh);
    }

    /// <summary>
    /// 页面关闭时会被调用
    /// </summary>
    public override void OnDismiss()
    {
        Messenger.RemoveListener("UserProfileUpdate", Refresh);
    }

    /// <summary>
    /// 页面创建时会被调用
    /// </summary>
    public override void OnCreate()
    {
        var chestList = ProfileMgr.IAPChestProfile.GetAllChest();
        foreach (var chest in chestList)
        {
            // The objects returned by GetAllChest are added to the collection as they are, and
            // each one is wired to Click.
            chest.OnItemClick += Click;
            StandardModel.IAPChest.Add(chest);

        }
    }

    /// <summary>
    /// 设置绑定层数据
    /// </summary>
    /// <param name="item">绑定层级的数据</param>
    /// <param name="dataItem">传入的数据</param>
    public void SetData(IAPChest item, IAPChest dataItem)
    {
        item.ChestId = dataItem.ChestId;
        item.Icon = dataItem.Icon;
        item.Name = dataItem.Name;
        item.Num = dataItem.Num;
        item.RankLevel = dataItem.RankLevel;
    }
    #endregion

    #region 控件响应事件的相关函数

    /// <summary>
    /// 页面点击
    /// </summary>
    /// <param name="obj">点击content</param>
    public void Click(ItemContext obj)
    {
        // Only IAPChest entries are registered for this handler, which is why the cast matches
        // them.
        var vedio = obj as IAPChest;
        PageHepler.Workflow_OpenIAPChest(vedio.ChestId);
    }

    #endregion

    #region 自定义函数
    /// <summary>
    /// Grows the collection to at least GetChestAmount entries and never shrinks it. It then copies
    /// profile data into the first chestList.Count entries and sets Num to 0 on the rest. For
    /// example, with 3 entries, an amount of 5 and 4 listed chests: 2 entries are added, entries 0
    /// to 3 get data, and entry 4 keeps its old fields but shows Num 0.
    /// </summary>
    public void Refresh()
    {
        while (StandardModel.IAPChest.Count < ProfileMgr.IAPChestProfile.GetChestAmount())
        {
            var chest = new IAPChest();
            chest.OnItemClick += Click;
            StandardModel.IAPChest.Add(chest);
        }
        var chestList = ProfileMgr.IAPChestProfile.GetAllChest();
        for (int i = 0; i < StandardModel.IAPChest.Count; i++)
        {
            if (i < chestList.Count)
                SetData(StandardModel.IAPChest.GetItem(i), chestList[i]);
            else
                StandardModel.IAPChest.GetItem(i).Num = 0;
        }
    }

    #endregion
}
