/*
 * Declares one callback, OnContextChange, for bindings to react to context changes.
 */
namespace UIBinding
{
	public interface IBinding
	{
		void OnContextChange();
	}
}
