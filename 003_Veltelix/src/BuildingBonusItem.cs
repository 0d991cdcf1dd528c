using DictionaryInfo;

/// <summary>
/// A bonus row of the building panel: the bonus at the building's level and what the next level
/// adds. Experience, counselor experience and power are the reward of the next upgrade.
/// </summary>
public class BuildingBonusItem : BonusBlockItem
{
	private readonly BuildingBonusType _bonusType;

	public BuildingBonusItem(BuildingBonusType bonusType)
	{
		_bonusType = bonusType;
		BottomLineVisible = true;
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		if (Data == null)
			return;

		Data.BuildingData owner = Data.Get<Data.BuildingData>("buildingData");
		Building building = owner != null ? owner.Building : Data.Get<Building>("building");
		if (building == null)
			return;

		int level = owner != null ? System.Math.Min(owner.Level, building.MaxLevel) : 0;
		int nextLevel = level < building.MaxLevel ? level + 1 : level;
		float value = GetValue(building, level);
		float nextValue = GetValue(building, nextLevel);

		BonusText = GetBonusText();
		switch (_bonusType)
		{
			case BuildingBonusType.Xp:
			case BuildingBonusType.CounselorXp:
			case BuildingBonusType.Power:
				CurrentBonusValue = GetStringByValueType(value, nextValue, BonusValueType.General, true);
				break;
			case BuildingBonusType.HeroPoints:
			case BuildingBonusType.HeroMonsterPoints:
			case BuildingBonusType.MarchesNumber:
			case BuildingBonusType.UnitsInMarch:
			case BuildingBonusType.MaxNumberOfReinforcements:
			case BuildingBonusType.MaxSizeOfResourcesHelp:
			case BuildingBonusType.HospitalCapacity:
			case BuildingBonusType.NumberOfUnitsInTraining:
				CurrentBonusValue = GetStringByValueType(value, nextValue, BonusValueType.Count, false);
				break;
			default:
				CurrentBonusValue = GetStringByValueType(value, nextValue, BonusValueType.Percentage, false);
				break;
		}
	}

	private float GetValue(Building building, int level)
	{
		BuildingLevel buildingLevel;
		double value;
		if (level == 0 || !building.Levels.TryGetValue(level, out buildingLevel))
			return 0;
		// The hero xp and power of a level stand in the level itself, as a gym improvement's do.
		if (_bonusType == BuildingBonusType.Xp || _bonusType == BuildingBonusType.Power)
			return _bonusType == BuildingBonusType.Xp ? buildingLevel.Xp : buildingLevel.Power;
		return buildingLevel.Bonuses.TryGetValue(_bonusType, out value) ? (float)value : 0;
	}

	private string GetBonusText()
	{
		switch (_bonusType)
		{
			case BuildingBonusType.Xp:
				return Language.RewardForBuildingsImprovement.HeroXp;
			case BuildingBonusType.CounselorXp:
				return Language.Advisor.ShamansExperience;
			case BuildingBonusType.Power:
				return Language.RewardForBuildingsImprovement.Power;
			default:
				return LanguageHelper.GetDescriptionByBuildingBonusType(_bonusType);
		}
	}
}
