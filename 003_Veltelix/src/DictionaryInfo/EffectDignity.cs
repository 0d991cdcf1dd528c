/*
 * Builds an effect dignity from JSON: its id, name, image, source and target types, and one
 * EffectBonus per entry of its effects array, kept in JSON order. Each bonus resolves its Effect
 * lazily by id.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
	public class EffectDignity
	{
		public EffectDignity(JSONNode data)
		{
			Id = data["_id"].AsInt;
			Name = data["name"];
			Image = data["imgUrl"];
			SourceType = (DignitySourceType)data["source"].AsInt;
			TargetType = (DignityTargetType)data["target"].AsInt;

			Bonuses = new List<EffectBonus>();
			foreach (var val in data["effects"].AsArray)
				Bonuses.Add(new EffectBonus(val));
		}

		public int Id { get; private set; }
		public string Name { get; private set; }
		public string Image { get; private set; }
		public DignitySourceType SourceType { get; private set; }
		public DignityTargetType TargetType { get; private set; }

		public List<EffectBonus> Bonuses { get; set; }
	}
}
