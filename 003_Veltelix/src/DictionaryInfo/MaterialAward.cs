/*
 * Award of materials: amount from "count", material id from "materialType" and class from
 * "classType"; the id also selects the localized name and the icon.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	public class MaterialAward : AwardBase
	{
		public MaterialAward(SimpleJson.JSONNode data) : base(data, "count")
		{
			MaterialId = data["materialType"].AsInt;
			MaterialClass = (MaterialClassType)data["classType"].AsInt;
		}

		public int MaterialId { get; private set; }

		public MaterialClassType MaterialClass { get; private set; }

		public override string GetLocalizedDescription()
		{
			return (string) Language.Materials.Name[MaterialId];
		}

		public override string GetIconPath()
		{
			return CoreBase.Game.Dictionary.Materials[MaterialId].Icon;
		}
	}
}
