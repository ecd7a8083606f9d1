namespace UIBinding
{
    public static class UIBindingHelper
    {
        /// <summary>
        /// The item at index, adding new items up to index when the collection is shorter, so a
        /// refresh can reuse the items it already has.
        /// </summary>
        public static T GetItem<T>(int index, Collection<T> collection) where T : ItemContext, new()
        {
            while (collection.Count <= index)
            {
                collection.Add(new T());
            }
            return collection.GetItem(index);
        }
    }
}
