/*
 * Award of a resource: the amount comes from "value" and the kind from "resourceType", which is
 * mapped to a localized name and an icon.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	public class ResourceAward : AwardBase
	{
		public ResourceAward(SimpleJson.JSONNode data) : base(data, "value")
		{
			Resource = (ResourceType)data["resourceType"].AsInt;
		}

		public ResourceType Resource { get; private set; }

		public override string GetLocalizedDescription()
		{
			// Wood, stone, iron, food and silver have names, with iron shown as metal; any other
			// type gives an empty string.
			switch (Resource)
			{
				case ResourceType.Wood:
					return Language.Common.Wood;
				case ResourceType.Stone:
					return Language.Common.Stone;
				case ResourceType.Iron:
					return Language.Common.Metal;
				case ResourceType.Food:
					return Language.Common.Food;
				case ResourceType.Silver:
					return Language.Common.Silver;
			}
			return string.Empty;
		}

		public override string GetIconPath()
		{
			return CoreBase.Game.Dictionary.ClientSettings.GetResourceIconPath(Resource);
		}
	}
}
