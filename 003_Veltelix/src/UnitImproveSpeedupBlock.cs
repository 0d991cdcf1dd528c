/// <summary>
/// The unit improvement running in the gym.
/// </summary>
public class UnitImproveSpeedupBlock : QueueSpeedupBlock
{
	protected override Data.TimerData GetQueueData()
	{
		return DataHelper.GetUnitImproveQueueData(Data.QueueKey);
	}
}
