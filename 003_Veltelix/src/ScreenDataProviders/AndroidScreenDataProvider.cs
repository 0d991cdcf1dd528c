/*
 * Computes Android safe-area data from a Java-side display helper reached through the current
 * Unity activity. The constructor reads the real display size and the cutout insets, derives a
 * vertical oversize for very tall displays, and registers a listener for cutout changes. Each
 * cutout report sets the top and bottom offsets and the screen orientation. HasSafeArea,
 * GetSafeArea and CreateSafeAreaManager then fall back to the base provider unless the display is
 * tall or has a cutout.
 */
using UnityEngine;

namespace ScreenDataProviders
{
	public sealed class AndroidScreenDataProvider : ScreenDataProvider
	{
		private const float MAX_ASPECT_RATIO = 1.86f;

		private float _topOffset;
		private float _bottomOffset;

		private readonly int _realDisplayWidth;
		private readonly int _realDisplayHeight;

		private bool _hasNonZeroCutout;
		private readonly bool _isTallDisplay;
		private readonly float _tallDisplayOversize;
		private readonly bool _isRealScreenHeightGreater;

		public AndroidScreenDataProvider()
		{
			if (Application.platform != RuntimePlatform.Android)
				return;

			// The cache is refreshed first so the height comparison below uses current values.
			Screen.InvalidateScreenSizeCache();

			using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			using (var cutoutHelper = currentActivity.Call<AndroidJavaObject>("getDisplayCutoutHelper"))
			{
				_realDisplayWidth = cutoutHelper.Call<int>("getRealDisplayWidth");
				_realDisplayHeight = cutoutHelper.Call<int>("getRealDisplayHeight");
                Debug.Log("AndroidScreenDataProvider: realDisplayHeight=" + _realDisplayHeight + " Screen.nativeHeight=" + Screen.nativeHeight);

				// True when the helper reports more pixel rows than Unity's native height.
				_isRealScreenHeightGreater = _realDisplayHeight > Screen.nativeHeight;
				// Only displays whose height-to-width ratio exceeds 1.86 get an oversize.
				if (_realDisplayHeight / (float) _realDisplayWidth > MAX_ASPECT_RATIO)
				{
					const float SOMETHING_TO_BE_DEFINED_LATER = 0.925f;
					// The width cancels out, so the oversize is (1 − 0.925) / 2 of the real
					// height. For example, a 2400-pixel-tall display gets 45.
					float deviceMaxAspectRationSomehow = _realDisplayHeight * SOMETHING_TO_BE_DEFINED_LATER / _realDisplayWidth;
					_isTallDisplay = true;
					_tallDisplayOversize = (_realDisplayHeight - _realDisplayWidth * deviceMaxAspectRationSomehow) * 0.5f;
				}

				bool isCutoutEnabled = cutoutHelper.Call<bool>("getCutoutEnabled");
				int top = 0;
				int bottom = 0;

				if (isCutoutEnabled)
				{
					top = cutoutHelper.Call<int>("getTopCutout");
					bottom = cutoutHelper.Call<int>("getBottomCutout");
					// The listener is registered only when cutouts are enabled. Otherwise the
					// initial call below uses zero insets and no further updates arrive.
					cutoutHelper.Call("setCutoutListener", new CutoutListener(CutoutChangedHandler));
				}

				// The handler is run once with the initial values, so the offsets and orientation
				// are set before any listener callback.
				CutoutChangedHandler(top, bottom);
			}
		}

		private void CutoutChangedHandler(int top, int bottom)
		{
			_hasNonZeroCutout = top > 0 || bottom > 0;

			// Each offset is the larger of the cutout inset and the tall-display oversize. For
			// example, a top cutout of 30 with an oversize of 45 gives a top offset of 45.
			_topOffset = Mathf.Max(top, _tallDisplayOversize);
			_bottomOffset = Mathf.Max(bottom, _tallDisplayOversize);
			var isSystemAndCutoutPresent = _hasNonZeroCutout;
			isSystemAndCutoutPresent |= _isRealScreenHeightGreater;

			// Orientation is locked to portrait when there is a cutout or the real height exceeds
			// Unity's height; otherwise it is left to auto-rotate.
			UnityEngine.Screen.orientation = isSystemAndCutoutPresent ?
				ScreenOrientation.Portrait :
				ScreenOrientation.AutoRotation;
		}

		public override bool HasSafeArea()
		{
			return _isTallDisplay || _hasNonZeroCutout;
		}

		public override Rect GetSafeArea()
		{
			if (!HasSafeArea())
				return base.GetSafeArea();

			// Example: at 1080×2340 with offsets of 80 and 40, the safe rect is (0, 40, 1080,
			// 2220).
			return new Rect(0f, _bottomOffset, Screen.nativeWidth, Screen.nativeHeight - _topOffset - _bottomOffset);
		}

		public override IScreenSafeAreaManager CreateSafeAreaManager()
		{
			if (!HasSafeArea())
				return base.CreateSafeAreaManager();

			return IoCSetup.Resolve<ScreenSafeAreaManager>();
		}

		/// <summary>
		/// Implements the Java listener interface. Java calls CutoutChanged, which forwards the new
		/// insets to the C# handler when one is set.
		/// </summary>
		public class CutoutListener : AndroidJavaProxy
		{
			private readonly System.Action<int, int> _handler;

			public CutoutListener(System.Action<int, int> handler)
				: base("com.braredex.unityactivitywrapper.DisplayCutoutHelper$CutoutListener")
			{
				_handler = handler;
			}

			public void CutoutChanged(int top, int bottom)
			{
				if(_handler != null)
					_handler.Invoke(top, bottom);
			}
		}
	}
}
