/*
 * Speedup panel for an ace upgrade queue identified by Data.QueueKey. It reads the remaining time
 * from that queue and sends speedup requests to the server. It rebuilds its item list whenever the
 * server reports a successful ace speedup. CreateControls subscribes to that success event; Clean
 * unsubscribes from it and then raises Created.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class AceUpgradeSpeedupPanel : SpeedupPanel
{
    public AceUpgradeSpeedupPanel() : base()
    {
    }

    protected override double RemainingTime
    {
        get
        {
            AceData aceData = DataHelper.GetAceUpgradeQueueData(this.Data.QueueKey, 0);
            // A missing queue reads as zero remaining time, not as an error.
            return aceData != null ? aceData.RemainingTime : 0;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CoreBase.Server.Aces.SpeedupSuccess += this.SpeedupSuccessHandler;
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Server.Aces.SpeedupSuccess -= this.SpeedupSuccessHandler;

        // Created is raised only after cleanup, so listeners run once the panel has detached from
        // the server event.
        if (Created != null)
        {
            Created.Invoke();
        }
    }

    void SpeedupSuccessHandler()
    {
        UpdateScroll();
    }

    protected override SpeedupBlock AddSpeedupBlock()
    {
        var block = IoCSetup.Resolve<AceUpgradeSpeedupBlock>();
        _background.AddChild(block);
        return block;
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        CoreBase.Server.Aces.Speedup(
            this.Data.QueueKey,
            CoreBase.Game.User.CurrentCityId,
            data.Item.Id,
            data.Count,
            data.Money);

        data.Result = true;
    }
    
    public event EmptyHandler Created;
}
