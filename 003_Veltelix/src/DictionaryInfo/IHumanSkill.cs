namespace DictionaryInfo
{
	/// <summary>
	/// A skill of a hero or of a counselor, as the skill screens read it from the dictionary.
	/// </summary>
	public interface IHumanSkill
	{
		string Icon { get; }

		int MaxLevel { get; }

		bool IsPercentValue { get; }

		bool TryGetLevelById(int levelId, out IHumanSkillLevel level);
	}
}
