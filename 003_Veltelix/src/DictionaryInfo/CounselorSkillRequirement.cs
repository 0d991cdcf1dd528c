/*
 * Skill requirement that also records which counselor, by id, must hold the skill.
 */
namespace DictionaryInfo
{
	public class CounselorSkillRequirement : HumanSkillRequirement
	{
		public CounselorSkillRequirement(SimpleJson.JSONNode data) : base(data)
		{
			CounselorId = data["counselorId"].AsInt;
		}

		public int CounselorId { get; private set; }
	}
}
