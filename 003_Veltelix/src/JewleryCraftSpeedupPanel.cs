/*
 * Speeds up a jewelry stone craft through a StoneProvider taken from Data. The provider supplies
 * both the queue entry for RemainingTime and the speed-up request. The panel listens for craft
 * speed-up success to refresh the scroll. It closes itself with a delayed back if the queue entry
 * is already gone when the controls are built.
 */
using Data;

public class JewleryCraftSpeedupPanel : SpeedupPanel
{
    protected StoneProvider _stoneProvider;

    protected override double RemainingTime
    {
        get
        {
            var item = _stoneProvider.GetStoneCraftQueueData(Data.QueueKey);

            return item != null ? item.RemainingTime : 0;
        }
    }

    protected override void CreateControls()
    {
        // The provider is read before anything else, since RemainingTime, the check below and
        // UseClickHandler all dereference it.
        _stoneProvider = Data.Get<StoneProvider>("stoneProvider");

        base.CreateControls();

        DontCleanPanel = true;

        CoreBase.Server.Craft.SuccessSpeedUp += CraftSuccessSpeedUp;

        // The check comes after subscribing, so a panel that backs out this way still has a
        // handler for Clean to detach.
        if (_stoneProvider.GetStoneCraftQueueData(Data.QueueKey) == null)
        {
            PanelManager.DelayedBack();
        }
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
        var speedupBlock = new JewelryCraftSpeedupBlock();
        _background.AddChild(speedupBlock);
        return speedupBlock;
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        // The sound plays before the request, whatever the request's outcome.
        SoundManager.Instance.PlaySoundByName("apply_subject");

        _stoneProvider.SpeedupStoneCraft(Data.CityId, Data.QueueKey, data.Item.Id, data.Money, data.Count);
        data.Result = true;
    }
}
