using System;
using Data;

/// <summary>
/// Said when a building is asked for while another is built: speed the running one up, or hire the
/// second builder to build two at once.
/// </summary>
public class BuildingIsInProgressWithSecondBuilder : DynamicControl
{
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	public BuildingIsInProgressWithSecondBuilder()
		: base("Dialogs/BuildingIsInProgressWithSecondBuilder")
	{
		Text = GetBusyText();
	}

	public EZData.Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	/// <summary>
	/// Names the building that occupies the builder of the current city.
	/// </summary>
	public static string GetBusyText()
	{
		foreach (BuildingData buildingData in DataHelper.GetCity(CoreBase.Game.User.CurrentCityId).BuildingsQueue.Values)
		{
			return buildingData.Level == 1
				? String.Format(Language.BuildingInfo.BuildingsConstructionInProgress, DataHelper.GetBuildingName(buildingData))
				: String.Format(Language.SpeedUpProcess_Dialog.BuildingIsImprovedUpToLevel, DataHelper.GetBuildingName(buildingData), buildingData.Level);
		}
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
	}

	public void HireClick()
	{
		PanelManager.Back();
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HireSecondBuilderPanel>(), new PanelData { CityId = CoreBase.Game.User.CurrentCityId });
	}
}
