using System;
using UnityEngine;

using UIBinding;

/// <summary>
/// Keeps one child per item of the bound collection: each insert instantiates ItemPrefab (loaded
/// through PrefabLoader) at the item's position with an ItemModelView on the item; removes and
/// clears destroy the children.
/// </summary>
public class UGUIItemCollectionBinding : BaseBinding
{
	public static Func<string, GameObject> PrefabLoader;

	public string Path;
	public string ItemPrefab;

	private Collection _collection;

	protected override void Bind()
	{
		_collection = ModelView != null ? ModelView.FindCollection(Path) : null;
		if (_collection != null)
		{
			_collection.OnItemInsert += OnItemInsert;
			_collection.OnItemRemove += OnItemRemove;
			_collection.OnItemsClear += OnItemsClear;
		}
	}

	protected override void Unbind()
	{
		if (_collection != null)
		{
			_collection.OnItemInsert -= OnItemInsert;
			_collection.OnItemRemove -= OnItemRemove;
			_collection.OnItemsClear -= OnItemsClear;
			_collection = null;
		}
	}

	protected override void ApplyInitialValue()
	{
		if (_collection != null)
		{
			for (var i = 0; i < _collection.ItemsCount; i++)
			{
				OnItemInsert(i, _collection.GetBaseItem(i));
			}
		}
	}

	public override void OnContextChange()
	{
		if (_collection != null)
		{
			OnItemsClear();
		}
		base.OnContextChange();
	}

	public virtual void OnItemInsert(int position, ItemContext item)
	{
		var prefab = PrefabLoader != null ? PrefabLoader(ItemPrefab) : null;
		if (prefab == null)
		{
			Debug.LogError("Item prefab " + ItemPrefab + " not found");
			return;
		}
		var go = Instantiate(prefab, transform);
		go.transform.SetSiblingIndex(position);
		var itemModelView = go.GetComponent<ItemModelView>();
		if (itemModelView == null)
		{
			itemModelView = go.AddComponent<ItemModelView>();
		}
		itemModelView.SetContext(item, position);
	}

	public virtual void OnItemRemove(int position)
	{
		if (position < transform.childCount)
		{
			DestroyChild(transform.GetChild(position));
		}
	}

	public virtual void OnItemsClear()
	{
		for (var i = transform.childCount - 1; i >= 0; i--)
		{
			DestroyChild(transform.GetChild(i));
		}
	}

	private static void DestroyChild(Transform child)
	{
		// Detached first, so the positions of the remaining children are right at once.
		child.SetParent(null);
		Destroy(child.gameObject);
	}
}
