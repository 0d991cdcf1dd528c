using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The training price of the barracks: the slots of the resources the unit costs (wood, stone,
/// iron, food, gold), each with the amount for the chosen count. OpenResource fires on a tap.
/// </summary>
public class UnitTrainBlockPriceHolder : HorizontalLayout
{
	private static readonly ResourceType[] Types = { ResourceType.Wood, ResourceType.Stone, ResourceType.Iron, ResourceType.Food, ResourceType.Gold };
	private readonly bool[] _shown = new bool[Types.Length];

	public event EmptyHandler OpenResource;

	public void SetPriceItems(bool wood, bool stone, bool iron, bool food, bool gold)
	{
		_shown[0] = wood;
		_shown[1] = stone;
		_shown[2] = iron;
		_shown[3] = food;
		_shown[4] = gold;
	}

	public void SetPrices(long wood, long stone, long iron, long food, long gold)
	{
		long[] prices = { wood, stone, iron, food, gold };
		CleanChilds();
		for (int i = 0; i < Types.Length; i++)
		{
			if (_shown[i])
				AddChild(new PriceSlot(PriceSlot.IconOf(Types[i]), prices[i], PriceSlot.CityHas(Types[i], prices[i])));
		}
		Update();
	}

	public void OpenResourceClick()
	{
		if (OpenResource != null)
			OpenResource();
	}
}
