/// <summary>
/// The alliance city's profile: its name and description, then the alliance it belongs to.
/// Subclasses supply the spacing between the blocks.
/// </summary>
public class AllianceCityProfileContainer : DynamicControl
{
	private SimpleTextBlock _name;

	public AllianceCityProfileContainer() : base("BuildingsPanel/Castle/ProfileContainer")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		TopSpacing();
		_name = AddChild(new SimpleTextBlock(CoreBase.Game.User.AllianceCity.CityNameOrDefault));
		CoreBase.Game.AllianceCityManager.AllianceCityChanged += AllianceCityChangedHandler;
		AddChild(new SimpleTextBlock(Language.ClanCity.DescriptionClanCity, 5));
		ProfileInfoBlockSpacing();
		AddChild(IoCSetup.Resolve<MyAllianceInfoBlockControl>());
		ProfileAllianceBlockSpacing();
	}

	public override void Clean()
	{
		CoreBase.Game.AllianceCityManager.AllianceCityChanged -= AllianceCityChangedHandler;
		base.Clean();
	}

	/// <summary>
	/// A new name of the city shows at once.
	/// </summary>
	private void AllianceCityChangedHandler(UpdateTypes type)
	{
		_name.Text = CoreBase.Game.User.AllianceCity.CityNameOrDefault;
	}

	protected virtual void TopSpacing()
	{
	}

	protected virtual void ProfileInfoBlockSpacing()
	{
	}

	protected virtual void ProfileAllianceBlockSpacing()
	{
	}
}
