/// <summary>
/// The progress block of a speed-up panel: the queue entry it shows is looked up again each frame,
/// so a speed-up or a finished entry shows at once.
/// </summary>
public abstract class QueueSpeedupBlock : SpeedupBlock
{
	protected QueueSpeedupBlock()
	{
	}

	protected QueueSpeedupBlock(string prefabName)
		: base(prefabName)
	{
	}

	/// <summary>
	/// The queue entry of the panel's Data.QueueKey, or null once it is gone.
	/// </summary>
	protected abstract Data.TimerData GetQueueData();

	protected override void UpdateProgressTime()
	{
		if (Data != null)
			_queueData = GetQueueData();
		base.UpdateProgressTime();
	}
}
