/*
 * Options: none, uppercase, lowercase, or Custom pinned at value 255.
 */
namespace UIBinding
{
	public enum Modifier
	{
		None,
		ToUppercase,
		ToLowercase,
		Custom = 255
	}
}
