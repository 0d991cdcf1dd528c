/*
 * Price of a single armor piece whose id is read from the "Data" key.
 */
namespace DictionaryInfo
{
	public class ArmorSimplePrice : PriceBase
	{
		public ArmorSimplePrice(SimpleJson.JSONNode data) : base(data)
		{
			// Value read by the base constructor is overwritten with 1, whatever the node holds.
			Value = 1;
			ArmorId = data["Data"].AsInt;
		}

		public int ArmorId { get; private set; }

		public override string ToString()
		{
			return string.Format("{0} armor of {1}({2})", Value, ArmorId, CoreBase.Game.Dictionary.Armors.ContainsKey(ArmorId) ? CoreBase.Game.Dictionary.Armors[ArmorId].Name : "unknown");
		}
	}
}
