/// <summary>
/// The upgrade of an ace.
/// </summary>
public class AceUpgradeSpeedupBlock : QueueSpeedupBlock
{
	protected override Data.TimerData GetQueueData()
	{
		return DataHelper.GetAceUpgradeQueueData(Data.QueueKey, 0);
	}
}
