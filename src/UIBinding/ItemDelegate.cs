/*
 * Callback signatures for item events: insert or remove at a position, finished count, selection,
 * clear.
 */
namespace UIBinding
{
    public delegate void ItemInsertDelegate(int position, ItemContext insertedItem);
    public delegate void ItemRemoveDelegate(int position);
    public delegate void ItemFinishedDelegate(int count);
    public delegate void ItemSelectDelegate(ItemContext itemContext);
    public delegate void ItemsClearDelegate();

}
