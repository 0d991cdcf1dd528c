/*
 * Builds the snowman gifts screen: a background that holds a scroll, a bottom close bar wired to
 * PanelManager.Back, and a hint tied to the scroll instance. The scroll is then filled with the
 * image, info and items blocks. Subclasses can override the virtual border and spacing hooks, but
 * an AddBackground override must still assign _bg, because the spacing and scroll steps that
 * follow use it.
 */
using EZData;
using UnityEngine;

public class SnowmanGiftsContent : DynamicControl
{
    protected Scroll _scroll;
    protected HintControl _hint;
    protected BackgroundControl _bg;

    public SnowmanGiftsContent()
        : base(null)
    {
    }

    protected override void CreateControls()
    {
        IsFlexibleWidth = IsFlexibleHeight = true;

        base.CreateControls();
        TopBorder();
        AddBackground();
        AddUpSpacing();

        _scroll = _bg.AddChild<Scroll>();
        AddAfterScrollSpacing();

        // Closing the bar sends the user back through PanelManager.
        var b = AddChild(IoCSetup.Resolve<SnowmanGiftsBottomBlock>());
        b.Clicked += PanelManager.Back;
        // Must come after _scroll is created; the hint is then stored in Data under "hint".
        _hint = new HintControl(_scroll.Instance, 19);

        Data.Set("hint", _hint);

        AddBlocks();
    }

    protected virtual void AddBackground()
    {
        _bg = AddChild(new BackgroundControl(14), -1);
    }

    protected virtual void TopBorder()
    {
    }

    protected virtual void AddUpSpacing()
    {
        _bg.AddChild(new SpacingControl(100, 19));
    }

    protected virtual void BetweenBlockSpacing()
    {
        _scroll.AddChild(new SpacingControl(100, 8));
    }

    protected virtual void AddAfterScrollSpacing()
    {
        _bg.AddChild(new SpacingControl(100, 15));
    }

    /// <summary>
    /// Resets and clears the scroll first, so running it again replaces the blocks instead of
    /// adding a second set.
    /// </summary>
    private void AddBlocks()
    {
        _scroll.ResetPosition();
        _scroll.CleanChilds();

        _scroll.AddChild(IoCSetup.Resolve<SnowmanGiftsImage>());
        BetweenBlockSpacing();

        _scroll.AddChild(IoCSetup.Resolve<SnowmanGiftsInfo>());
        BetweenBlockSpacing();

        _scroll.AddChild(IoCSetup.Resolve<SnowmanGiftsItems>());
    }
}
