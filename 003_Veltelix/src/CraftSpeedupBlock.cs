/// <summary>
/// The armor being crafted in the forge.
/// </summary>
public class CraftSpeedupBlock : QueueSpeedupBlock
{
	protected override Data.TimerData GetQueueData()
	{
		return CoreBase.Game.User.CraftQueue.ContainsKey(Data.QueueKey) ? CoreBase.Game.User.CraftQueue[Data.QueueKey] : null;
	}
}
