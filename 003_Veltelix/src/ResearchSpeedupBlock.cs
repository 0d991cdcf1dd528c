/// <summary>
/// The research running in the academy.
/// </summary>
public class ResearchSpeedupBlock : QueueSpeedupBlock
{
	protected override Data.TimerData GetQueueData()
	{
		return DataHelper.GetResearchQueueData(Data.QueueKey, false);
	}
}
