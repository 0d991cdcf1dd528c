using System.Collections;
using UnityEngine;

/// <summary>
/// Switches the scene between the game's map views (the city, the world map, the kingdoms and the
/// alliance city): it deactivates the view shown, activates the one asked for and tells the panels
/// that follow the view. The change-screen clouds of the common panel cover the switch.
/// </summary>
public class ViewSwitcher : MonoBehaviour
{
	public static ViewSwitcher Instance { get; private set; }

	/// <summary>
	/// Raised when a switch ends on another view type.
	/// </summary>
	public event EmptyHandler Changed;

	/// <summary>
	/// Raised when any switch ends, also onto the view already shown.
	/// </summary>
	public event EmptyHandler ChangedAbsolute;

	public float ShowAnimationDelay = 0.5f;

	public GUILocationType CurrentViewType { get; private set; }

	public MapView CurrentView { get; private set; }

	public bool IsSwitching { get; private set; }

	/// <summary>
	/// Starts the map views of the scene, so that they are there before the game's managers look
	/// them up.
	/// </summary>
	private void Awake()
	{
		Instance = this;
		foreach (GUILocationType viewType in new[] { GUILocationType.City, GUILocationType.World, GUILocationType.Kingdoms, GUILocationType.AllianceCity })
		{
			MapView view = FindView(viewType);
			if (view != null)
			{
				view.Init();
			}
		}
	}

	public void SetCurrentView(GUILocationType viewType, bool animation, bool force)
	{
		if (!force && viewType == CurrentViewType && CurrentView != null)
		{
			if (ChangedAbsolute != null)
			{
				ChangedAbsolute();
			}
			return;
		}
		StartCoroutine(SwitchCoroutine(viewType, animation));
	}

	public void StartShowChangeScreenAnimation()
	{
		Ngui.gui.Common.ChangeScreenState = 1;
	}

	public void StartCloseChangeScreenAnimation()
	{
		StartCoroutine(CloseChangeScreenCoroutine());
	}

	private IEnumerator CloseChangeScreenCoroutine()
	{
		Ngui.gui.Common.ChangeScreenState = 2;
		yield return new WaitForSeconds(ShowAnimationDelay);
		Ngui.gui.Common.ChangeScreenState = 0;
	}

	private IEnumerator SwitchCoroutine(GUILocationType viewType, bool animation)
	{
		IsSwitching = true;
		if (animation)
		{
			StartShowChangeScreenAnimation();
			yield return new WaitForSeconds(ShowAnimationDelay);
		}

		bool typeChanged = viewType != CurrentViewType;
		if (CurrentView != null)
		{
			yield return StartCoroutine(CurrentView.ChangeActiveState(false));
		}
		CurrentViewType = viewType;
		CurrentView = FindView(viewType);
		if (CurrentView != null)
		{
			yield return StartCoroutine(CurrentView.ChangeActiveState(true));
		}
		IsSwitching = false;

		if (typeChanged && Changed != null)
		{
			Changed();
		}
		if (ChangedAbsolute != null)
		{
			ChangedAbsolute();
		}
		if (animation)
		{
			StartCloseChangeScreenAnimation();
		}
	}

	private static MapView FindView(GUILocationType viewType)
	{
		switch (viewType)
		{
			case GUILocationType.City:
				return FindObjectOfType<CityView_v2>();
			case GUILocationType.World:
				return KingdomView_v2.Instance;
			case GUILocationType.Kingdoms:
				return FindObjectOfType<KingdomsView>();
			case GUILocationType.AllianceCity:
				// The view deactivates its object when left, so it is found again by its instance.
				return AllianceCityView.Instance ?? FindObjectOfType<AllianceCityView>();
		}
		return null;
	}
}
