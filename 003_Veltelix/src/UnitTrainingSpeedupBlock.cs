/// <summary>
/// The training running in the barracks.
/// </summary>
public class UnitTrainingSpeedupBlock : QueueSpeedupBlock
{
	protected override Data.TimerData GetQueueData()
	{
		return DataHelper.GetUnitQueueData(Data.CityId, Data.QueueKey);
	}
}
