using System.Collections.Generic;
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
	/// In an alliance city the prices are paid from the alliance stock, not the player's city.
	/// </summary>
	public bool ForAllianceCity { get; set; }

	/// <summary>
	/// The five resource prices, then the items, then the alliance city's own resources.
	/// </summary>
	public void SetPrices(long food, long wood, long metal, long stone, long silver, Dictionary<int, long> items = null,
		long gems = 0, long allianceWood = 0, long allianceStone = 0, long allianceIron = 0, long alliancePopulation = 0)
	{
		CleanChilds();
		AddPrice(ResourceType.Food, food);
		AddPrice(ResourceType.Wood, wood);
		AddPrice(ResourceType.Metal, metal);
		AddPrice(ResourceType.Stone, stone);
		AddPrice(ResourceType.Silver, silver);
		if (items != null)
		{
			foreach (KeyValuePair<int, long> item in items)
			{
				var userItem = DataHelper.GetUserItem(item.Key);
				AddChild(new PriceSlot("item_" + item.Key, item.Value, userItem != null && userItem.Count >= item.Value));
			}
		}
		AddAlliancePrice("gems", gems);
		AddAlliancePrice("wood", allianceWood);
		AddAlliancePrice("stone", allianceStone);
		AddAlliancePrice("iron", allianceIron);
		AddAlliancePrice("population", alliancePopulation);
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
			AddChild(new PriceSlot(PriceSlot.IconOf(type), value, ForAllianceCity || PriceSlot.CityHas(type, value)));
	}

	private void AddAlliancePrice(string name, long value)
	{
		if (value > 0)
			AddChild(new PriceSlot("icon_alliance_" + name, value, true));
	}
}
