namespace DictionaryInfo
{
	/// <summary>
	/// One level of a hero or counselor skill.
	/// </summary>
	public interface IHumanSkillLevel
	{
		float Value { get; }
	}
}
