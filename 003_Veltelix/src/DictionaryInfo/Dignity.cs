/*
 * Builds a dignity from JSON: its id, name and image, plus its boosts keyed by boost type.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System.Collections.Generic;

namespace DictionaryInfo
{
	public class Dignity
	{
		public Dignity(JSONNode data)
		{
			Id = (DignityId)data["_id"].AsInt;
			Name = data["name"];
			Image = data["imgUrl"];

			Boosts = new Dictionary<BoostType, VipLevelBoostData>(EnumComparer.BoostType);
			foreach (var val in data["boosts"].AsArray)
			{
				var obj = new VipLevelBoostData(val);
				// Dictionary.Add throws ArgumentException if two boosts in the array share a boost
				// type.
				Boosts.Add(obj.BoostType, obj);
			}
		}
		public DignityId Id { get; private set; }
		public string Name { get; private set; }
		public string Image { get; private set; }

		public Dictionary<BoostType, VipLevelBoostData> Boosts { get; set; } 
	}
}
