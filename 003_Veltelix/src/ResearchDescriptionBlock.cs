/*
 * Fills a description block with the name, description, additional info and image of a research
 * each time the research data updates. It uses the alliance research dictionary and level when the
 * data carries an alliance research type, and the personal ones otherwise, and subclasses supply
 * the additional info text.
 */
using Braredex.Vikings.Server.API.Dictionary;

public abstract class ResearchDescriptionBlock : DescriptionBlock
{
	/// <summary>
	/// The prefab and the research flag are passed to the base in the opposite order.
	/// </summary>
	protected ResearchDescriptionBlock(bool isResearch,  string prefab = null)
        :base(prefab, isResearch)
    {
    }

	protected override void ResearchUpdated()
	{
		base.ResearchUpdated();
		if (Data == null)
		{
			return;
		}
		IsLock = false;
		ResearchType researchType = Data.ResearchType;
		AllianceResearchType researchAllianceType = Data.AllianceResearchType;
		bool isAllianceResearch = researchAllianceType != AllianceResearchType.None;
		var research = isAllianceResearch
			? CoreBase.Game.Dictionary.AllianceResearches[researchAllianceType]
			: CoreBase.Game.Dictionary.Research[researchType];
		int curLevel = isAllianceResearch
			? DataHelper.GetAllianceCityResearchLevel(researchAllianceType)
			: DataHelper.GetUserResearchLevel(researchType);
		// The next level is capped at the maximum: current level 3 of 5 gives 4, and current level
		// 4 or 5 gives 5.
		int nextLevel = curLevel + 1 < research.MaxLevel
			? curLevel + 1
			: research.MaxLevel;

		// The stat at level 0 counts as 0; the description shows the current stat and the gain to
		// the next level.
		double currStats = (curLevel > 0) ? research.Levels[curLevel].Value : 0;
		try
		{
			 Name = isAllianceResearch
				? Language.ClanCity.Research_Name[(int)researchAllianceType].Value
				: Language.Researches.Name[(int)research.Type].Value;
		    Description = isAllianceResearch
		        ? string.Format(Language.ClanCity.Research_Description[(int)researchAllianceType],
		            currStats,
		            research.Levels[nextLevel].Value - currStats)
		        : string.Format(
		            Language.Researches.Description_tech[(int)research.Type],
		            currStats,
		            research.Levels[nextLevel].Value - currStats);
		}
		catch (System.Exception)
		{
		}

		// Any exception while building the name and description is swallowed, so the additional
		// info, flags and image are still updated.
		AdditionalInfo = GetAdditionalInfoString(curLevel, research.MaxLevel);
		AdditionalInfoVisibility = true;
		IsResearch = true;
		UpdateImage(research);
	}

	protected abstract string GetAdditionalInfoString(int currentLevel, int maxLevel);

	protected virtual void UpdateImage(DictionaryInfo.Research dictionaryResearch)
	{
		SetImage(BuildingImageProperty, DataHelper.GetResearchIcon(dictionaryResearch));
	}
}
