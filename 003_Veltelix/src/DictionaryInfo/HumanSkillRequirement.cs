/*
 * Requirement on a skill at a level; the setters are protected so the hero and counselor
 * subclasses share them.
 */
namespace DictionaryInfo
{
	public class HumanSkillRequirement : RequirementBase
	{
		public HumanSkillRequirement(SimpleJson.JSONNode data) : base(data)
		{
			SkillId = data["skillId"].AsInt;
			Level = data["level"].AsInt;
		}

		public int SkillId { get; protected set; }

		public int Level { get; protected set; }
	}
}
