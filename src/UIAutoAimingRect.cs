/*
 * Each LateUpdate, positions and sizes an on-screen box over the auto-aim target. The execution
 * order attribute puts this script last, after other scripts have run. The box is centred on the
 * target's projected position. Its size comes from the screen-space bounding box of the target's
 * world corners, converted to UI units, held to at least 41 by 30, and smoothed toward the new
 * size. The colour shows whether the target is outlined. The box is hidden whenever the tank
 * cannot be controlled or there is no target.
 */
using UnityEngine;
using UGUIExtend;


[DefaultExecutionOrder(int.MaxValue)]
public class UIAutoAimingRect : MonoBehaviour
{
    public AdvancedImage RectImage;

    Vector2 _size;
    Vector2 _newSize;

    private void LateUpdate()
    {
        if (TankConsole.Inst.CanControlTank())
        {
            if (TankConsole.Inst.ViewSystem.AutoAimingTarget != null)
            {
                RectImage.visible = true;
                RectImage.color = TankConsole.Inst.ViewSystem.IsOutlineTank ? ColorExtension.green : ColorExtension.yellow;
                var anchor = ScreenHelper.Inst.ScreenToUISpace(TankConsole.Inst.TankCamera.WorldToScreenPoint(TankConsole.Inst.ViewSystem.AutoAimingTarget.Position));
                RectImage.rectTransform.anchoredPosition = anchor;
                // The extremes start inverted, so the first corner sets both its minimum and its
                // maximum.
                float maxX = float.MinValue;
                float maxY = float.MinValue;
                float minX = float.MaxValue;
                float minY = float.MaxValue;
                foreach (var corner in TankConsole.Inst.ViewSystem.AutoAimingTarget.CornersInWorld)
                {
                    var p = TankConsole.Inst.TankCamera.WorldToScreenPoint(corner);

                    if (p.x < minX)
                    {
                        minX = p.x;
                    }

                    if (p.y < minY)
                    {
                        minY = p.y;
                    }

                    if (p.x > maxX)
                    {
                        maxX = p.x;
                    }

                    if (p.y > maxY)
                    {
                        maxY = p.y;
                    }
                }

                var maxP = ScreenHelper.Inst.ScreenToUISpace(new Vector2(maxX, maxY));
                var minP = ScreenHelper.Inst.ScreenToUISpace(new Vector2(minX, minY));

                // The size is taken from the converted corners, so it is in the same UI units as
                // anchoredPosition.
                var sizeX = Mathf.Abs(maxP.x - minP.x);
                if (sizeX < 41)
                {
                    sizeX = 41;
                }

                var sizeY = Mathf.Abs(maxP.y - minP.y);
                if (sizeY < 30)
                {
                    sizeY = 30;
                }

                _newSize.x = sizeX;
                _newSize.y = sizeY;
                // The box moves halfway to the new size each frame. From (100, 60) toward (140,
                // 80) it goes to (120, 70), then (130, 75). _size is kept while hidden, so when
                // the box reappears it grows from its previous size.
                _size = Vector2.Lerp(_size, _newSize, 0.5f);

                RectImage.rectTransform.sizeDelta = _size;
            }
            else
            {
                RectImage.visible = false;
            }
        }
        else
        {
            RectImage.visible = false;
        }
    }
}
