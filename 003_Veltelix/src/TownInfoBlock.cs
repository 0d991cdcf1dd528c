/*
 * Shows the name and map position of the user's current city, read once when the controls are
 * created.
 */
using EZData;

/// <summary>
/// The player's current city on the profile: its name and where it stands.
/// </summary>
public class TownInfoBlock : DynamicControl
{
	private readonly Property<string> _privateCityNameProperty = new Property<string>();
	private readonly Property<string> _privatePositionProperty = new Property<string>();

	public TownInfoBlock()
		: base("BuildingsPanel/Castle/TownInfoBlock")
	{
	}

	public Property<string> CityNameProperty { get { return _privateCityNameProperty; } }
	public string CityName { get { return CityNameProperty.GetValue(); } set { CityNameProperty.SetValue(value); } }

	public Property<string> PositionProperty { get { return _privatePositionProperty; } }
	public string Position { get { return PositionProperty.GetValue(); } set { PositionProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		CityData city = CoreBase.Game.User.CurrentCity;
		// With no current city, both texts are left unset.
		if (city == null)
			return;
		CityName = city.Name;
		// The kingdom comes first: a city at Z 3, X 120, Y 45 reads "K:3 X:120 Y:45".
		Position = string.Format("K:{0} X:{1} Y:{2}", city.Point.Z, city.Point.X, city.Point.Y);
	}
}
