/*
 * Supplies the default screen data: no safe area, a full-screen rect, and an empty safe-area
 * manager resolved from IoCSetup.
 */
using UnityEngine;

namespace ScreenDataProviders
{
	public class ScreenDataProvider
	{
		static ScreenDataProvider()
		{
			Screen.InvalidateScreenSizeCache();
		}

		/// <summary>
		/// The rect captures the native size at construction, after the static constructor has
		/// refreshed the cache.
		/// </summary>
		protected readonly Rect _fullscreenRect = new Rect(0f, 0f, Screen.nativeWidth, Screen.nativeHeight);

		public virtual bool HasSafeArea()
		{
			return false;
		}

		public virtual Rect GetSafeArea()
		{
			return _fullscreenRect;
		}


		public virtual IScreenSafeAreaManager CreateSafeAreaManager()
		{
			return IoCSetup.Resolve<ScreenSafeAreaEmptyManager>();
		}
	}
}
