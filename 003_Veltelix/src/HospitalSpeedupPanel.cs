/*
 * Speeds up a hospital recovery queue entry. Its remaining time is read for the user's current
 * city, and uses are sent to the recovery server API. Each recovery speed-up success refreshes the
 * scroll. Clean also runs an optional callback that the opener passed in Data.
 */
using Data;

public class HospitalSpeedupPanel : SpeedupPanel
{
	protected override double RemainingTime
	{
		get
		{
			var item = DataHelper.GetHospitalQueueData(CoreBase.Game.User.CurrentCityId, Data.QueueKey);

			return item != null ? item.RemainingTime : 0;
		}
	}

	protected override void CreateControls()
	{
        base.CreateControls();

		CoreBase.Server.Recovery.SuccessSpeedUp += RecoverySuccessSpeedUp;
	}

	public override void Clean()
	{
		base.Clean();

        // The "changeVisibility" callback is optional: it runs only if Data holds the key and the
        // stored handler is not null.
        if (Data.Contain("changeVisibility"))
	    {
	        var changeVisibilityHandler = Data.Get<EmptyHandler>("changeVisibility");
	        if (changeVisibilityHandler != null)
	        {
                changeVisibilityHandler();
	        }
	    }

		CoreBase.Server.Recovery.SuccessSpeedUp -= RecoverySuccessSpeedUp;
	}

	private void RecoverySuccessSpeedUp(UpdateTypes type, Data.RecoveryEventData data)
	{
		UpdateScroll();
	}


	protected override SpeedupBlock AddSpeedupBlock()
	{
		var speedupBlock = new HospitalSpeedupBlock();
		_background.AddChild(speedupBlock);
		return speedupBlock;
	}

	protected override void UseClickHandler(BaseItem.UseItemData data)
	{
		CoreBase.Server.Recovery.Speedup(Data.CityId, Data.QueueKey, data.Item.Id, data.Money, data.Count);
		data.Result = true;
	}
}
