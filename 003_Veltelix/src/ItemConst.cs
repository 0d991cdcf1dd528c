/// <summary>
/// The look of an item tile (the State bound on BaseItem), named after the BaseItem state numbers.
/// </summary>
public static class ItemConst
{
	public enum State
	{
		Shop = BaseItem.SHOP_STATE,
		Inventory = BaseItem.INVENTORY_STATE,
		Resource = BaseItem.RESOURCE_STATE,
		Gold = BaseItem.ALLIANCE_MARKET_STATE,
		Speedup = BaseItem.ALLIANCE_SPEEDUP_STATE,
	}
}
