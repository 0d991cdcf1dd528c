using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The city skin's entry among the other boosts of the boost panel.
/// </summary>
public class CityBoostItem : BoostItem
{
	public CityBoostItem()
		: base(BoostType.CitySkin)
	{
	}
}
