/*
 * Skill requirement for the hero, reading only the skill id and level of its base.
 */
namespace DictionaryInfo
{
	public class HeroSkillRequirement : HumanSkillRequirement
	{
		public HeroSkillRequirement(SimpleJson.JSONNode data) : base(data)
		{}
	}
}
