/*
 * Speeds up an entry in the user's craft queue, looked up by Data.QueueKey. Uses go to the craft
 * server API, and each craft speed-up success refreshes the scroll while the panel is subscribed,
 * between CreateControls and Clean.
 */
using Data;

public class CraftSpeedupPanel : SpeedupPanel
{
	protected override double RemainingTime
	{
		get
		{
			// The indexer is read only after ContainsKey succeeds, so a finished or missing entry
			// gives zero instead of a failed lookup.
			var item = CoreBase.Game.User.CraftQueue.ContainsKey(Data.QueueKey)
				? CoreBase.Game.User.CraftQueue[Data.QueueKey]
				: null;

			return item != null ? item.RemainingTime : 0;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		CoreBase.Server.Craft.SuccessSpeedUp += CraftSuccessSpeedUp;
	}

	public override void Clean()
	{
		base.Clean();

		CoreBase.Server.Craft.SuccessSpeedUp -= CraftSuccessSpeedUp;
	}

	private void CraftSuccessSpeedUp(UpdateTypes type, Data.CraftEventData data)
	{
		UpdateScroll();
	}


	protected override SpeedupBlock AddSpeedupBlock()
	{
		var speedupBlock = new CraftSpeedupBlock();
		_background.AddChild(speedupBlock);
		return speedupBlock;
	}

	protected override void UseClickHandler(BaseItem.UseItemData data)
	{
        CoreBase.Server.Craft.SpeedupCraft(Data.CityId, Data.QueueKey, data.Item.Id, data.Money, data.Count);
        data.Result = true;
	}
}
