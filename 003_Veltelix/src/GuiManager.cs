using System;

/// <summary>
/// Moves the player between the game's locations (the city, the world map, the kingdoms and the
/// alliance city) and tells the panels that follow the location.
/// </summary>
public class GuiManager
{
	public event EmptyHandler LocationChanged;

	public void ChangeLocation(GUILocationType location, Action changed = null)
	{
		ViewSwitcher.Instance.SetCurrentView(location, true, false);
		if (LocationChanged != null)
		{
			LocationChanged();
		}
		if (changed != null)
		{
			changed();
		}
	}
}
