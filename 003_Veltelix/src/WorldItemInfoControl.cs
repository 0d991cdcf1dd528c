/*
 * Explains what a teleport item does, in coloured text. SetText reads the item type and teleport
 * category from the control's data, looks up the item for that pair and builds its coloured name.
 * It then picks a localized format string by type and category. PreferableSize measures the "Text"
 * label and passes its height on, so the dialog grows with the message.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldItemInfoControl : DynamicControl
{
    /// <summary>
    /// Colour tags for the message and the item names; "[-]" closes each one.
    /// </summary>
    private const string TextColor = "[553615]";
    private const string ItemColor = "[8E0802]";

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public WorldItemInfoControl() : base("World/WorldItemInfoControl")
    {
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

    public void CloseBtnClick()
    {
        PanelManager.Back();
    }

    public override Point PreferableSize
    {
        get
        {
            var labelBounds = NGUIMath.CalculateRelativeWidgetBounds(Find("Text"));
            // The cast drops the fraction, so a label 57.9 units high gives 57.
            var messageHeight = (int) labelBounds.size.y;

            _preferableSizeController.SetParameter("messageHeight", messageHeight);
            return base.PreferableSize;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        SetText();
    }

    protected virtual void SetText()
    {
        // Both values must be in the data under these keys before the control is created.
        var itemType = Data.Get<ItemType>("itemType");
        var teleportCategory = Data.Get<TeleportCategory>("teleportCategory");
        var item = DataHelper.GetItemInfoForTeleportCategory(itemType, teleportCategory);
        var itemName = ItemColor + (string) Language.Items.Name[item.Id] + "[-]";
        // Any item type or category not handled below leaves Text unchanged.
        switch (itemType)
        {
            case ItemType.KingdomTeleport:
                switch (teleportCategory)
                {
                    case TeleportCategory.Default:
                        Text = string.Format(
                            TextColor + Language.KingdomsWar.ItemUsedRelocateYourTownToAnEnemyKingdom_Text + "[-]",
                            itemName);
                        break;
                    case TeleportCategory.Throne:
                        Text = string.Format(TextColor + Language.EmperorKingdom.UseItemMoveJotunheim + "[-]", itemName);
                        break;
                }
                break;
            case ItemType.KingdomReturnTeleport:
                switch (teleportCategory)
                {
                    case TeleportCategory.Default:
                        // This message names two items: the return item as {0} and the kingdom
                        // teleport of the same category as {1}.
                        var item2 = DataHelper.GetItemInfoForTeleportCategory(ItemType.KingdomTeleport,
                            teleportCategory);
                        var secondName = ItemColor + (string) Language.Items.Name[item2.Id] + "[-]";
                        Text = string.Format(
                            TextColor + Language.KingdomsWar.ItemAllowsReturnYourTownInYourKingdom + "[-]", itemName,
                            secondName);
                        break;
                    case TeleportCategory.Throne:
                        Text = string.Format(TextColor + Language.EmperorKingdom.UseItemReturnFromJotunheim + "[-]",
                            itemName);
                        break;
                }
                break;
            case ItemType.NewbieTeleport:
                // The beginner teleport uses one message whatever the category, though the item
                // lookup above still used it.
                Text = string.Format(TextColor + Language.KingdomsWar.ItemMovingBeginner_Text + "[-]", itemName);
                break;
        }
    }
}
