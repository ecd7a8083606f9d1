/*
 * Picks whether a binding's initial value comes from model or view.
 */
namespace UIBinding
{
	public enum BindingInitialValue
	{
		TakeFromModel,
		TakeFromView
	}
}
