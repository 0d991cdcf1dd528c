/*
 * Rebuilds the bonus rows each time ResearchUpdated runs, once at creation and again on each later
 * call. It clears the old rows, reads the player's level and the research's max level, adds a
 * percentage row comparing current and next value, and adds experience and power rows only while a
 * higher level remains.
 */
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// What the research (Data.ResearchType) gives at the level reached and at the next, and what its
/// next level rewards: hero experience and power.
/// </summary>
public class ResearchBonusBlock : BonusBlock
{
	protected override void CreateControls()
	{
		base.CreateControls();
		ResearchUpdated();
	}

	protected override void ResearchUpdated()
	{
		base.ResearchUpdated();
		if (Data == null)
			return;
		DictionaryInfo.Research research = DataHelper.GetResearch(Data.ResearchType);
		if (research == null)
		{
			// An unknown research hides the whole block instead of showing empty rows.
			Visible = false;
			return;
		}
		// Old rows are removed first, so repeated updates don't stack rows.
		CleanChilds();
		Caption = Language.Researches_Dialog.Bonuses;
		int level = DataHelper.GetUserResearchLevel(Data.ResearchType);
		// At max level the next level equals the current one, e.g. level 10 of max 10 gives next
		// 10, so the value row repeats itself and the reward rows below are skipped.
		int nextLevel = level < research.MaxLevel ? level + 1 : level;
		// Level 0 means not yet researched, so the current value shows as 0; a level missing from
		// the Levels map does the same.
		DictionaryInfo.ResearchLevel current = level > 0 && research.Levels.ContainsKey(level) ? research.Levels[level] : null;
		DictionaryInfo.ResearchLevel next = research.Levels.ContainsKey(nextLevel) ? research.Levels[nextLevel] : null;

		AddRow(Language.Researches_Dialog.Value, current != null ? (float)current.Value : 0, next != null ? (float)next.Value : 0, BonusBlockItem.BonusValueType.Percentage);
		// Experience and power are what reaching the next level rewards, so both columns of these
		// rows show the next level's number.
		if (next != null && nextLevel > level)
		{
			AddRow(Language.Researches_Dialog.Experience, next.Xp, next.Xp, BonusBlockItem.BonusValueType.General);
			AddRow(Language.Researches_Dialog.Power, next.Power, next.Power, BonusBlockItem.BonusValueType.General);
		}
	}

	private void AddRow(string text, float value, float nextValue, BonusBlockItem.BonusValueType valueType)
	{
		AddChild(new Row(text, value, nextValue, valueType));
	}

	private class Row : BonusBlockItem
	{
		public Row(string text, float value, float nextValue, BonusValueType valueType)
		{
			BonusText = text;
			BottomLineVisible = true;
			CurrentBonusValue = GetStringByValueType(value, nextValue, valueType, valueType == BonusValueType.General);
		}
	}
}
