using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// An item of the VIP items list (items of the VIP category the player can buy and use); its type
/// and id name it before SetItem fills it.
/// </summary>
public class VipItem : BuyableItem
{
	public VipItem(ItemType type, int id) : base("VipItem")
	{
		ItemType = type;
		ItemId = id;
	}

	public ItemType ItemType { get; private set; }

	public int ItemId { get; private set; }
}
