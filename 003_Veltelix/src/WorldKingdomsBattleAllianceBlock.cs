/*
 * Shows a message, supplied by the caller, that names the kingdom teleport item for a given
 * category. Its two buttons open the alliance panel on tab 1 or go back. The text is built once in
 * CreateControls, with colours taken from virtual getters so subclasses can restyle it.
 * PreferableSize measures the "Text" label so the block's height follows the message.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldKingdomsBattleAllianceBlock : DynamicControl
{
    protected const string TextColor = "[dca563]";
    protected const string ItemColor = "[ffe49c]";

    private readonly Property<string> _privateTextProperty = new Property<string>();
    /// <summary>
    /// Must be a format string with a {0} slot for the item name.
    /// </summary>
    protected string _localizationText;
    private TeleportCategory _teleportCategory;

    public WorldKingdomsBattleAllianceBlock(string localizationText, TeleportCategory teleportCategory) : base(
        "World/KingdomsBattle/WorldKingdomsBattleAllianceBlock")
    {
        _localizationText = localizationText;
        _teleportCategory = teleportCategory;
    }

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public void AlliancesBtnClick()
    {
        var data = new PanelData();
        data.Set("tabIndex", 1);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AlliancePanel>(), data);
    }

    public void CloseBtnClick()
    {
        PanelManager.Back();
    }

    public override Point PreferableSize
    {
        get
        {
            var labelBounds = NGUIMath.CalculateRelativeWidgetBounds(Find("Text"));
            var messageHeight = (int) labelBounds.size.y;

            _preferableSizeController.SetParameter("messageHeight", messageHeight);
            return base.PreferableSize;
        }
    }

    /// <summary>
    /// Override these two to recolour the message without rebuilding it.
    /// </summary>
    protected virtual string GetTextColor()
    {
        return TextColor;
    }

    protected virtual string GetItemColor()
    {
        return ItemColor;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        var item = DataHelper.GetItemInfoForTeleportCategory(ItemType.KingdomTeleport, _teleportCategory);
        // The localized text is wrapped in the text colour, and its {0} receives the bold item
        // name in the item colour.
        Text = string.Format(GetTextColor() + _localizationText + "[-]",
            GetItemColor() + "[b]" + (string) Language.Items.Name[item.Id] + "[/b][-]");
    }
}
