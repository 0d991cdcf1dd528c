/*
 * Requirement that a research type has reached a level, both read from the node after the type.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	public class ResearchRequirement : RequirementBase
	{
		public ResearchRequirement(SimpleJson.JSONNode data) : base(data)
		{
			ResearchType = (ResearchType) data["researchType"].AsInt;
			Level = data["level"].AsInt;
		}

		public ResearchType ResearchType { get; private set; }

		public int Level { get; private set; }
	}
}
