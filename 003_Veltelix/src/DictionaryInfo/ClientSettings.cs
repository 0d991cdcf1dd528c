using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
	/// <summary>
	/// Icon paths and base values of the "clientSettings" section. Keys that are absent leave the
	/// paths null, the lists empty and the capacities 0.
	/// </summary>
	public class ClientSettings
	{
		public readonly List<string> AllianceCityMapParts = new List<string>();

		private readonly Dictionary<int, string> _resourceIcons = new Dictionary<int, string>();
		private readonly Dictionary<int, double> _resourceBaseCapacities = new Dictionary<int, double>();

		public string VipPointsIconPath { get; private set; }

		public string AllianceBattleIconPath { get; private set; }

		public string CounselorXpIconPath { get; private set; }

		public string MoneyIconPath { get; private set; }

		public string PowerIconPath { get; private set; }

		public string XpIconPath { get; private set; }

		/// <summary>
		/// Reads the whole document's "clientSettings" object; a second call adds to the lists read
		/// before.
		/// </summary>
		public void Parse(JSONNode json)
		{
			JSONNode root = json["clientSettings"];
			if (root == null) {
				return;
			}

			VipPointsIconPath = GetString(root, "VipPointsIcon");
			AllianceBattleIconPath = GetString(root, "AllianceBattleIcon");
			CounselorXpIconPath = GetString(root, "CounselorXpIcon");
			MoneyIconPath = GetString(root, "MoneyIcon");
			PowerIconPath = GetString(root, "PowerIcon");
			XpIconPath = GetString(root, "XpIcon");

			if (root.ContainsKey("AllianceCityMapParts")) {
				var parts = root["AllianceCityMapParts"].AsArray;
				for (int i = 0, count = parts.Count; i < count; ++i) {
					AllianceCityMapParts.Add(parts[i].Value);
				}
			}

			// Both tables are objects keyed by the resource type number, e.g. {"1": "wood.png"}.
			if (root.ContainsKey("ResourceIcons")) {
				var icons = root["ResourceIcons"];
				foreach (string key in icons.GetKeys()) {
					_resourceIcons[System.Convert.ToInt32(key)] = icons[key].Value;
				}
			}

			if (root.ContainsKey("ResourceBaseCapacity")) {
				var capacities = root["ResourceBaseCapacity"];
				foreach (string key in capacities.GetKeys()) {
					_resourceBaseCapacities[System.Convert.ToInt32(key)] = capacities[key].AsDouble;
				}
			}
		}

		public string GetResourceIconPath(ResourceType type)
		{
			string path;
			return _resourceIcons.TryGetValue((int)type, out path) ? path : null;
		}

		public double GetResourceBaseCapacity(ResourceType type)
		{
			double capacity;
			return _resourceBaseCapacities.TryGetValue((int)type, out capacity) ? capacity : 0;
		}

		private static string GetString(JSONNode root, string key)
		{
			return root.ContainsKey(key) ? root[key].Value : null;
		}
	}
}
