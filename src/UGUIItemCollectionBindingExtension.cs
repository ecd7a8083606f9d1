/*
 * Reuses existing children when an item is inserted. If a child already sits at the position, it
 * gets an ItemModelView, added if missing, and receives the item context and position. Positions
 * past the last child fall back to the base insert.
 */
using UnityEngine;
using UIBinding;

public class UGUIItemCollectionBindingExtension : UGUIItemCollectionBinding {
	public override void OnItemInsert(int position, ItemContext item)
	{
		int count = transform.childCount;
		if (position < count)
		{
			Transform child = transform.GetChild(position);

			ItemModelView _itemModelView = child.GetComponent<ItemModelView>();
			if (_itemModelView == null)
			{
				_itemModelView = child.gameObject.AddComponent<ItemModelView>();
			}
			if (_itemModelView != null)
			{
				_itemModelView.SetContext(item, position);
			}
		}
		else
		{
			base.OnItemInsert(position, item);
		}
	}
}
