using Data;

/// <summary>
/// A building being built, upgraded or pulled down (IsDestroy) in the progress list of the HUD; a
/// tap on the icon opens the building, Accelerate its speed-up.
/// </summary>
public class BuildingProgressItem : ProgressItem
{
	public BuildingProgressItem(BuildingData queueData, bool isDestroy)
		: base(queueData)
	{
		QueueData = queueData;
		IsDestroy = isDestroy;
		// A city construction is completed for free once little enough time is left.
		_checkFreeAcceleration = !isDestroy && !queueData.IsAllianceBuilding;
		ActionName = isDestroy ? Language.City_Dialog.DemolishingBuilding
			: queueData.Level <= 1 ? Language.City_Dialog.ConstructingBuilding : Language.City_Dialog.UpgradingBuilding;
	}

	public BuildingData QueueData { get; private set; }

	public bool IsDestroy { get; private set; }

	protected override FreeSpeedupProcessType FreeSpeedupProcessType
	{
		get { return FreeSpeedupProcessType.Construction; }
	}

	protected override void FreeAccelerateInternal()
	{
		CoreBase.Server.Building.Complete(QueueData.CityId, QueueData.QueueKey);
	}

	public override void IconClick()
	{
		base.IconClick();
		PanelManager.OpenBuildingPanel(QueueData);
	}

	public override void Accelerate()
	{
		if (QueueData.IsAllianceBuilding)
			PanelManager.ShowAllianceCityBuildingSpeedup(QueueData.QueueKey);
		else
			PanelManager.ShowBuildingSpeedup(QueueData.CityId, IsDestroy ? QueueData.DestroyKey : QueueData.QueueKey, IsDestroy);
	}
}
