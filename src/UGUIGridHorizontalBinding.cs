/*
 * Spreads the first N children of a GridLayoutGroup evenly across this rect's width, where N comes
 * from the bound property. The count is clamped, and each child whose sibling index is N or more
 * is hidden. The grid's left padding and horizontal spacing are then set so each visible cell sits
 * centred in an equal slot.
 */
using UnityEngine;

using UIBinding;

using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(GridLayoutGroup))]
public class UGUIGridHorizontalBinding : SingleBinding 
{

	GridLayoutGroup grid;

	void Awake()
	{
		grid = GetComponent<GridLayoutGroup>();
	}

	public override void OnChange()
	{
		if(IgnoreChanges) return;
		
		int count = (int)GetTextValue(_property);
		
		ApplyNewValue(count);
	}
	
	void ApplyNewValue(int count)
	{
        if(grid != null)
        {
			//至少要展示一个
			count = Mathf.Clamp(count,1, transform.childCount + 1);

			float totalWidth = GetComponent<RectTransform>().rect.width;
			
			// A width of 600 and a count of 3 give 200-wide slots. With cellSize.x of 120, the
			// padding is 40 and the spacing 80.
			float cellWidth = totalWidth / count;

			//在去掉整个GridGroup的padding后,把cell都放到界面中心
			float leftPadding = (cellWidth - grid.cellSize.x) / 2;

			//cell之间的间隔
			float spacing = cellWidth - grid.cellSize.x;

			//先刷新cell状态
			foreach(Transform item in transform)
			{
				int index = item.GetSiblingIndex();
				if(index > count - 1)
				{
					item.gameObject.SetActive(false);
				}
				else
				{
					item.gameObject.SetActive(true);
				}
			}

			//最后刷新整个Grid
			grid.padding.left = Mathf.FloorToInt(leftPadding);
			grid.spacing = new Vector2(spacing, 0);
        }
	}

}
