using System.Collections.Generic;
using Braredex.Vikings.Server.API.Model;
using SimpleJson;

namespace Data
{
	/// <summary>
	/// A monster of a monster competition: its id, kind and level, its health, its names and
	/// descriptions per language ("nms", "dsc") and its pictures.
	/// </summary>
	public class CompetitionMonsterData : BaseData
	{
		public CompetitionMonsterData(JSONNode data) : base(data) { }

		public int Id { get { return GetCachedInt("id"); } }
		public MonsterKind Kind { get { return (MonsterKind)GetCachedInt("knd"); } }
		public int Level { get { return GetCachedInt("l"); } }
		public double MaxHealth { get { return GetCachedDouble("mh"); } }
		public string ModelUrl { get { return GetCachedString("mdl"); } }
		public string PreviewUrl { get { return GetCachedString("prv"); } }
		public Dictionary<string, string> Names { get { return GetTexts("nms"); } }
		public Dictionary<string, string> Descriptions { get { return GetTexts("dsc"); } }

		private Dictionary<string, string> GetTexts(string name)
		{
			var result = new Dictionary<string, string>();
			if (!_data.ContainsKey(name)) {
				return result;
			}

			var texts = _data[name];
			foreach (string language in texts.GetKeys()) {
				result[language] = texts[language].Value;
			}
			return result;
		}
	}
}
