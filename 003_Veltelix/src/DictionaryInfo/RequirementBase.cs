/*
 * Base for requirements, reading only the requirement type from "type"; subclasses read their own
 * fields.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	public class RequirementBase
	{
		protected RequirementBase(SimpleJson.JSONNode data)
		{
			Type = (RequirementType)data["type"].AsInt;
		}

		public RequirementType Type { get; private set; }
	}
}
