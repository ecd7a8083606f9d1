/*
 * Builds and drives the equipment list for the tank currently in the garage. Refresh reads that
 * tank's turret tree nodes from config and grows the bound EquipList to fit. It hides surplus
 * items and fills each item's icon, name, background and unlock, own and in-use flags from the
 * turret profile. Clicking an unlocked item copies its cost, currency icon, affordability and an
 * equip code into the model; clicking a different item also stores its Sibling in MarkIndex and
 * starts a coroutine that tweens the scroll content until the item sits inside the viewport. While
 * MarkIndex is not -1, Update watches for a quick tap on empty viewport space and clears the mark.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Refit_TankEquipPage : AbstractPage<Refit_TankEquipPageModel>
{
    /// <summary>
    /// Set by Refresh from the garage's current tank; GetCost prices items with it, so prices
    /// follow the tank of the last Refresh.
    /// </summary>
    private int tankId;

    /// <summary>
    /// Cached in OnCreate; Refresh dereferences it, so OnCreate has to run before the first
    /// OnBringIn.
    /// </summary>
    private ITurretProfile turretProfile;
    /// <summary>
    /// Filled lazily by ClickScrollBlank from the parent Canvas and used to test the pointer
    /// against the viewport.
    /// </summary>
    private Camera uiCam;

    public ReverseVerticalLayoutGroup layoutGroup;
    public ScrollRect scrollRect;
    /// <summary>
    /// Bottom padding that ResetBottom and CalculateBottom write back to the layout group.
    /// </summary>
    public int defaultBottom = 10;

    /// <summary>
    /// Press and release times of the last tap on blank viewport space; starting at 0 and 0.6 gives
    /// a gap of 0.6, which is not under 0.5, so no reset fires before a real tap.
    /// </summary>
    private float _clickScrollBlankDownTime;
    private float _clickScrollBlankUpTime = 0.6f;

    /// <summary>
    /// Clears any mark before rebuilding item data, then subscribes; OnDismiss removes the same two
    /// handlers.
    /// </summary>
    public override void OnBringIn()
    {
        ResetBottom();

        Refresh();

        Messenger.AddListener("UserProfileUpdate", UserProfileUpdate_Refresh);
        Messenger.AddListener("SwitchEquip", OnSwitchEquip);
    }

    // Override
    public override void OnCreate()
    {
        turretProfile = ProfileMgr.TurretProfile;

        ResetBottom();
    }

    public override void OnDismiss()
    {
        // Dropping the selection keeps SwitchEquip_Refresh from reselecting an item left over from
        // the page's last showing.
        StandardModel.EquipList.SelectedItem = null;
        ResetBottom();

        Messenger.RemoveListener("UserProfileUpdate", UserProfileUpdate_Refresh);
        Messenger.RemoveListener("SwitchEquip", OnSwitchEquip);
    }

    /// <summary>
    /// Ownership and unlocks may have changed, so items are rebuilt and the mark is cleared rather
    /// than kept.
    /// </summary>
    private void UserProfileUpdate_Refresh()
    {
        Refresh();

        ResetBottom();
    }

    private void OnSwitchEquip()
    {
        SwitchEquip_Refresh();

        AudioHelper.PlayUIClip("SwitchEquip");
    }

    /// <summary>
    /// Reselecting after the refresh recomputes cost and the equip code from the item's updated
    /// IsOwn and IsUse flags.
    /// </summary>
    private void SwitchEquip_Refresh()
    {
        Refresh();

        if (StandardModel.EquipList.SelectedItem != null)
        {
            SetSelected(StandardModel.EquipList.SelectedItem);
        }
    }


    #region Binding Method

    /// <summary>
    /// -1 is the "nothing marked" value that Update checks; ReBuild applies the padding change
    /// straight away.
    /// </summary>
    public void ResetBottom()
    {
        StandardModel.MarkIndex = -1;
        layoutGroup.padding.bottom = defaultBottom;
        layoutGroup.ReBuild();
    }

    /// <summary>
    /// Locked items show a tip and clear the mark without selecting. Clicking the item that is
    /// already marked clears the mark but still selects it. Any other unlocked item becomes the
    /// mark and triggers scroll alignment.
    /// </summary>
    public void OnClickItem(UIBinding.ItemContext itemContext)
    {
        TankEquipItem item = (TankEquipItem)itemContext;

        if (!item.IsUnlock)
        {
            MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("LastPurchase"), Color.white);

            ResetBottom();

            return;
        }

        // Sibling is (count - 1) - index from Refresh; with 5 nodes, item 0 has Sibling 4.
        int newIndex = item.Sibling;

        if (StandardModel.MarkIndex == newIndex)
        {
            ResetBottom();

            SetSelected(itemContext);
        }
        else
        {
            StandardModel.MarkIndex = newIndex;

            // CalculateBottom reads the EventSystem's selected object, so it depends on the
            // clicked item being the one selected at this point.
            StartCoroutine(CalculateBottom());

            SetSelected(itemContext);
        }
    }

    private void SetSelected(UIBinding.ItemContext itemContext)
    {
        TankEquipItem item = (TankEquipItem)itemContext;

        // Refresh sets LayoutElement to false for barrels and true for turrets and armor.
        StandardModel.SelectedType = item.LayoutElement;

        StandardModel.IsOwn = item.IsOwn;
        StandardModel.IsUse = item.IsUse;

        // Equip codes: 0 not owned, 1 owned and in use, 2 owned but not in use, 3 owned armor
        // whatever its use state. For example, an owned barrel that is not active gives 2.
        if (StandardModel.IsOwn)
        {
            if (item.Type != TurretTreeNodeType.Armor)
            {
                StandardModel.IsEquiped = StandardModel.IsUse ? 1 : 2;
            }
            else
            {
                StandardModel.IsEquiped = 3;
            }
        }
        else
        {
            StandardModel.IsEquiped = 0;
        }

        // 计算道具所需花费货币
        Cost cost = GetCost(item);

        StandardModel.CostIcon = UIDataUtils.GetCurrencySprite(cost.CostType);
        StandardModel.CurrencyAmount = cost.Value;

        // For node types other than the three priced ones the cost is 0 JB.
        StandardModel.MoneyEnough = ProfileMgr.PlayerWallet.IsMoneyEnough(cost);
    }

    #endregion


    /// <summary>
    /// Takes the clicked object's "Selected_Mark" child, or the object itself, restores the default
    /// padding and rebuilds. It waits for the end of the frame, measures the item against the
    /// viewport, waits again, then tweens the content's world Y over 0.5 s with OutQuad.
    /// </summary>
    private IEnumerator CalculateBottom()
    {
        RectTransform rt = EventSystem.current.currentSelectedGameObject.transform as RectTransform;
        RectTransform mark = TransformHelper.FindChild(rt, "Selected_Mark") as RectTransform;
        if (mark == null)
        {
            mark = rt;
        }

        Vector3[] worldCorners = new Vector3[4];
        mark.GetWorldCorners(worldCorners);
        // GetWorldCorners returns bottom-left, top-left, top-right, bottom-right, so index 1 is
        // the top edge and index 0 the bottom edge.
        float itemUpInWorld = worldCorners[1].y;
        float itemDownInWorld = worldCorners[0].y;

        float alignLimitUpInWorld = GetAlignLimitUpInWorld();
        float alignLimitDownInWorld = GetAlignLimitDownInWorld();

        // 相当于 OnClickItem
        layoutGroup.padding.bottom = defaultBottom;
        layoutGroup.ReBuild();

        yield return Yielders.EndOfFrame;

        // These readings replace the ones taken before the rebuild; only the values after layout
        // has settled decide the scroll.
        mark.GetWorldCorners(worldCorners);
        itemUpInWorld = worldCorners[1].y;
        itemDownInWorld = worldCorners[0].y;

        alignLimitUpInWorld = GetAlignLimitUpInWorld();
        alignLimitDownInWorld = GetAlignLimitDownInWorld();

        yield return Yielders.EndOfFrame;

        // If the item's bottom lies below the viewport's bottom, the content moves up by the gap;
        // bottom -3 against limit -2 moves the content from y to y + 1.
        if (itemDownInWorld < alignLimitDownInWorld)
        {
            float dur = alignLimitDownInWorld - itemDownInWorld;
            float cur = scrollRect.content.position.y;
            scrollRect.content.DOMoveY(cur + dur, 0.5f).SetEase(Ease.OutQuad).SetAutoKill();
        }

        // The mirror case: a top edge above the viewport's top moves the content down by the
        // overshoot.
        if (itemUpInWorld > alignLimitUpInWorld)
        {
            float dur = itemUpInWorld - alignLimitUpInWorld;
            float cur = scrollRect.content.position.y;
            scrollRect.content.DOMoveY(cur - dur, 0.5f).SetEase(Ease.OutQuad).SetAutoKill();
        }

        layoutGroup.ReBuild();
    }


    /// <summary>
    /// Top edge of the viewport in world space, the upper bound CalculateBottom aligns against.
    /// </summary>
    private float GetAlignLimitUpInWorld()
    {
        Vector3[] worldCorners = new Vector3[4];
        scrollRect.viewport.GetWorldCorners(worldCorners);
        return worldCorners[1].y;
    }


    /// <summary>
    /// Bottom edge of the viewport in world space.
    /// </summary>
    private float GetAlignLimitDownInWorld()
    {
        Vector3[] worldCorners = new Vector3[4];
        scrollRect.viewport.GetWorldCorners(worldCorners);
        return worldCorners[0].y;
    }


    /// <summary>
    /// Bottom edge of the scroll content in world space.
    /// </summary>
    private float GetContentLimitDownInWorld()
    {
        Vector3[] worldCorners = new Vector3[4];
        scrollRect.content.GetWorldCorners(worldCorners);
        return worldCorners[0].y;
    }


    /// <summary>
    /// Looks up the price by node type for the current tankId and item id; any other type costs 0
    /// JB.
    /// </summary>
    private Cost GetCost(TankEquipItem item)
    {
        switch (item.Type)
        {
            case TurretTreeNodeType.Armor:
                return CfgDataCollection.GetTankArmorCfgData().GetArmorPrice(tankId, item.Id);
            case TurretTreeNodeType.Barrel:
                return CfgDataCollection.GetBarrelCfgData().GetBarrelPrice(tankId, item.Id);
            case TurretTreeNodeType.Turret:
                return CfgDataCollection.GetTurretCfgData().GetTurretPrice(tankId, item.Id);
            default:
                return new Cost(CostType.JB, 0);
        }
    }

    private IEnumerator ScrollRectMove()
    {
        // 勿删 解决Layout刷新
        yield return Yielders.EndOfFrame;

        // A normalized position of 0 is the bottom of the content.
        scrollRect.verticalNormalizedPosition = 0;
    }


    /// <summary>
    /// Items are reused across calls: the list only grows, and entries beyond the node count are
    /// hidden instead of removed.
    /// </summary>
    private void Refresh()
    {
        tankId = MonoSingleton<TankGarage>.Inst.CurrentTankId;

        List<TurretTreeNode> nodes = CfgDataCollection.GetTurretCfgData().GetTurretTreeNodes(tankId);

        // When the tank has exactly one turret, turret nodes are removed from the list, so no
        // turret item is shown.
        if (CfgDataCollection.GetTurretCfgData().GetAllTurret(tankId).Count == 1)
        {
            nodes = nodes.Where(itar => itar.NodeType != TurretTreeNodeType.Turret).ToList();
        }

        // 实例化 UI 到空缺位置
        for (int i = StandardModel.EquipList.Count; i < nodes.Count; i++)
        {
            // Each new item routes its click to OnClickItem, which is subscribed once per item
            // when the item is created.
            TankEquipItem item = new TankEquipItem();
            item.OnItemClick += OnClickItem;
            StandardModel.EquipList.Add(item);
        }

        // 刷新 UI
        for (int i = 0; i < StandardModel.EquipList.Count; i++)
        {
            TankEquipItem item = StandardModel.EquipList.GetItem(i);

            // Sibling counts from the end, so the last node gets 0.
            item.Sibling = (nodes.Count - 1) - i;

            // With 6 items and 4 nodes, items 4 and 5 stay in the list but are inactive.
            if (i < nodes.Count)
            {
                item.Active = true;
            }
            else
            {
                item.Active = false;
            }
        }

        // Counts turret nodes seen so far, so the nth turret gets level n for its icon and
        // background; other nodes take the current count for their icon.
        int builtinTurretLevel = 0;

        for (int i = 0; i < nodes.Count; i++)
        {
            TurretTreeNode node = nodes[i];
            if (node.NodeType == TurretTreeNodeType.Turret)
            {
                builtinTurretLevel++;
            }

            TankEquipItem equipItem = StandardModel.EquipList.GetItem(i);

            equipItem.Icon = UIDataUtils.GetEquipIconName(node, builtinTurretLevel);

            equipItem.IsUnlock = turretProfile.IsNodeOpen(tankId, node);

            equipItem.Type = node.NodeType;
            equipItem.Id = node.Id;

            // Each node type takes its background level from a different place: barrels from the
            // configured cannon level, turrets from the running turret count, armor always 0.
            if (node.NodeType == TurretTreeNodeType.Barrel)
            {
                equipItem.IsUse = turretProfile.GetActiveBarrel(tankId) == node.Id;
                equipItem.LayoutElement = false;

                int cfgLevel = CfgDataCollection.GetBarrelCfgData().GetCannonLevel(tankId, node.Id);

                equipItem.BKG = UIDataUtils.GetEquipBottomSprite(node.NodeType, cfgLevel);
                equipItem.Name = LocalizeUtils.GetBarrelName(tankId, node.Id);
                equipItem.IsOwn = turretProfile.IsOwnBarrel(tankId, node.Id);
            }
            else if (node.NodeType == TurretTreeNodeType.Turret)
            {
                equipItem.IsUse = turretProfile.GetActiveTurret(tankId) == node.Id;
                equipItem.LayoutElement = true;
                equipItem.BKG = UIDataUtils.GetEquipBottomSprite(node.NodeType, builtinTurretLevel);
                equipItem.Name = LocalizeUtils.GetTurretName(node.Id);
                equipItem.IsOwn = turretProfile.IsOwnTurret(tankId, node.Id);
            }
            else if (node.NodeType == TurretTreeNodeType.Armor)
            {
                equipItem.IsUse = turretProfile.GetActiveArmor(tankId) == node.Id;
                equipItem.LayoutElement = true;
                equipItem.BKG = UIDataUtils.GetEquipBottomSprite(node.NodeType, 0);
                equipItem.Name = LocalizeUtils.GetArmorName(node.Id);
                equipItem.IsOwn = turretProfile.IsOwnArmor(tankId, node.Id);
            }
        }
    }


    /// <summary>
    /// Returns true only when the pointer is inside the viewport and the EventSystem has no
    /// selected object, which means the tap did not land on an item.
    /// </summary>
    private bool ClickScrollBlank()
    {
        var hitGameObj = EventSystem.current.currentSelectedGameObject;

        if (uiCam == null)
        {
            uiCam = GetComponentInParent<Canvas>().worldCamera;
        }

        var isHitRect = RectTransformUtility.RectangleContainsScreenPoint(scrollRect.viewport, Input.mousePosition, uiCam);
        var isHitItem = true;
        if (hitGameObj == null)
        {
            isHitItem = false;
        }

        return isHitRect && !isHitItem;
    }

    private void Update()
    {
        // Taps are tracked only while an item is marked and no pop page is open.
        if (StandardModel.MarkIndex != -1)
        {
            if (MonoSingleton<PageCaches>.InstAC.AnyPopPageOn()) return;

            if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                if (ClickScrollBlank())
                {
                    _clickScrollBlankDownTime = Time.realtimeSinceStartup;
                }
            }

            if ((Input.GetMouseButtonUp(0)) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
            {
                if (ClickScrollBlank())
                {
                    _clickScrollBlankUpTime = Time.realtimeSinceStartup;
                }
                else
                {
                    // A release outside blank space sets the gap to 0.6 s, so this press cannot
                    // trigger a reset.
                    _clickScrollBlankUpTime = _clickScrollBlankDownTime + 0.6f;
                }
            }

            // A blank press and release less than 0.5 s apart clears the mark; for example, down
            // at 10.0 and up at 10.3 gives 0.3. Moving the release time to 0.6 s after the press
            // then stops a second reset.
            if (_clickScrollBlankUpTime > _clickScrollBlankDownTime && _clickScrollBlankUpTime - _clickScrollBlankDownTime < 0.5F)
            {
                ResetBottom();
                _clickScrollBlankUpTime = _clickScrollBlankDownTime + 0.6f;
            }
        }
    }
}
