using UnityEngine;

/// <summary>
/// Base for the strip drawn over the insets; the subclass is chosen by whether bottom viewport
/// resizing is allowed.
/// </summary>
public abstract class ScreenSafeAreaUI : MonoBehaviour {
	protected static readonly Color _dialogShadingColor = new Color(0f, 0f, 0f, 0.75f);

	public static ScreenSafeAreaUI CreateSuitableUi(IScreenSafeAreaManager safeArea) {
		var prefabName = string.Empty;

		// NOTE: We have to make some adjustments for different platforms
		// 1) GL-based UI: We support pseudo viewport resizing (by bottom panel) in this case
		// + Platform: Android
		// + Render engine/graphics API: OpenGL/Vulkan
		// + Pros: Bottom panel fits better, doesn't require changing viewport and modification of NGUI cameras
		// - Cons: No graphical elements for top panel. Also has several platform limitations
		if (safeArea.AllowViewportResizingByBottomOffset) {
			prefabName = "ScreenSafeAreaUI/ScreenSafeAreaUI_GL";
		}

		// 2) Unity-based UI: We support full viewport resizing (by top panel) in this case
		// + Platform: iOS/Android OpenGL_ES3+, Android OpenGL/Vulkan (currently doesn't work)
		// -/+ Render engine/graphics API: Just a Unity canvas. Doesn't matter
		// + Pros: Can have graphical elements for top panel + works on most platforms
		// - Cons: Doesn't look well on Android-bottom, cuz Space scene is actually clipped by ~9 pixels on many devices
		else {
			prefabName = "ScreenSafeAreaUI/ScreenSafeAreaUI_Unity";
		}

		var screenSafeAreaUiPrefab = Resources.Load<ScreenSafeAreaUI>(prefabName);
		if (!screenSafeAreaUiPrefab) {
			Debug.LogErrorFormat("ScreenSafeAreaUI: prefab {0} not found in Resources", prefabName);
		}

		// If the prefab failed to load, this still instantiates null after logging.
		return Instantiate(screenSafeAreaUiPrefab);
	}

	public virtual void InitWithScreenSafeAreaManager(IScreenSafeAreaManager screenSafeAreaManager) { }
	public virtual void Clean() { }

	public virtual void RefreshShading(int sequentialDialogsCount) { }

	public virtual void CameraPostRender(Camera camera) { }

	/// <summary>
	/// Alpha-blends shading over color in place, alpha included; e.g. white under black at 0.75
	/// becomes 0.25 gray with alpha 0.25.
	/// </summary>
	protected void ShadeColor(ref Color color, Color shading) {
		var twilight = shading.a;
		var daylight = 1f - twilight;
		color.r = shading.r * twilight + color.r * daylight;
		color.g = shading.g * twilight + color.g * daylight;
		color.b = shading.b * twilight + color.b * daylight;
		color.a = shading.a * twilight + color.a * daylight;
	}
}
