using EZData;

/// <summary>
/// The building of the player's alliance city on the world map: the time left until it stands;
/// hidden for a city already built.
/// </summary>
public class WorldAllianceCityLocationProgressBlock : DialogControl
{
	private readonly Property<string> _privateTimeProperty = new Property<string>();

	public WorldAllianceCityLocationProgressBlock() : base("World/AllianceCity/WorldAllianceCityLocationProgressBlock")
	{
	}

	public Property<string> TimeProperty { get { return _privateTimeProperty; } }
	public string Time { get { return TimeProperty.GetValue(); } set { TimeProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		PerSecondUpdate();
	}

	protected override void PerSecondUpdate()
	{
		base.PerSecondUpdate();
		var city = CoreBase.Game.User.AllianceCity;
		bool building = city.Data != null && city.Status == Braredex.Vikings.Server.API.Dictionary.AllianceCityStatus.Building && city.Data.RemainingTime > 0;
		Visible = building;
		Time = building ? city.Data.RemainingTime.SecondsToString() : string.Empty;
	}
}
