using System;
using Data;

/// <summary>
/// Said when a building is asked for while another is built or pulled down: speed the running one up, or
/// hire the second builder to build two at once (HireVisible while he is not hired).
/// </summary>
public class BuildingIsInProgressWithSecondBuilder : DynamicControl
{
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<bool> _privateHireVisibleProperty = new EZData.Property<bool>();

	public BuildingIsInProgressWithSecondBuilder()
		: base("Dialogs/BuildingIsInProgressWithSecondBuilder")
	{
		Text = GetBusyText();
		HireVisible = !CoreBase.Game.User.Boosts.ContainsKey(Braredex.Vikings.Server.API.Dictionary.BoostType.ParallelBuilding);
	}

	public EZData.Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }
	public EZData.Property<bool> HireVisibleProperty { get { return _privateHireVisibleProperty; } }
	public bool HireVisible { get { return HireVisibleProperty.GetValue(); } set { HireVisibleProperty.SetValue(value); } }

	/// <summary>
	/// Names the building that occupies the builder of the current city: built, upgraded or pulled down.
	/// </summary>
	public static string GetBusyText()
	{
		CityData city = DataHelper.GetCity(CoreBase.Game.User.CurrentCityId);
		foreach (BuildingData buildingData in city.BuildingsQueue.Values)
		{
			return buildingData.Level == 1
				? String.Format(Language.BuildingInfo.BuildingsConstructionInProgress, DataHelper.GetBuildingName(buildingData))
				: String.Format(Language.SpeedUpProcess_Dialog.BuildingIsImprovedUpToLevel, DataHelper.GetBuildingName(buildingData), buildingData.Level);
		}
		foreach (BuildingData buildingData in city.DestroyQueue.Values)
			return String.Format(Language.City_Dialog.DemolishingBuilding, DataHelper.GetBuildingName(buildingData));
		return string.Empty;
	}

	public void SpeedUpClick()
	{
		int cityId = CoreBase.Game.User.CurrentCityId;
		foreach (string queueKey in DataHelper.GetCity(cityId).BuildingsQueue.Keys)
		{
			PanelManager.Back();
			PanelManager.ShowBuildingSpeedup(cityId, queueKey);
			return;
		}
		foreach (string destroyKey in DataHelper.GetCity(cityId).DestroyQueue.Keys)
		{
			PanelManager.Back();
			PanelManager.ShowBuildingSpeedup(cityId, destroyKey, true);
			return;
		}
	}

	public void HireClick()
	{
		PanelManager.Back();
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HireSecondBuilderPanel>(), new PanelData { CityId = CoreBase.Game.User.CurrentCityId });
	}
}
