/*
 * Award of items: the count comes from "count", the id from "itemId", and the text and icon are
 * looked up by that id.
 */
namespace DictionaryInfo
{
	public class ItemAward : AwardBase
	{
		public ItemAward(SimpleJson.JSONNode data) : base(data, "count")
		{
			Id = data["itemId"].AsInt;
		}

		public int Id { get; private set; }

		public override string GetLocalizedDescription()
		{
			return (string) Language.Items.Name[Id];
		}

		public override string GetIconPath()
		{
			return CoreBase.Game.Dictionary.Items[Id].IconURL;
		}
	}
}
