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
		_checkFreeSpeedup = true;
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

	protected override Data.TimerData GetQueueData()
	{
		if (AllianceCityBuilding)
			return DataHelper.GetBuildingQueueData(Data.QueueKey, -1, true);
		return Data.Get<bool>("isDestroy")
			? DataHelper.GetBuildingDestroyData(Data.QueueKey, Data.CityId)
			: DataHelper.GetBuildingQueueData(Data.QueueKey, Data.CityId);
	}
}
