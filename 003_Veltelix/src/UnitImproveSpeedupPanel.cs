/*
 * Speedup panel for a unit improvement queue: the remaining time comes from the improvement queue
 * for QueueKey, using an item sends a SpeedUp request to the server, and successful-speedup events
 * refresh the list marks.
 */
using Data;
using ItemData = DictionaryInfo.Item;

public class UnitImproveSpeedupPanel : SpeedupPanel
{
	/// <summary>
	/// Raised from Clean, after teardown and unsubscription, despite its name.
	/// </summary>
	public event EmptyHandler Created;

	/// <summary>
	/// A missing queue reports zero, which makes the base panel close itself.
	/// </summary>
	protected override double RemainingTime { get { 
			UnitImproveQueueData queue = DataHelper.GetUnitImproveQueueData(Data.QueueKey);
			return queue == null ? 0 : queue.RemainingTime; } }

	protected override void CreateControls()
	{
		base.CreateControls();
		CoreBase.Server.UnitsImprove.SuccessSpeedUp += UnitsSuccessSpeedUp;
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Server.UnitsImprove.SuccessSpeedUp -= UnitsSuccessSpeedUp;
		if (Created != null)
		{
			Created();
		}
	}

	void UnitsSuccessSpeedUp(UpdateTypes type, UnitImproveQueueEventData data)
	{
		UpdateScroll();
	}


	protected override SpeedupBlock AddSpeedupBlock()
	{
		UnitImproveSpeedupBlock speedupBlock = IoCSetup.Resolve<UnitImproveSpeedupBlock>();
		_background.AddChild(speedupBlock);
		return speedupBlock;
	}

	/// <summary>
	/// Result is set to true right after the request is sent, without waiting for a server reply.
	/// </summary>
	protected override void UseClickHandler(BaseItem.UseItemData data)
	{
		CoreBase.Server.UnitsImprove.SpeedUp(Data.QueueKey, data.Item.Id, data.Money, data.Count);
		data.Result = true;
	}
}
