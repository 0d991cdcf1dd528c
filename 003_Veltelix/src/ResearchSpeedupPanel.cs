/*
 * Speeds up an entry in the research queue, looked up by Data.QueueKey. The request goes to the
 * research server API, and each research speed-up success refreshes the scroll while the panel is
 * subscribed.
 */
using Data;

public class ResearchSpeedupPanel : SpeedupPanel
{
	protected override double RemainingTime
	{
		get
		{
            var item = DataHelper.GetResearchQueueData(Data.QueueKey, false);

			return item != null ? item.RemainingTime : 0;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		CoreBase.Server.Research.SuccessSpeedUp += ResearchSuccessSpeedUp;
	}

	public override void Clean()
	{
		base.Clean();

		CoreBase.Server.Research.SuccessSpeedUp -= ResearchSuccessSpeedUp;
	}

	private void ResearchSuccessSpeedUp(UpdateTypes type, Data.ResearchEventData data)
	{
		UpdateScroll();
	}


	protected override SpeedupBlock AddSpeedupBlock()
	{
		var speedupBlock = new ResearchSpeedupBlock();
		_background.AddChild(speedupBlock);
		return speedupBlock;
	}

	protected override void UseClickHandler(BaseItem.UseItemData data)
	{
        // The research request takes only the queue key, with no city id.
        CoreBase.Server.Research.SpeedUp(Data.QueueKey, data.Item.Id, data.Money, data.Count);
        data.Result = true;
	}
}
