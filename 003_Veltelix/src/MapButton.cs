using EZData;

/// <summary>
/// The button that switches between the city and the world map; shown over the scene only.
/// </summary>
public class MapButton : OutdoorMapControl
{
	private readonly Property<bool> _privateIsWorldProperty = new Property<bool>();

	/// <summary>
	/// True on the world map, where the button leads back to the city.
	/// </summary>
	public Property<bool> IsWorldProperty
	{
		get { return _privateIsWorldProperty; }
	}

	public bool IsWorld
	{
		get { return IsWorldProperty.GetValue(); }
		set { IsWorldProperty.SetValue(value); }
	}

	public void UpdateVisibility()
	{
		if (CoreBase.Game == null || !CoreBase.Game.IsStarted || ViewSwitcher.Instance == null)
		{
			Visible = false;
			return;
		}
		GUILocationType view = ViewSwitcher.Instance.CurrentViewType;
		IsWorld = view == GUILocationType.World;
		Visible = PanelManager.Instance.IsSceneVisible && (view == GUILocationType.City || view == GUILocationType.World || view == GUILocationType.AllianceCity);
	}

	public void Click()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		CoreBase.GuiManager.ChangeLocation(IsWorld ? GUILocationType.City : GUILocationType.World);
	}
}
