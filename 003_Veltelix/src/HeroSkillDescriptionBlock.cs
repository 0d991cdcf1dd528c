/// <summary>
/// A skill of the hero or counselor (Data.SkillId, Data.HumanProvider): icon, name, description and
/// the level reached; the game's version words the level.
/// </summary>
public class HeroSkillDescriptionBlock : DescriptionBlock
{
	public HeroSkillDescriptionBlock(string prefab = null)
		: base(prefab, false)
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		HumanDataProvider human = Data.HumanProvider ?? UserHeroDataProvider.Instance;
		DictionaryInfo.IHumanSkill skill;
		if (!human.TryGetDictionarySkillById(Data.SkillId, out skill))
			return;
		int level;
		human.SkillsLevels.TryGetValue(Data.SkillId, out level);
		Name = human.TextProvider.GetSkillName(Data.SkillId, false);
		Description = human.TextProvider.GetSkillDescription(Data.SkillId, false);
		AdditionalInfo = GetAdditionalInfoString(level, skill.MaxLevel);
		AdditionalInfoVisibility = true;
		SetImage(BuildingImageProperty, skill.Icon);
	}

	protected virtual string GetAdditionalInfoString(int currentLevel, int maxLevel)
	{
		return string.Format("{0}/{1}", currentLevel, maxLevel);
	}
}
