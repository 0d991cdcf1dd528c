/// <summary>
/// Fills a building's description, level line, image and lock flag from Data, which holds either a
/// dictionary building under "building" or a built instance under "buildingData", and the first key
/// found wins. CreateControls runs the same refresh as a buildings update, so the block is also
/// filled when it is created.
/// </summary>
public class BuildingDescriptionBlock : DescriptionBlock
{
	#region Constructors

	public BuildingDescriptionBlock()
		: base(null, false)
	{
	}

	#endregion

	#region Methods

	protected override void CreateControls()
	{
		base.CreateControls();

		BuildingsUpdated();
	}

	protected override void BuildingsUpdated()
	{
		base.BuildingsUpdated();

		if (Data == null) return;

		// Cleared first, so the buildingData path always ends unlocked.
		IsLock = false;

		var buildingType = Data.Get<DictionaryInfo.Building>("building");
		if (buildingType != null)
		{
			Description = DataHelper.GetBuildingDescription(buildingType);
			UpdateAdditionalInfo(null);
			SetImage(BuildingImageProperty, DataHelper.GetBuildingStoreIcon(buildingType));
			// Checks the requirements for reaching level 1, and any unmet requirement locks the
			// entry.
			var p = DataHelper.GetUpgradeProblems(Data.CityId, 1, buildingType);
			IsLock = (p != null && p.Requirements.Count > 0);
			return;
		}

		var buildingData = Data.Get<Data.BuildingData>("buildingData");
		if (buildingData == null) return;
		Description = DataHelper.GetBuildingDescription(buildingData.Building);
		UpdateAdditionalInfo(buildingData);
		SetImage(BuildingImageProperty, DataHelper.GetBuildingLevelIcon(buildingData));
	}

	protected virtual void UpdateAdditionalInfo(Data.BuildingData data)
	{
		if (data == null || data.Level == 0)
		{
			AdditionalInfo = string.Empty;
			AdditionalInfoVisibility = false;
		}
		else
		{
			AdditionalInfo = string.Format(Language.BuildingInfo.LevelOfBuilding, data.Level, data.Building.MaxLevel);
			AdditionalInfoVisibility = true;
		}
	}

	#endregion
}
