/*
 * Builds the line that says how many gifts were opened. It reads itemId and count from Data, picks
 * a localized format string by gift type, and inserts the count formatted with a "," separator.
 */
using System;
using EZData;

public class SnowmanGiftsInfo : DynamicControl
{
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public Property<string> TextProperty
    {
        get
        {
            return this._privateTextProperty;
        }
    }

    public string Text
    {
        get
        {
            return this.TextProperty.GetValue();
        }
        set
        {
            this.TextProperty.SetValue(value);
        }
    }

    public SnowmanGiftsInfo()
        : base("SnowmanGifts/GiftInfo")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Text = GetInfoText();
    }

    /// <summary>
    /// Every case formats the count the same way; only the Language string differs. Types not
    /// listed, including ThroneMonsters, fall through to the default chests caption. For example, a
    /// Box item with a count of 1500 uses HolidayCaskets_YouOpenedItems, with the formatted 1500 as
    /// its only argument.
    /// </summary>
    private String GetInfoText()
    {
        var itemId = Data.Get<int>("itemId");
        var count = Data.Get<int>("count");

        // The gift type depends only on itemId; count plays no part in choosing the string.
        var giftItemType = DataHelper.GetGiftItemType(itemId);

        switch (giftItemType)
        {
            case GiftItemType.SnowMan:
            {
                var countString = Helper.FormatNumberWithSeparator(count, ",");
                return string.Format(Language.NewYearInvader_Dialog.TreasureChestSnowman_OpenedTreasures, countString);
            }
            case GiftItemType.Leprechaun:
            {
                var countString = Helper.FormatNumberWithSeparator(count, ",");
                return string.Format(Language.NewYearInvader_Dialog.TreasuresLeprechaun_OpenedTreasures, countString);
            }
            // Rabbit maps to the TreasuresMadFlandre string.
            case GiftItemType.Rabbit:
            {
                var countString = Helper.FormatNumberWithSeparator(count, ",");
                return string.Format(Language.NewYearInvader_Dialog.TreasuresMadFlandre_OpenedTreasures, countString);
            }
            case GiftItemType.Box:
            {
                var countString = Helper.FormatNumberWithSeparator(count, ",");
                return string.Format(Language.NewYearInvader_Dialog.HolidayCaskets_YouOpenedItems, countString);
            }
            case GiftItemType.Pumpkin:
            {
                var countString = Helper.FormatNumberWithSeparator(count, ",");
                return string.Format(Language.NewYearInvader_Dialog.TreasuresPumpking_OpenedTreasures, countString);
            }
            case GiftItemType.Skeggy:
            {
                var countString = Helper.FormatNumberWithSeparator(count, ",");
                return string.Format(Language.NewYearInvader_Dialog.TreasureChestFeatheredSkeggi_OpenedTreasures, countString);
            }
            default:
            {
                var countString = Helper.FormatNumberWithSeparator(count, ",");
                return string.Format(Language.NewYearInvader_Dialog.ChestsMonstersCaption_OpenedChests, countString);
            }
        }
    }
}
