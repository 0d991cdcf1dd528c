/*
 * Requirement on a unit improvement: after the base reads the type, the improvement id and its
 * level come from "improveId" and "improveLevel".
 */
using DictionaryInfo;
using Braredex.Vikings.Server.API.Dictionary;

public class UnitImproveRequirement : RequirementBase
{
	public UnitImproveRequirement(SimpleJson.JSONNode data) : base(data)
	{
		ImproveId = data["improveId"].AsInt;
		Level = data["improveLevel"].AsInt;
	}

	public int ImproveId { get; private set; }

	public int Level { get; private set; }
}
