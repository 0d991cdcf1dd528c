/*
 * Captioned panel that shows gift contents through a resolved SnowmanGiftsContent. Its caption is
 * chosen from the gift type of the item id passed in the panel's Data.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class SnowmanGiftsPanel : CaptionPanel
{
    public SnowmanGiftsPanel(): base()
    {
    }

    protected override void CreateControls()
    {
        // Set before base.CreateControls runs, so the base class already sees the flag.
        DontCleanPanel = true;
        base.CreateControls();

        Caption = GetCaption();

        var content = IoCSetup.Resolve<SnowmanGiftsContent>();
        this.AddChild(content);
    }

    private string GetCaption()
    {
        // The gift type comes from the "itemId" entry in Data; any type not listed falls back to
        // the generic monster chests caption.
        switch(DataHelper.GetGiftItemType(this.Data.Get<int>("itemId")))
        {
            case GiftItemType.SnowMan:
                return Language.NewYearInvader_Dialog.TreasureChestSnowman_Caption;
            case GiftItemType.Leprechaun:
                return Language.NewYearInvader_Dialog.TreasuresLeprechaun_Caption;
            case GiftItemType.Rabbit:
                return Language.NewYearInvader_Dialog.TreasuresMadFlandre_Caption;
            case GiftItemType.Box:
                return Language.NewYearInvader_Dialog.HolidayCaskets_Caprion;
            case GiftItemType.Pumpkin:
                return Language.NewYearInvader_Dialog.TreasuresPumpking_Caption;
            case GiftItemType.Skeggy:
                return Language.NewYearInvader_Dialog.TreasureChestFeatheredSkeggi_Caption;
            default:
                return Language.NewYearInvader_Dialog.ChestsMonstersCaption;
        }
    }
}
