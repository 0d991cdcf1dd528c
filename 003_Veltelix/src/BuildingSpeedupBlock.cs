/// <summary>
/// The construction or demolition (Data "isDestroy") the building speed-up panel speeds up.
/// </summary>
public class BuildingSpeedupBlock : QueueSpeedupBlock
{
	public BuildingSpeedupBlock(string prefabName)
		: base(prefabName)
	{
		_checkFreeSpeedup = true;
	}

	protected override Data.TimerData GetQueueData()
	{
		return Data.Get<bool>("isDestroy")
			? DataHelper.GetBuildingDestroyData(Data.QueueKey, Data.CityId)
			: DataHelper.GetBuildingQueueData(Data.QueueKey, Data.CityId);
	}
}
