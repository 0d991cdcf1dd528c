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

	protected override Data.TimerData GetQueueData()
	{
		if (AllianceCityBuilding)
			return DataHelper.GetBuildingQueueData(Data.QueueKey, -1, true);
		return Data.Get<bool>("isDestroy")
			? DataHelper.GetBuildingDestroyData(Data.QueueKey, Data.CityId)
			: DataHelper.GetBuildingQueueData(Data.QueueKey, Data.CityId);
	}
}
