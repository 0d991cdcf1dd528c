namespace DictionaryInfo
{
	/// <summary>
	/// What a hero level-up award gives ("type").
	/// </summary>
	public enum HeroLevelupRewardType
	{
		SkillPoint = 0,
	}
}
