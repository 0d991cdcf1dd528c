/// <summary>
/// Throne winners tab: a control of flexible size that stacks top spacing, a scroll and bottom
/// spacing, then fills the scroll with image, time and all-winners controls. Content is rebuilt
/// whenever the kingdom manager reports that throne winners changed; the subscription is made in
/// CreateControls and removed in Clean.
/// </summary>
public class ThroneBattleWinnersInfoTab : DynamicControl
{
    protected Scroll _scroll;

    public ThroneBattleWinnersInfoTab() : base("EmptyControlWithBackground")
    {
    }

    protected virtual void AddTopSpacing()
    {
        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(17));
    }

    protected virtual void AddBottomSpacing()
    {
        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(12));
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleWidth = IsFlexibleHeight = true;
        AddTopSpacing();
        _scroll = AddChild<Scroll>();
        AddBottomSpacing();
        UpdateContent();
        CoreBase.Game.KingdomManager.ThroneWinnersChanged += ThroneWinnersChangedHandler;
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.KingdomManager.ThroneWinnersChanged -= ThroneWinnersChangedHandler;
    }

    void UpdateContent()
    {
        // Updates are locked while the scroll is emptied and refilled, so the three children are
        // added as one batch.
        LockUpdate(true);
        _scroll.CleanChilds();
        _scroll.AddChild<ThroneBattleWinnersInfoImageControl>();
        _scroll.AddChild<ThroneBattleWinnersInfoTimeControl>();
        _scroll.AddChild<ThroneBattleWinnersInfoAllWinnersControl>();
        LockUpdate(false);
    }

    private void ThroneWinnersChangedHandler()
    {
        UpdateContent();
    }
}
