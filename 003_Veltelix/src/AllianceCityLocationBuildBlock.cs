/// <summary>
/// On an empty cell, the button that opens the founding of the alliance city there.
/// </summary>
public class AllianceCityLocationBuildBlock : DialogControl
{
	private readonly EZData.Property<string> _privateButtonTextProperty = new EZData.Property<string>();

	public AllianceCityLocationBuildBlock() : base("World/AllianceCity/AllianceCityLocationBuildBlock")
	{
		ButtonText = Language.ClanCity.BuildClanCity;
	}

	public EZData.Property<string> ButtonTextProperty { get { return _privateButtonTextProperty; } }
	public string ButtonText { get { return ButtonTextProperty.GetValue(); } set { ButtonTextProperty.SetValue(value); } }

	public void BuildClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		// The founding closes the dialog of the place it was chosen on.
		Data.Set("parentPanel", ParentPanel);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceCityBuildConditionsDialog>(), Data);
	}
}
