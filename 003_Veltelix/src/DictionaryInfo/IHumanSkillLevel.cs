namespace DictionaryInfo
{
	/// <summary>
	/// One level of a hero or counselor skill: its value and what the level costs.
	/// </summary>
	public interface IHumanSkillLevel
	{
		float Value { get; }

		Obtains Obtains { get; }
	}
}
