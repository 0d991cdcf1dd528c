/*
 * Speedup panel for a unit training queue: the remaining time comes from the unit queue for the
 * panel's CityId and QueueKey, using an item sends a Speedup request for that city and queue, and
 * successful-speedup events refresh the list marks.
 */
using System;
using Data;
using ItemData = DictionaryInfo.Item;

public class UnitTrainingSpeedupPanel: SpeedupPanel
{
	/// <summary>
	/// Raised from Clean, after base teardown and unsubscription, not when the panel is created.
	/// </summary>
	public event EmptyHandler Created;

	/// <summary>
	/// A missing queue reports zero, which makes the base panel close on the next frame.
	/// </summary>
	protected override double RemainingTime { get { 
			UnitData train = DataHelper.GetUnitQueueData(Data.CityId, Data.QueueKey);
			return train == null ? 0 : train.RemainingTime; } }

	protected override void CreateControls()
	{
		base.CreateControls();
		CoreBase.Server.Unit.SuccessSpeedUp += UnitsSuccessSpeedUp;
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Server.Unit.SuccessSpeedUp -= UnitsSuccessSpeedUp;
		if (Created != null)
		{
			Created();
		}
	}

	void UnitsSuccessSpeedUp(UpdateTypes type, UnitEventData data)
	{
		UpdateScroll();
	}

	protected override SpeedupBlock AddSpeedupBlock()
	{
		UnitTrainingSpeedupBlock speedupBlock = IoCSetup.Resolve<UnitTrainingSpeedupBlock>();
		_background.AddChild(speedupBlock);
		return speedupBlock;
	}

	/// <summary>
	/// Result is set to true as soon as the request is sent, before any server reply arrives.
	/// </summary>
	protected override void UseClickHandler(BaseItem.UseItemData data)
	{
		CoreBase.Server.Unit.Speedup(Data.CityId, Data.QueueKey, data.Item.Id, data.Money, data.Count);
		data.Result = true;
	}
}
