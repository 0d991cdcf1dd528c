/*
 * Requirement on an alliance research: after the base constructor reads the type, the research
 * type and required level are read from the same node.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	public class AllianceResearchRequirement : RequirementBase
	{
		public AllianceResearchRequirement(SimpleJson.JSONNode data) : base(data)
		{
			ResearchType = (AllianceResearchType) data["researchType"].AsInt;
			Level = data["level"].AsInt;
		}

		public AllianceResearchType ResearchType { get; private set; }

		public int Level { get; private set; }
	}
}
