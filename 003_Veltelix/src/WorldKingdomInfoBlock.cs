/*
 * Shows a fixed localized title about the player's competition opponent. Its height follows the
 * title label: the label is measured, truncated to whole units and passed as "messageHeight"
 * before the base size is computed.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldKingdomInfoBlock : DynamicControl
{
    private readonly Property<string> _privateTitleProperty = new Property<string>();

    public WorldKingdomInfoBlock() : base("World/KingdomsBattle/WorldKingdomInfoBlock")
    {
        // The title is set in the constructor, so it is already in place when the control's
        // elements are created.
        Title = Language.KingdomsWar.YourOpponentInCompetition;
    }

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get
        {
            var labelBounds = NGUIMath.CalculateRelativeWidgetBounds(Find("Title"));
            var messageHeight = (int) labelBounds.size.y;

            _preferableSizeController.SetParameter("messageHeight", messageHeight);
            return base.PreferableSize;
        }
    }
}
