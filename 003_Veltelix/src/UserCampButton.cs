using Braredex.Vikings.Server.API;

/// <summary>
/// World-view button with the number of the current city's marches standing at a location
/// (waiting or mining) and of its reinforcements with other players; opens the command center's marches tab.
/// </summary>
public class UserCampButton : UserMarchButton
{
	protected override bool IsCounted(MarchDirection direction)
	{
		return direction == MarchDirection.Waiting || direction == MarchDirection.Mining;
	}

	protected override int CountOthers(CityData city)
	{
		return city.ReinforceMarch.Count;
	}
}
