namespace UIBinding
{
    /// <summary>
    /// One item of a Collection.
    /// </summary>
    public class ItemContext : Context
    {
        /// <summary>
        /// Set while the item is in a collection.
        /// </summary>
        internal Collection ParentCollection;

        /// <summary>
        /// Called by Click with this item.
        /// </summary>
        public ItemSelectDelegate OnItemClick;

        /// <summary>
        /// The item's index in its collection; -1 when it is in none.
        /// </summary>
        public int PositionIndex
        {
            get { return ParentCollection == null ? -1 : ParentCollection.IndexOf(this); }
        }

        /// <summary>
        /// Selects this item in its collection, which raises the collection's OnItemSelect, then
        /// calls OnItemClick.
        /// </summary>
        public virtual void Click()
        {
            if (ParentCollection != null)
            {
                ParentCollection.SelectedItem = this;
            }
            if (OnItemClick != null)
            {
                OnItemClick(this);
            }
        }
    }
}
