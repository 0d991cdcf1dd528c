/// <summary>
/// Returns the localized building label, ": " and the building's name.
/// </summary>
public class BuildingPanelHelper
{
	public virtual string GetBuildingCaption(DictionaryInfo.Building building)
	{
		return Language.BuildingInfo.Building + ": " + DataHelper.GetBuildingName(building, 0);
	}
}
