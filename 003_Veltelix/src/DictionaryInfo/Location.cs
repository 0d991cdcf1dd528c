/*
 * Builds a map location from JSON: its type, its name and its levels keyed by level id, plus
 * per-fraction icons used when the location has no levels.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	public class Location
	{
		public Location(SimpleJson.JSONNode data)
		{
			Type = (LocationType)data["locationType"].AsInt;
			Name = data["name"].Value;
			SimpleJson.JSONArray levels = data["levels"].AsArray;
			// With no "levels" array the constructor stops here, leaving both dictionaries empty.
			if (levels == null)
			{
				return;
			}
			// Icons for an empty location are read only when the levels array has no entries.
			if (levels.Count <= 0)
			{
				SimpleJson.JSONArray fractionIconsArray = data["FractionIcons"].AsArray;
				foreach (SimpleJson.JSONNode fractionIconNode in fractionIconsArray)
				{
					EmptyLocationIcons[Dictionary.GetFraction(fractionIconNode)] = fractionIconNode["icon"].Value;
				}
			}
			foreach (SimpleJson.JSONNode level in levels)
			{
				LocationLevel locationLevel = new LocationLevel(level);
				// A repeated level id replaces the earlier level.
				Levels[locationLevel.Id] = locationLevel;
			}
		}

		public Dictionary<int, string> EmptyLocationIcons = new Dictionary<int, string>();

		public LocationType Type { get; private set; }

		public string Name { get; private set; }

		public Dictionary<int, LocationLevel> Levels = new Dictionary<int, LocationLevel>();
	}
}
