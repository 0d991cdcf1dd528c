/*
 * Shows the hero's free skill points for either the normal or the monster tree and decides whether
 * the block and its reset button are visible. When setId is positive, the data comes from a saved
 * set instead of the hero's live skills.
 */
using EZData;
using Braredex.Vikings.Server.API;

public class HeroSkillTreePointsBlock : SkillTreePointsBlock
{
	protected readonly int _setId;

	/// <summary>
	/// IsMonster has to be set before UpdateData runs, because the point count shown depends on it.
	/// </summary>
	public HeroSkillTreePointsBlock(bool isMonsterTree, int setId, string prefabName = "Hero/Tree/HeroSkillTreePointsBlock") : base(prefabName)
	{
		_setId = setId;
		IsMonster = isMonsterTree;
		UpdateData();
	}

	public Property<bool> IsMonsterProperty
	{
		get;
	} = new Property<bool>();

	public bool IsMonster
	{
		get
		{
			return IsMonsterProperty.GetValue();
		}
		set
		{
			IsMonsterProperty.SetValue(value);
		}
	}

	public override void ResetSkillsClick()
	{
		PanelManager.OpenHeroSkillResetDialog(IsMonster);
		SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
	}

	public void UpdateData()
	{
		var heroData = CoreBase.Game.User.CurrentCity.Hero;
		var skills = heroData.Skills;
		var freePoints = heroData.FreePoints;
		var freeMonsterPoints = heroData.FreePointsMonster;
		// A setId of 0 or less means the hero's own skills. A positive id indexes heroData.Sets.
		var isSetSelected = _setId > 0;
		if (isSetSelected)
		{
			var setData = heroData.Sets[_setId];
			skills = setData.Skills;
			freePoints = setData.FreePoints;
			freeMonsterPoints = setData.FreeMonsterPoints;
		}
		var currentFreePoints = IsMonster ? freeMonsterPoints : freePoints;
		SkillPoints = currentFreePoints.ToString();
		// When skills are learned, the block stays visible until every dictionary skill reaches
		// its MaxLevel. For example, one skill at level 2 of a max of 5 keeps it shown. Reset is
		// offered only for the live tree.
		if (skills.Count > 0)
		{
			var heroSkills = CoreBase.Game.Dictionary.HeroSkills;
			var allSkillsMax = true;
			foreach (var kvp in heroSkills)
			{
				var skillData = kvp.Value;
				var level = 0;
				if (!skills.TryGetValue(skillData.Id, out level) || level < skillData.MaxLevel)
				{
					allSkillsMax = false;
					break;
				}
			}
			IsVisible = !allSkillsMax;
			IsResetButtonVisible = !isSetSelected;
		}
		else
		{
			// With no skills learned, visibility follows both point pools, whatever IsMonster is.
			IsVisible = freePoints > 0 || freeMonsterPoints > 0;
			IsResetButtonVisible = false;
		}
	}
}
