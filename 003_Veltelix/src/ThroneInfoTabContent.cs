/*
 * Throne info tab: a scroll holding a competition timer, the throne info block, a transfer block
 * for the current holder and the list of all winners. CreateControls builds the scroll, fills it
 * and subscribes to world location changes. Each change rebuilds every row, and Clean unsubscribes
 * when Data is present.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class ThroneInfoTabContent : DynamicControl
{
    protected Scroll _scroll;

    public ThroneInfoTabContent(string prefabName = "EmptyControlWithBackground") : base(prefabName)
    {
    }

    protected virtual void AddTopSpacing()
    {
        this.AddChild(new VBorderSpacingControl(20));
    }

    protected virtual void AddBottomSpacing()
    {
        this.AddChild(new VBorderSpacingControl(17));
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleWidth = IsFlexibleHeight = true;

        AddTopSpacing();
        _scroll = this.AddChild<Scroll>();
        AddBottomSpacing();

        UpdateContent();
        Data.WorldLocationChanged += WorldLocationChangedHandler;
    }

    public override void Clean()
    {
        if (Data != null)
            Data.WorldLocationChanged -= WorldLocationChangedHandler;
        base.Clean();
    }

    private void UpdateContent()
    {
        // Updates are locked while the rows are cleared and added again, and released once all of
        // them are in place.
        LockUpdate(true);
        _scroll.CleanChilds();
        _scroll.AddChild(IoCSetup.Resolve<ThroneTimeEllapsedControl>(CompetitionsType.ThroneThursdayDuel));
        _scroll.AddChild(IoCSetup.Resolve<ThroneInfoBlock>());
        var activeThroneCompetition = CoreBase.Game.CompetitionsManager.ActiveThroneCompetition;
        if (activeThroneCompetition != null)
        {
            var locationUser = Data.WorldLocation.Data.User;
            // Transfer is offered only during an active throne competition, and only to the user
            // who holds the location.
            if (locationUser != null && locationUser.Id == CoreBase.Game.User.Id)
                _scroll.AddChild(IoCSetup.Resolve<TransferThroneBlock>());
        }

        _scroll.AddChild<ThroneBattleWinnersInfoAllWinnersControl>();

        LockUpdate(false);
    }

    private void WorldLocationChangedHandler(WorldLocationData prev, WorldLocationData next)
    {
        UpdateContent();
    }
}
