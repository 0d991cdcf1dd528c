using System.Collections.Generic;
using SimpleJson;

namespace DictionaryInfo
{
	/// <summary>
	/// One level of a city or alliance building: the Level fields plus the bonuses the level gives,
	/// read from "bonuses" entries of {"bonusType", "value"}.
	/// </summary>
	public class BuildingLevel : Level
	{
		public readonly Dictionary<BuildingBonusType, double> Bonuses = new Dictionary<BuildingBonusType, double>(EnumComparer.BuildingBonusType);

		public BuildingLevel(JSONNode data, bool isAllianceBuilding) : base(data)
		{
			IsAllianceBuilding = isAllianceBuilding;

			var bonuses = data["bonuses"].AsArray;
			if (bonuses == null) {
				return;
			}

			for (int i = 0, count = bonuses.Count; i < count; ++i) {
				var bonus = bonuses[i];
				// A repeated bonus type keeps the last value.
				Bonuses[(BuildingBonusType)bonus["bonusType"].AsInt] = bonus["value"].AsDouble;
			}
		}

		public bool IsAllianceBuilding { get; private set; }
	}
}
