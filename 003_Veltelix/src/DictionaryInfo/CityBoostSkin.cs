using System.Collections.Generic;
using SimpleJson;

namespace DictionaryInfo
{
	/// <summary>
	/// A city skin of the "citySkins" section and the boosts it gives, keyed by boost type.
	/// </summary>
	public class CityBoostSkin
	{
		public readonly Dictionary<int, double> Boosts = new Dictionary<int, double>();

		public CityBoostSkin(JSONNode data)
		{
			Id = data["id"].AsInt;
			CategoryIcon = data["categoryIcon"].Value;

			var boosts = data["boosts"].AsArray;
			if (boosts != null) {
				foreach (JSONNode boost in boosts) {
					Boosts[boost["boostType"].AsInt] = boost["value"].AsDouble;
				}
			}
		}

		public int Id { get; private set; }

		/// <summary>
		/// The icon skinned boosts show while this skin is on.
		/// </summary>
		public string CategoryIcon { get; private set; }
	}
}
