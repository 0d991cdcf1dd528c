/*
 * Parses one level record from a JSON node: id, xp, power, points, an optional search radius,
 * per-fraction skins, obtain conditions, a money present and an optional list of building
 * presents. LocationLevel extends it with mining fields, and Location keys its levels by Id.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using ResourceType = Braredex.Vikings.Server.API.Dictionary.ResourceType;

namespace DictionaryInfo
{
	public class Level
	{
		/// <summary>
		/// Null unless the node has a "presentsContainer" holding a "presents" key.
		/// </summary>
		public readonly List<BuildingLevelPresent> BuildingPresents;
		public Dictionary<int, Fraction> Fractions = new Dictionary<int, Fraction>();

		public Level(SimpleJson.JSONNode data)
		{
			// The id comes from "levelId" when present, otherwise from "id".
			Id = data.ContainsKey("levelId") ? data["levelId"].AsInt : data["id"].AsInt;
			Xp = data["xp"].AsInt;
			Power = data["power"].AsInt;
			Points = data["points"].AsInt;
			// Without a "searchRadius" node the radius stays 0.
			if (data["searchRadius"] != null)
			{
				SearchRadius = data["searchRadius"].AsInt;
			}
			SimpleJson.JSONArray fractionArray = data["levelSkins"].AsArray;
			foreach (SimpleJson.JSONNode fractionNode in fractionArray)
			{
				// Skins are keyed by the fraction number Dictionary.GetFraction gives for each
				// entry; a later entry with the same fraction replaces an earlier one, and
				// PreviewIcon is null when the key is absent.
				int fractionId = Dictionary.GetFraction(fractionNode);
				Fractions[fractionId] = new Fraction
				{
					Icon = fractionNode["icon"].Value,
					Skin = fractionNode["skin"].Value,
					PreviewIcon = fractionNode.ContainsKey("previewIcon") ? fractionNode["previewIcon"].Value : null
				};
			}
			// Obtains.Parse returns null when the node has no obtains array, so Obtains can be
			// null.
			Obtains = Obtains.Parse(data);
			SimpleJson.JSONNode presentsData = data["presents"];
			if (presentsData != null)
			{
				SimpleJson.JSONArray presentsArray = presentsData.AsArray;
				for (int i = 0, imax = presentsArray.Count; i < imax; i++)
				{
					SimpleJson.JSONNode present = presentsArray[i];
					// Only money presents are read here; if several exist, the last one sets
					// Money.
					if (present["presentType"].AsInt == (int)PresentType.Money)
					{
						Money = present["money"].AsInt;
					}
				}
			}
			SimpleJson.JSONNode presentsContainer = data["presentsContainer"];
			if (presentsContainer != null && presentsContainer.ContainsKey("presents"))
			{
				BuildingPresents = new List<BuildingLevelPresent>();
				SimpleJson.JSONArray presentsArray = presentsContainer["presents"].AsArray;
				for (int i = 0, imax = presentsArray.Count; i < imax; i++)
				{
					SimpleJson.JSONNode present = presentsArray[i];
					// Each entry becomes one present holding its type, item id and count, kept in
					// array order.
					BuildingPresents.Add(new BuildingLevelPresent((PresentType)present["presentType"].AsInt, present["itemId"].AsInt, present["count"].AsInt));
				}
			}
		}

		public int Id { get; protected set; }

		public int Xp { get; protected set; }

		public Obtains Obtains { get; protected set; }

		public int Power { get; protected set; }

		public int Money { get; protected set; }

		public int Points { get; protected set; }

		public int SearchRadius { get; protected set; }

		public class Fraction
		{
			public string Skin;
			public string Icon;
			public string PreviewIcon;
		}
	}
}
