/// <summary>
/// The research running in the academy, or the alliance research with AllianceResearch set.
/// </summary>
public class ResearchSpeedupBlock : QueueSpeedupBlock
{
	public bool AllianceResearch;

	protected override Data.TimerData GetQueueData()
	{
		return DataHelper.GetResearchQueueData(Data.QueueKey, AllianceResearch);
	}
}
