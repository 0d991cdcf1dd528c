/// <summary>
/// The alliance city's profile: its name and description, then the alliance it belongs to.
/// Subclasses supply the spacing between the blocks.
/// </summary>
public class AllianceCityProfileContainer : DynamicControl
{
	public AllianceCityProfileContainer() : base("BuildingsPanel/Castle/ProfileContainer")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		TopSpacing();
		AddChild(new SimpleTextBlock(CoreBase.Game.User.AllianceCity.CityNameOrDefault));
		AddChild(new SimpleTextBlock(Language.ClanCity.DescriptionClanCity, 5));
		ProfileInfoBlockSpacing();
		AddChild(IoCSetup.Resolve<MyAllianceInfoBlockControl>());
		ProfileAllianceBlockSpacing();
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
