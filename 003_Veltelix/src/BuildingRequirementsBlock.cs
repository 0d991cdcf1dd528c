using Data;

/// <summary>
/// What the next level of the building asks for that the city does not yet have; hidden when
/// nothing is missing.
/// </summary>
public class BuildingRequirementsBlock : RequirementBlock
{
	protected override void BuildingsUpdated()
	{
		base.BuildingsUpdated();
		if (Data == null)
			return;
		BuildingData data = Data.Get<BuildingData>("buildingData");
		DictionaryInfo.Building building = data != null ? data.Building : Data.Get<DictionaryInfo.Building>("building");
		int level = data != null ? data.Level + 1 : 1;
		CleanChilds();
		DictionaryInfo.Condition problems = building != null && level <= building.MaxLevel
			? DataHelper.GetUpgradeProblems(Data.CityId, level, building) : null;
		Visible = problems != null && problems.Requirements.Count > 0;
		FillRequirements(problems);
	}
}
