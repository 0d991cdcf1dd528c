using EZData;

/// <summary>
/// The owner of an alliance city on the world map: the alliance's name and the city's power.
/// </summary>
public class WorldAllianceCityInfoBlock : AllianceItemWithCrest
{
	private readonly Property<string> _privateAllianceNameProperty = new Property<string>();
	private readonly Property<string> _privateCityNameProperty = new Property<string>();

	public WorldAllianceCityInfoBlock() : base("World/AllianceCity/WorldAllianceCityInfoBlock")
	{
		IsFlexibleWidth = true;
	}

	public Property<string> AllianceNameProperty { get { return _privateAllianceNameProperty; } }
	public string AllianceName { get { return AllianceNameProperty.GetValue(); } set { AllianceNameProperty.SetValue(value); } }

	public Property<string> CityNameProperty { get { return _privateCityNameProperty; } }
	public string CityName { get { return CityNameProperty.GetValue(); } set { CityNameProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		// Data and its WorldLocation must be set, because they are read without checks.
		var location = Data.WorldLocation.Data;
		var alliance = location.User != null ? location.User.Alliance : null;
		// Hidden when the location has no owner or the owner has no alliance. The alliance name
		// and crest are then left unset.
		Visible = alliance != null;
		CityName = location.Name;
		if (alliance != null)
		{
			// Tag "ABC" and name "Wolves" give "[ABC] Wolves".
			AllianceName = string.Format("[{0}] {1}", alliance.Tag, alliance.Name);
			InitCrest(alliance.Gerb);
		}
	}
}
