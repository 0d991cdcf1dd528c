namespace DictionaryInfo
{
	/// <summary>
	/// The category of a counselor skill, read from its "preview" field.
	/// </summary>
	public enum CounselorSkillCategory
	{
	}
}
