/// <summary>
/// The construction or demolition (Data "isDestroy") the building speed-up panel speeds up; with
/// AllianceCityBuilding set, the alliance city construction of that queue key.
/// </summary>
public class BuildingSpeedupBlock : QueueSpeedupBlock
{
	public bool AllianceCityBuilding;

	public BuildingSpeedupBlock(string prefabName)
		: base(prefabName)
	{
	}

	protected override FreeSpeedupProcessType FreeSpeedupProcessType
	{
		get { return FreeSpeedupProcessType.Construction; }
	}

	/// <summary>
	/// The free speed-up completes a city construction once little enough time is left.
	/// </summary>
	public override void FreeBoostClick()
	{
		base.FreeBoostClick();
		if (_queueData == null || _queueData.FreeAccelerateDisabled() || AllianceCityBuilding || Data.Get<bool>("isDestroy"))
			return;
		CoreBase.Server.Building.Complete(Data.CityId, Data.QueueKey);
	}

	/// <summary>
	/// Only a city construction is completed for free: a demolition (the building plugin has no free completion
	/// of it) and a clan city construction are not offered the free speed-up.
	/// </summary>
	protected override void UpdateProgressTime()
	{
		_checkFreeSpeedup = Data != null && !AllianceCityBuilding && !Data.Get<bool>("isDestroy");
		base.UpdateProgressTime();
	}

	protected override Data.TimerData GetQueueData()
	{
		if (AllianceCityBuilding)
			return DataHelper.GetBuildingQueueData(Data.QueueKey, -1, true);
		return Data.Get<bool>("isDestroy")
			? DataHelper.GetBuildingDestroyData(Data.QueueKey, Data.CityId)
			: DataHelper.GetBuildingQueueData(Data.QueueKey, Data.CityId);
	}
}
