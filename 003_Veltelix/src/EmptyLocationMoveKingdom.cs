/*
 * Builds a one-message dialog that explains why a town cannot be moved to a location, and closes
 * it with a single button. CreateControls calls SetText, which picks the message from the item
 * type given to the constructor. For the two beginner teleport types it shows a "cannot use item"
 * message with the item's name. For any other type it shows a fixed location message. The text
 * setters are virtual so subclasses can change the wording or colours.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class EmptyLocationMoveKingdom : DynamicControl
{
    protected readonly ItemType _itemType;

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public EmptyLocationMoveKingdom(ItemType itemType) : base("World/EmptyLocationMoveKingdom")
    {
        _itemType = itemType;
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

    public void ButtonClick()
    {
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        SetText();
    }

    protected virtual void SetText()
    {
        switch (_itemType)
        {
            // Both cases share one branch and look up the item info for the stored type, so the
            // message names the exact item.
            case ItemType.NewbieTeleport:
            case ItemType.TravelBeginnerToKingdomItem:
                SetCannotUseItemText(Language.KingdomsWar.YouCannotUseItemWhileAnotherKingdom, DataHelper.GetItemInfo(_itemType));
                break;
            default:
                SetLevelAboveText();
                break;
        }
    }

    protected virtual void SetLevelAboveText()
    {
        Text = "[DCA563]" + Language.Locations_Dialog.LocationNotCapturedCantMoveTownTownLevelAndNotYourOpponent +
               "[-]";
    }

    /// <summary>
    /// The message is a format string whose {0} gets the bold, separately coloured item name, while
    /// the outer tags colour the rest; "[-]" ends each colour.
    /// </summary>
    protected virtual void SetCannotUseItemText(string message, DictionaryInfo.Item item)
    {
        Text = string.Format("[dca563]" + message + "[-]",
            "[ffe49c][b]" + (string) Language.Items.Name[item.Id] + "[/b][-]");
    }
}
