/*
 * Price in items by id; the amount is read again from "value" as an int, replacing the long the
 * base read.
 */
namespace DictionaryInfo
{
	public class ItemPrice : PriceBase
	{
		public ItemPrice(SimpleJson.JSONNode data) : base(data)
		{
			ItemId = data["itemId"].AsInt;
			Value = data["value"].AsInt;
		}

		public int ItemId { get; protected set; }

		public override string ToString()
		{
			// An id missing from the item dictionary passes null, which string.Format prints as
			// empty text.
			return string.Format("{0} items of {1}: {2}", Value, ItemId, CoreBase.Game.Dictionary.Items.ContainsKey(ItemId) ? CoreBase.Game.Dictionary.Items[ItemId].ToString() : null);
		}
	}
}
