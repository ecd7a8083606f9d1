/*
 * Backs a list of ItemContext items with change events and a single selection. The abstract
 * Collection holds the events, the selection and the helpers that keep each item's
 * ParentCollection in step; Collection<T> owns the typed list and calls those helpers after every
 * change, so bindings see each insert, remove or clear once it has happened.
 */
using System.Collections.Generic;

namespace UIBinding
{
    /// <summary>
    /// Untyped side of a list of item contexts: collection bindings follow its item events, and
    /// ItemContext.Click selects an item here.
    /// </summary>
    public abstract class Collection
    {
        public event ItemInsertDelegate OnItemInsert;
        public event ItemRemoveDelegate OnItemRemove;
        public event ItemsClearDelegate OnItemsClear;
        /// <summary>
        /// Raised when SelectedItem changes to an item; LastSelectedItem still holds the previous
        /// selection while handlers run.
        /// </summary>
        public event ItemSelectDelegate OnItemSelect;

        private ItemContext _selectedItem;

        public ItemContext LastSelectedItem { get; set; }

        public ItemContext SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Setting the item already selected raises nothing.
                if (_selectedItem == value)
                {
                    return;
                }
                _selectedItem = value;
                // Setting null clears the selection without an event and leaves LastSelectedItem
                // unchanged.
                if (value != null)
                {
                    if (OnItemSelect != null)
                    {
                        OnItemSelect(value);
                    }
                    LastSelectedItem = value;
                }
            }
        }

        public abstract int ItemsCount { get; }

        public abstract ItemContext GetBaseItem(int index);

        internal abstract int IndexOf(ItemContext item);

        public abstract void Remove(int index);

        public abstract void Clear();

        protected void ItemInserted(int position, ItemContext item)
        {
            // Marks the item as owned by this collection before any handler runs.
            item.ParentCollection = this;
            if (OnItemInsert != null)
            {
                OnItemInsert(position, item);
            }
        }

        protected void ItemRemoved(int position, ItemContext item)
        {
            // Only cleared when this collection owns the item, so an item already added elsewhere
            // keeps its new owner.
            if (item.ParentCollection == this)
            {
                item.ParentCollection = null;
            }
            // A removed selected item leaves the selection with no OnItemSelect, while
            // LastSelectedItem keeps it.
            if (_selectedItem == item)
            {
                _selectedItem = null;
            }
            if (OnItemRemove != null)
            {
                OnItemRemove(position);
            }
        }

        protected void ItemsCleared()
        {
            // Clearing also empties the selection silently; LastSelectedItem keeps the old item.
            _selectedItem = null;
            if (OnItemsClear != null)
            {
                OnItemsClear();
            }
        }
    }

    public class Collection<T> : Collection where T : ItemContext
    {
        private readonly List<T> _items = new List<T>();

        public int Count
        {
            get { return _items.Count; }
        }

        public override int ItemsCount
        {
            get { return _items.Count; }
        }

        public IEnumerable<T> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Null for an index outside the list.
        /// </summary>
        public T GetItem(int index)
        {
            if (index < 0 || index >= _items.Count)
            {
                return null;
            }
            return _items[index];
        }

        public override ItemContext GetBaseItem(int index)
        {
            return GetItem(index);
        }

        internal override int IndexOf(ItemContext item)
        {
            // An item of another type becomes null through the cast and gives -1, unless the list
            // holds a null.
            return _items.IndexOf(item as T);
        }

        public void Add(T item)
        {
            _items.Add(item);
            ItemInserted(_items.Count - 1, item);
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }

        public override void Remove(int index)
        {
            // Unlike GetItem, a bad index throws from the list here, before any event.
            var item = _items[index];
            _items.RemoveAt(index);
            ItemRemoved(index, item);
        }

        public override void Clear()
        {
            // Detaches every item before the list empties, since ItemsCleared gets no items to
            // detach.
            foreach (var item in _items)
            {
                if (item.ParentCollection == this)
                {
                    item.ParentCollection = null;
                }
            }
            _items.Clear();
            ItemsCleared();
        }
    }
}
