/*
 * Speedup panel for the alliance city's own construction, so it needs no queue key. Remaining time
 * is read only while the city status is Construction. City change events either refresh the list
 * or close every panel. Items are priced in loyalty points or taken from alliance market stock.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class AllianceCitySpeedupPanel : AllianceSpeedupPanel
{    
    public AllianceCitySpeedupPanel()
        : base()
    {
        ItemType = Braredex.Vikings.Server.API.Dictionary.ItemType.AllianceResources;
    }

    protected override double RemainingTime
    {
        get
        {
            // Outside the Construction status, such as after completion, the remaining time is
            // zero.
            return CoreBase.Game.User.AllianceCity.Status == AllianceCityStatus.Construction ? CoreBase.Game.User.AllianceCity.Data.RemainingTime : 0;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CoreBase.Game.AllianceCityManager.AllianceCityChanged += AllianceCitySuccessSpeedUp;
    }

    protected override void AddMassiveSpeedupBlock()
    {
        base.AddMassiveSpeedupBlock();
        _massiveSpeedupBlock.PriceMode = MassiveActionConst.PriceMode.LoyaltyPoints;
        _massiveSpeedupButtonsBlock.PriceMode = MassiveActionConst.PriceMode.LoyaltyPoints;
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.AllianceCityManager.AllianceCityChanged -= AllianceCitySuccessSpeedUp;
    }

    private void AllianceCitySuccessSpeedUp(UpdateTypes type)
    {
        // Remove and Set both close all panels; any other update type refreshes the list.
        if (type != UpdateTypes.Remove && type != UpdateTypes.Set)
        {
            this.UpdateScroll();
        }
        else
        {
            PanelManager.CloseAll(true);
        }
    }

    protected override SpeedupBlock AddSpeedupBlock()
    {
        var block = IoCSetup.Resolve<AllianceCitySpeedupBlock>();
        _background.AddChild(block);
        _background.AddChild(IoCSetup.Resolve<AllianceMarketTopBarBlock>(0));
        return block;
    }

    protected override bool IsBuyable(DictionaryInfo.Item item)
    {
        return base.IsBuyable(item) && item.IsBuyableOnlyForGold || CoreBase.Game.User.AllianceMarketItems.ContainsKey(item.Id) && CoreBase.Game.User.AllianceMarketItems[item.Id].Count != 0L;
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        // No key is sent, because the server call targets the current alliance city as a whole.
        CoreBase.Server.AllianceCity.SpeedUp(data.Item.Id, data.Money, data.Count, data.Money && data.Item.IsBuyableOnlyForGold);
        data.Result = true;
    }
}
