using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The resource prices of an upgrade (research, unit improvement, alliance recipe): a slot for
/// each price above zero, marked when the city lacks it. OpenResource fires on a tap on the
/// prices, so the block can offer the missing resources.
/// </summary>
public class ImproveBlockPriceHolder : HorizontalLayout
{
	public event EmptyHandler OpenResource;

	/// <summary>
	/// In an alliance city the prices are paid from the alliance city's stores, not the player's city.
	/// </summary>
	public bool ForAllianceCity { get; set; }

	/// <summary>
	/// The five resource prices, then (in an alliance city, shown with the slot prefab
	/// allianceSlotPrefab when given) the alliance's own five.
	/// </summary>
	public void SetPrices(long food, long wood, long metal, long stone, long silver, string allianceSlotPrefab = null,
		long alliance1 = 0, long alliance2 = 0, long alliance3 = 0, long alliance4 = 0, long alliance5 = 0)
	{
		CleanChilds();
		AddPrice(ResourceType.Food, food);
		AddPrice(ResourceType.Wood, wood);
		AddPrice(ResourceType.Metal, metal);
		AddPrice(ResourceType.Stone, stone);
		AddPrice(ResourceType.Silver, silver);
		long[] alliance = { alliance1, alliance2, alliance3, alliance4, alliance5 };
		for (int i = 0; i < alliance.Length; i++)
		{
			if (alliance[i] > 0)
				AddChild(new PriceSlot("icon_alliance_resource_" + (i + 1), alliance[i], true, allianceSlotPrefab));
		}
		Update();
	}

	public void OpenResourceClick()
	{
		if (OpenResource != null)
			OpenResource();
	}

	private void AddPrice(ResourceType type, long value)
	{
		if (value > 0)
			AddChild(new PriceSlot(PriceSlot.IconOf(type), value, ForAllianceCity ? DataHelper.GetAllianceCityStoreCount(type) >= value : PriceSlot.CityHas(type, value)));
	}
}
