/*
 * Bundle lifecycle; Bundle.IsLoaded treats Loaded, Created and Error as finished.
 */
namespace BundleCaching
{
	public enum BundleState
	{
		None,
		Loading,
		Loaded,
		Created,
		Error
	}
}
