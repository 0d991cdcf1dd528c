using System.Collections.Generic;
using Data;
using SimpleJson;

/// <summary>
/// A present of the throne battle: its picture ("img"), its description per language ("dsc",
/// with a {0} for the value), its value ("v") and how many are given ("c").
/// </summary>
public class ThroneBattlePresentDescriptionData : BaseData
{
	public ThroneBattlePresentDescriptionData(JSONNode data) : base(data) { }

	public string ImagePath { get { return GetCachedString("img"); } }
	public double Value { get { return GetCachedDouble("v"); } }
	public long Count { get { return GetCachedLong("c"); } }

	public Dictionary<string, string> Description
	{
		get
		{
			var result = new Dictionary<string, string>();
			if (!_data.ContainsKey("dsc")) {
				return result;
			}

			var texts = _data["dsc"];
			foreach (string language in texts.GetKeys()) {
				result[language] = texts[language].Value;
			}
			return result;
		}
	}
}
