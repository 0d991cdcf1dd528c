/*
 * Turns a JSON array node into a list of bonuses in array order. A non-array node leaves the list
 * empty, and bonuses with unknown ids are still added.
 */
using System.Collections.Generic;
using SimpleJson;
using Data;

public class CompetitionBonusesData : BaseData
{
	public readonly List<CompetitionBonusData> List = new List<CompetitionBonusData>();

	public CompetitionBonusesData(JSONNode data) : base(data)
	{
		var array = data.AsArray;
		if (array == null)
			return;

		for (int i = 0; i < array.Count; i++)
		{
			var node = array[i];
			var bonus = new CompetitionBonusData(node);
			List.Add(bonus);
		}
	}
}
