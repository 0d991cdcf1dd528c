/*
 * Parses a JSON array into a list of BonusData, one per element in order; a non-array node leaves
 * the list empty.
 */
using System.Collections.Generic;
using Data;

public class BattleBonusesData : BaseData
{
	public readonly List<BonusData> List = new List<BonusData>();

	public BattleBonusesData(SimpleJson.JSONNode data) : base(data)
	{
		var array = data.AsArray;
		if (array == null) return;
		for (int i = 0; i < array.Count; i++)
		{
			var node = array[i];
			var item = new BonusData(node);
			List.Add(item);
		}
	}
}
