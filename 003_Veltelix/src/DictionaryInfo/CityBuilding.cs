using SimpleJson;

namespace DictionaryInfo
{
	/// <summary>
	/// A building of the player's own city (an entry of "buildings"). Its id is its BuildingType,
	/// so Type is the id read as that enum.
	/// </summary>
	public class CityBuilding : Building
	{
		public CityBuilding(JSONNode data) : base(data, "placementType")
		{
			Type = (BuildingType)Id;

			var icons = data["fractionStoreIcons"].AsArray;
			if (icons != null) {
				foreach (JSONNode icon in icons) {
					StoreIcons[Dictionary.GetFraction(icon)] = icon["icon"].Value;
				}
			}

			var levels = data["levels"].AsArray;
			for (int i = 0, count = levels.Count; i < count; ++i) {
				var buildingLevel = new BuildingLevel(levels[i], false);
				Levels[buildingLevel.Id] = buildingLevel;
			}
		}
	}
}
