using UnityEngine;

public sealed class ScreenSafeAreaEmptyManager : IScreenSafeAreaManager
{
	public int TopSafeAreaSize
	{
		get { return 0; }
	}

	public int BottomSafeAreaSize
	{
		get { return 0; }
	}

	public bool IsSafeAreaReceived
	{
		get { return true; }
	}

	public int CurrentTopUiOffset
	{
		get { return 0; }
	}

	public int CurrentBottomUiOffset
	{
		get { return 0; }
	}

	public bool IsUiOffsetVisible
	{
		get { return false; }
	}

	public bool AllowViewportResizingByTopOffset
	{
		get { return false; }
	}

	public bool AllowViewportResizingByBottomOffset
	{
		get { return false; }
	}

	/// <summary>
	/// Subscriptions are discarded, so handlers never fire and removing one is harmless.
	/// </summary>
	public event EmptyHandler CurrentUiOffsetChanged
	{
		add { }
		remove { }
	}

	public void EnsureInitialized()
	{

	}

	public void Destroy()
	{
	}

	public void UpdateOffsetVisibility(bool isFullscreen, bool forced)
	{
	}
}
