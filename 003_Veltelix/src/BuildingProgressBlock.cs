using Data;

/// <summary>
/// The building's construction, upgrade or demolition in progress: time left, speed-up; hidden while
/// the building is not queued. QueueData is the queue entry shown.
/// </summary>
public class BuildingProgressBlock : ProgressBlock
{
	public BuildingProgressBlock()
		: base("Blocks/Progress")
	{
		// The building plugin has no request that cancels a city building's construction.
		CancelEnabled = false;
	}

	public BuildingData QueueData { get; protected set; }

	/// <summary>
	/// QueueData is the building's demolition (its key the demolition key).
	/// </summary>
	public bool IsDestroy { get; protected set; }

	protected override void BuildingsUpdated()
	{
		base.BuildingsUpdated();
		if (Data == null)
			return;
		BuildingData building = Data.Get<BuildingData>("buildingData");
		// The store's panel has no building yet: a city building's construction is found by the placement.
		QueueData = building != null ? DataHelper.GetQueueBuilding(building.Key, Data.CityId, building.IsAllianceBuilding)
			: Data.Get<DictionaryInfo.Building>("building").IsAllianceBuilding ? null : DataHelper.GetQueueBuildingByPlacementId(Data.PlacementId, Data.CityId);
		IsDestroy = QueueData == null && building != null && (QueueData = DataHelper.GetDestroyBuilding(building.Key, Data.CityId, building.IsAllianceBuilding)) != null;
		Visible = QueueData != null;
		if (QueueData != null)
			Title = DataHelper.GetBuildingName(QueueData);
	}

	protected override void UpdateProgressTime()
	{
		if (QueueData == null)
			return;
		// As in the HUD's progress list, a demolition has no free speed-up.
		FreeBoostEnabled = !IsDestroy && !QueueData.IsAllianceBuilding && QueueData.RemainingTime < DataHelper.GetFreeSpeedupSeconds(FreeSpeedupProcessType.Construction);
		TimeSeconds = QueueData.RemainingTime;
		ScrollValue = QueueData.TotalTime > 0 ? 1 - QueueData.RemainingTime / QueueData.TotalTime : 1;
	}

	public override void BoostClick()
	{
		base.BoostClick();
		if (QueueData != null)
			ShowBuildingSpeedup();
	}

	public override void CancelClick()
	{
		base.CancelClick();
		if (QueueData != null)
			CancelQueue();
	}

	/// <summary>
	/// Once little enough time is left the construction is completed for free.
	/// </summary>
	public override void FreeBoostClick()
	{
		base.FreeBoostClick();
		if (QueueData == null || QueueData.FreeAccelerateDisabled())
			return;
		CoreBase.Server.Building.Complete(Data.CityId, QueueData.QueueKey);
	}

	/// <summary>
	/// A city building's construction is not cancelled (its button is disabled); the alliance city's version is.
	/// </summary>
	protected virtual void CancelQueue()
	{
	}

	protected virtual void ShowBuildingSpeedup()
	{
		PanelManager.ShowBuildingSpeedup(Data.CityId, IsDestroy ? QueueData.DestroyKey : QueueData.QueueKey, IsDestroy);
	}
}
