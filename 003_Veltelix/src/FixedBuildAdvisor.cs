using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Advisor for the fixed plots of the main city (Council, RuneShop, Pantheon): tapping such a
/// plot shows what its building needs. With ShowBuildingMode the city shows the plot in building
/// mode instead; the advisor ends when the panel closes or the view changes.
/// </summary>
public class FixedBuildAdvisor : Advisor
{
	public bool IsStarted { get; private set; }

	public bool ShowBuildingMode { get; set; }

	public DictionaryInfo.BuildingType FixedBuildingType { get; set; }

	public override void Start()
	{
		base.Start();
		IsStarted = true;

		var building = DataHelper.GetBuildingInfo(FixedBuildingType, CityType.Main);
		if (building == null)
		{
			Stop();
			return;
		}

		if (ShowBuildingMode)
		{
			CoreBase.Game.BuildingManager.StartBuildingMode(building.Id, true, CoreBase.Game.BuildingManager.NoSlotsInCityForBuildingHandler);
			Stop();
			return;
		}

		foreach (var pair in CoreBase.Game.Dictionary.BuildingsPlacement)
		{
			var placement = pair.Value;
			if (placement.PlacementType == DictionaryInfo.PlacementType.Fixed && placement.BuildingId == building.Id)
			{
				ViewChanged += Stop;
				PanelManager.OpenBuildingPanel(CoreBase.Game.User.CurrentCityId, placement.Id, building);
				return;
			}
		}
		Stop();
	}

	public override void Stop()
	{
		base.Stop();
		ViewChanged -= Stop;
		IsStarted = false;
	}

	protected override void InternalPanelClosedHandler(DynamicControl panel)
	{
		base.InternalPanelClosedHandler(panel);
		Stop();
	}
}
