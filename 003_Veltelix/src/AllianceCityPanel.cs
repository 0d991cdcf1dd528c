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
	/// Goes to the alliance city, or shows what founding one near the player's city needs.
	/// </summary>
	public void GoToCityClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		if (DataHelper.HasAllianceCity())
		{
			CoreBase.GuiManager.ChangeLocation(GUILocationType.AllianceCity);
		}
		else
		{
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceCityBuildConditionsDialog>(),
				new PanelData { WorldLocationPoint = CoreBase.Game.User.CurrentCity.Point });
		}
	}
}
