/// <summary>
/// The task of the panel's Data.QueueKey being sped up.
/// </summary>
public class TaskSpeedupBlock : QueueSpeedupBlock
{
	protected override Data.TimerData GetQueueData()
	{
		return DataHelper.GetTaskData(Data.QueueKey);
	}
}
