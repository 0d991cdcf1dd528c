/*
 * Requirement that a counselor, named by id, has reached a level, read after the base reads the
 * type.
 */
namespace DictionaryInfo
{
	public class CounselorLevelRequirement : RequirementBase
	{
		public CounselorLevelRequirement(SimpleJson.JSONNode data) : base(data)
		{
			CounselorId = data["counselorId"].AsInt;
			Level = data["level"].AsInt;
		}

		public int CounselorId { get; private set; }

		public int Level { get; private set; }
	}
}
