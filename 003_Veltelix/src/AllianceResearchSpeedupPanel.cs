/*
 * Speedup panel for an alliance research queue identified by Data.QueueKey. Remaining time comes
 * from the research queue lookup. The list is rebuilt on every building construction change from
 * the alliance city building manager. Speedups go to the alliance research server call and are
 * priced in loyalty points or alliance market stock.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class AllianceResearchSpeedupPanel : AllianceSpeedupPanel
{
    public AllianceResearchSpeedupPanel()
        : base()
    {
        ItemType = Braredex.Vikings.Server.API.Dictionary.ItemType.AllianceResources;
    }

    protected override double RemainingTime
    {
        get
        {
            // A missing queue gives zero remaining time.
            var data = DataHelper.GetResearchQueueData(this.Data.QueueKey, true);
            return data != null ? data.RemainingTime : 0;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The subscription is to the building manager's construction changes, matched by the
        // unsubscription in Clean.
        CoreBase.Game.AllianceCityBuildingManager.ConstructionsChanged += ConstructionsChangedHandler;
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
        CoreBase.Game.AllianceCityBuildingManager.ConstructionsChanged -= ConstructionsChangedHandler;
    }

    private void ConstructionsChangedHandler(List<Data.AllianceCityBuildingData> constructions)
    {
        // Refreshes unconditionally; the list of changed constructions is not inspected.
        this.UpdateScroll();
    }

    protected override SpeedupBlock AddSpeedupBlock()
    {
        var block = new ResearchSpeedupBlock();
        // Marks the shared research block as showing alliance research instead of personal
        // research.
        block.AllianceResearch = true;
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
        // As in the other alliance panels, the final flag is true only for a money payment on a
        // gold-only item.
        CoreBase.Server.AllianceResearch.SpeedUp(
            this.Data.QueueKey,
            data.Item.Id,
            data.Money,
            data.Count,
            data.Money && data.Item.IsBuyableOnlyForGold);

        data.Result = true;
    }
}
