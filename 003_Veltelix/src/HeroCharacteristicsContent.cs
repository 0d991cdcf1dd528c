/*
 * Builds a scrolling list with one row per learned hero skill, looking up each skill id and level
 * in the game dictionary for its type, name and bonus value, and falls back to a message when no
 * row was added.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The bonuses a hero's learned skills give (skill id → level), one row each; EmptyHeroSkillsStats
/// when none is learned.
/// </summary>
public class HeroCharacteristicsContent : DynamicControl
{
	private readonly Dictionary<int, int> _skillsLevels;
	protected Scroll _scroll;

	public HeroCharacteristicsContent(Dictionary<int, int> skillsLevels)
		: base("EmptyControlWithBackground")
	{
		_skillsLevels = skillsLevels;
		IsFlexibleWidth = IsFlexibleHeight = true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(new VBorderSpacingControl(11));
		_scroll = AddChild(new Scroll());
		foreach (KeyValuePair<int, int> skill in _skillsLevels)
		{
			DictionaryInfo.HeroSkill info;
			DictionaryInfo.HeroLevel level;
			// No row is added for a level of zero or below, a skill id absent from the dictionary,
			// or a level that skill does not define; for example, an entry of 3 → 0 adds nothing.
			if (skill.Value <= 0 || !CoreBase.Game.Dictionary.HeroSkills.TryGetValue(skill.Key, out info)
				|| !info.Levels.TryGetValue(skill.Value, out level))
				continue;
			_scroll.AddChild(new HeroCharacteristicsItem(info.Type, (string)Language.Hero_Skills.Name[skill.Key], level.Value));
		}
		// This is checked after the loop, so the message also appears when every entry was
		// skipped, not only when the map is empty.
		if (_scroll.ChildCount == 0)
			_scroll.AddChild(new MessageBlock(Language.PalaceWarrior_Dialog.EmptyHeroSkillsStats));
		AddChild(new VBottomBorderSpacingControl(12));
	}
}
