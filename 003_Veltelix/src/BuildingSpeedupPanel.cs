/*
 * Speeds up a building queue entry that is either under construction or being destroyed, as chosen
 * by the "isDestroy" flag in Data. That flag decides both which queue RemainingTime reads and
 * which server call a use sends. The handler for the building speed-up success event is attached
 * in CreateControls and detached in Clean, and each success refreshes the scroll.
 */
using Data;

public class BuildingSpeedupPanel : SpeedupPanel
{
    protected override double RemainingTime
    {
        get
        {
            var isDestroy = Data.Get<bool>("isDestroy");

            var item = isDestroy
                ? DataHelper.GetBuildingDestroyData(Data.QueueKey, Data.CityId)
                : DataHelper.GetBuildingQueueData(Data.QueueKey, Data.CityId);

            // A queue entry that no longer exists yields zero remaining time.
            return item != null ? item.RemainingTime : 0;
        }
    }

	protected override void CreateControls()
	{
		base.CreateControls();

		CoreBase.Server.Building.SuccessSpeedUp += BuildingSuccessSpeedUp;
	}

	public override void Clean()
	{
		base.Clean();

		CoreBase.Server.Building.SuccessSpeedUp -= BuildingSuccessSpeedUp;
	}

	private void BuildingSuccessSpeedUp(UpdateTypes type, Data.BuildingEventData data)
	{
		UpdateScroll();
	}

    protected override SpeedupBlock AddSpeedupBlock()
    {
        var speedupBlock = new BuildingSpeedupBlock("Blocks/Speedup");
        _background.AddChild(speedupBlock);
		return speedupBlock;
    }

	protected override void UseClickHandler(BaseItem.UseItemData data)
	{
        if (Data.Get<bool>("isDestroy"))
        {
            CoreBase.Server.Building.DestroySpeedUp(Data.CityId, Data.QueueKey, data.Item.Id, data.Money, data.Count);
        }
        else
        {
            CoreBase.Server.Building.SpeedUp(Data.CityId, Data.QueueKey, data.Item.Id, data.Money, data.Count);
        }

        // Result is set as soon as the request is sent, without waiting for the reply; the list is
        // refreshed later by the success event.
        data.Result = true;
	}
}
