/*
 * Moves this transform to the sibling index given by the bound property, cast to int, so 2.7
 * becomes 2.
 */
using UnityEngine;

using UIBinding;

[DisallowMultipleComponent]
public class UGUISiblingBinding : SingleBinding 
{
	
	public override void OnChange()
	{
		if(IgnoreChanges) return;
		
		int sibling = (int)GetTextValue(_property);
		
		ApplyNewValue(sibling);
	}

    private void ApplyNewValue(int sibling)
    {
        transform.SetSiblingIndex(sibling);
    }
}
