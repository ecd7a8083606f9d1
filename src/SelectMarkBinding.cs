/*
 * Moves this marker object under the selected row of Content. A negative bound value hides the
 * marker. Any other value is rounded to a row index, and the marker is reparented there with a
 * fixed sibling index and local position, identity rotation and unit scale.
 */
using UnityEngine;

using UIBinding;

using System;

public class SelectMarkBinding : NumericBinding 
{
	public Transform Content;
	public Vector3 LocalPosition;
	public int SiblingIndex;

    /// <summary>
    /// 当前选中的Row
    /// </summary>
	protected override void ApplyNewValue(Double val)
	{
        if(val < 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
			// Convert.ToInt32 rounds half to even, so 2.5 picks row 2 and 3.5 picks row 4.
			int rowValue = Convert.ToInt32(val);

            Transform rowTransform = Content.GetChild(rowValue);
            if(rowTransform != null)
            {
                transform.SetParent(rowTransform);
                transform.SetSiblingIndex(SiblingIndex);
                transform.localPosition = LocalPosition;
                transform.localRotation = Quaternion.identity;
                transform.localScale = Vector3.one;
            }
        }
	}

    /// <summary>
    /// Lets other code select a row through the same path as a bound value.
    /// </summary>
    public void Refresh(int rowVal)
    {
        Double row = Convert.ToDouble(rowVal);
        ApplyNewValue(row);
    }
}
