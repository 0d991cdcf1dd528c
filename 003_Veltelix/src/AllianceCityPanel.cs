/// <summary>
/// The player's alliance city: its profile, and the way into it (or the conditions for founding
/// it while there is none).
/// </summary>
public class AllianceCityPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = CoreBase.Game.User.AllianceCity.CityNameOrDefault;
		IsFlexibleWidth = IsFlexibleHeight = true;
		BackgroundControl bg = AddChild(new BackgroundControl());
		bg.AddChild(IoCSetup.Resolve<AllianceCityProfileContainer>());
	}

	/// <summary>
	/// Goes to the alliance city, or to the world map, whose empty places the leader founds it on.
	/// </summary>
	public void GoToCityClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		// The clan's panels close before the view changes, as the city's own enter buttons do.
		PanelManager.CloseAll();
		CoreBase.GuiManager.ChangeLocation(DataHelper.HasAllianceCity() ? GUILocationType.AllianceCity : GUILocationType.World);
	}
}
