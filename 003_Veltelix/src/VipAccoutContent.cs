/// <summary>
/// Lays out the VIP account page as a 768-wide vertical content holding one Scroll, which contains
/// spacing, a description block, more spacing, a levels block, spacing and a status block, in that
/// order. The virtual Add* hooks let subclasses change the spacing and how the scroll and
/// description are added. CreateControls subscribes to VipStatusManager.Changed and Clean
/// unsubscribes, so the two must stay paired. On each change both blocks refresh and then the
/// content itself updates.
/// </summary>
public class VipAccoutContent : VerticalDynamicContent
{
    protected Scroll _scroll;
    protected VipDescriptionBlock _vipDescriptionBlock;
    protected VipAccountBaseBlock _vipLevelsBlock;
    protected VipAccountBaseBlock _vipStatusBlock;

    public VipAccoutContent() : base("EmptyControl", 768) {
    }

    /// <summary>
    /// Width matches the 768 passed to the base constructor; height is 0.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            return new Point(768, 0);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Must run first: it creates _scroll, which every later step adds children to.
        AddScrollAndDescriptionBlock();

        AddAfterDescriptionBlockSpacing();

        _vipLevelsBlock = IoCSetup.Resolve<VipLevelsBlockScrollable>();
        _scroll.AddChild<VipAccountBaseBlock>(_vipLevelsBlock);

        AddVipLevelsBlockSpacing();

        _vipStatusBlock = IoCSetup.Resolve<VipStatusBlock>();
        _scroll.AddChild<VipAccountBaseBlock>(_vipStatusBlock);

        // Subscribed only after both blocks exist, because the handler calls UpdateBlock on each
        // of them.
        CoreBase.Game.VipStatusManager.Changed += VipStatusChangedHandler;
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.VipStatusManager.Changed -= VipStatusChangedHandler;
    }

    protected virtual void AddAfterDescriptionBlockSpacing() {
        _scroll.AddChild(new SpacingControl(0, 6));
    }

    protected virtual void AddVipLevelsBlockSpacing()
    {
        _scroll.AddChild(new SpacingControl(0, 6));
    }

    protected virtual void AddBeforeVipDescriptionSpacing() {
        _scroll.AddChild(new SpacingControl(0, 6));
    }

    /// <summary>
    /// The description block is created before the spacing but added after it, so the spacing sits
    /// above the description inside the scroll.
    /// </summary>
    protected virtual void AddScrollAndDescriptionBlock()
    {
        _scroll = new Scroll();
        this.AddChild(_scroll);

        _vipDescriptionBlock = new VipDescriptionBlock();

        AddBeforeVipDescriptionSpacing();

        _scroll.AddChild(_vipDescriptionBlock);
    }

    private void VipStatusChangedHandler(VipStatusData data) {
        _vipStatusBlock.UpdateBlock();
        _vipLevelsBlock.UpdateBlock();

        // Called after both blocks have refreshed.
        this.Update();
    }
}
