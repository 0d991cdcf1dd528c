/*
 * Price of one material by id: the base value is replaced with 1, and ToString shows the material
 * name, or "unknown" when the id isn't in the dictionary.
 */
namespace DictionaryInfo
{
	public class MaterialSimplePrice : PriceBase
	{
		public MaterialSimplePrice(SimpleJson.JSONNode data) : base(data)
		{
			Value = 1;
			MaterialId = data["materialType"].AsInt;
		}

		public int MaterialId { get; private set; }

		public override string ToString()
		{
			return string.Format("{0} materials of {1}({2})", Value, MaterialId, CoreBase.Game.Dictionary.Materials.ContainsKey(MaterialId) ? CoreBase.Game.Dictionary.Materials[MaterialId].Name : "unknown");
		}
	}
}
