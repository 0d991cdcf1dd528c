/// <summary>
/// The running healing of the hospital, or in the resurrection tab its resurrection: how many
/// warriors recover, the time left, speed-up and cancel. The colours of its two counts come from
/// the game's version.
/// </summary>
public class HospitalUnderProgressBlock : ProgressBlock
{
	public HospitalUnderProgressBlock()
		: base("BuildingsPanel/Hospital/HospitalUnderProgressBlock")
	{
	}

	protected override void UpdateProgressTime()
	{
		if (Data == null)
			return;
		Data.RecoveryData queue = GetQueue();
		if (queue == null)
			return;

		long count = 0;
		if (queue.Units != null)
		{
			foreach (long value in queue.Units.Values)
				count += value;
		}
		Title = GetRecoveringWarriorsColor() + Helper.FormatNumberWithSeparator(count) + "[-]";
		Description = GetRecoveryQueueColor() + Language.Lazaret_Dialog.WoundedAndCapacity + "[-]";
		TimeSeconds = queue.RemainingTime;
		ScrollValue = queue.TotalTime > 0 ? 1 - queue.RemainingTime / queue.TotalTime : 1;
	}

	public override void BoostClick()
	{
		base.BoostClick();
		Data.RecoveryData queue = GetQueue();
		if (queue != null)
			PanelManager.ShowHospitalSpeedup(Data.CityId, queue.QueueKey);
	}

	public override void CancelClick()
	{
		base.CancelClick();
		Data.RecoveryData queue = GetQueue();
		if (queue != null)
			CoreBase.Server.Recovery.CancelRecover(Data.CityId, queue.QueueKey);
	}

	/// <summary>
	/// The queue of the tab the block stands in: the resurrection tab's resurrection, else the healing.
	/// </summary>
	private Data.RecoveryData GetQueue()
	{
		return FindParent<HospitalContentResurrection>() != null
			? DataHelper.GetResurrectionQueueData(Data.CityId)
			: DataHelper.GetRecoveryQueueData(Data.CityId);
	}

	protected virtual string GetRecoveringWarriorsColor()
	{
		return "[FFFFFF]";
	}

	protected virtual string GetRecoveryQueueColor()
	{
		return "[FFFFFF]";
	}
}
