/*
 * Price in materials by id and class; Value keeps the base constructor's reading of "value".
 */
namespace DictionaryInfo
{
	public class MaterialPrice : PriceBase
	{
		public MaterialPrice(SimpleJson.JSONNode data) : base(data)
		{
			MaterialId = data["materialType"].AsInt;
			Class = (Braredex.Vikings.Server.API.Dictionary.MaterialClassType)data["classType"].AsInt;
		}

		public int MaterialId { get; private set; }

		public Braredex.Vikings.Server.API.Dictionary.MaterialClassType Class { get; private set; }

		public override string ToString()
		{
			// The text shows count, id, the name in parentheses (or "unknown" for an id missing
			// from the dictionary), then the class.
			return string.Format("{0} materials of {1}({3}), class {2}", Value, MaterialId, Class, CoreBase.Game.Dictionary.Materials.ContainsKey(MaterialId) ? CoreBase.Game.Dictionary.Materials[MaterialId].Name : "unknown");
		}
	}
}
