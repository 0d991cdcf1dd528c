/*
 * Speedup panel for an alliance city building construction identified by Data.QueueKey. Items are
 * priced in loyalty points and can come from the alliance market. The panel tracks construction
 * changes from the alliance city building manager: it closes itself when its queue disappears and
 * refreshes when its construction is among the changed ones. It subscribes in CreateControls and
 * unsubscribes in Clean.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class AllianceCityBuildingSpeedupPanel : AllianceSpeedupPanel
{
    public AllianceCityBuildingSpeedupPanel()
        : base()
    {
        ItemType = Braredex.Vikings.Server.API.Dictionary.ItemType.AllianceResources;
    }

    protected override double RemainingTime
    {
        get
        {
            // The same lookup arguments are used in the change handler, so both read the same
            // construction.
            var data = DataHelper.GetBuildingQueueData(this.Data.QueueKey, -1, true);
            return data != null ? data.RemainingTime : 0;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        CoreBase.Game.AllianceCityBuildingManager.ConstructionsChanged += ConstructionsChangedHandler;
    }

    protected override void AddMassiveSpeedupBlock()
    {
        base.AddMassiveSpeedupBlock();
        // Both massive-speedup blocks are switched to loyalty-point pricing after the base class
        // creates them.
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
        var constructionData = DataHelper.GetBuildingQueueData(this.Data.QueueKey, -1, true);
        // The queue no longer exists, so there is nothing left to speed up and the panel closes
        // with its modal.
        if (constructionData == null)
        {
            PanelManager.CloseWithModal(this);
            return;
        }
        
        // Only refreshes when the changed list contains this construction's key; changes to other
        // buildings are ignored.
        Data.AllianceCityBuildingData allianceCityBuildingData = constructions.Find(d => d.Key == constructionData.Key);
        if (allianceCityBuildingData != null)
        {
            this.UpdateScroll();
        }
    }

    protected override SpeedupBlock AddSpeedupBlock()
    {
        var block = new BuildingSpeedupBlock("Blocks/Speedup");
        block.AllianceCityBuilding = true;
        _background.AddChild(block);
        _background.AddChild(IoCSetup.Resolve<AllianceMarketTopBarBlock>(0));
        return block;
    }

    protected override bool IsBuyable(DictionaryInfo.Item item)
    {
        // && binds tighter than ||, so an item qualifies either when the base check passes and it
        // is gold-only, or when the user holds a nonzero count of it in the alliance market.
        return base.IsBuyable(item) && item.IsBuyableOnlyForGold || CoreBase.Game.User.AllianceMarketItems.ContainsKey(item.Id) && CoreBase.Game.User.AllianceMarketItems[item.Id].Count != 0L;
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        // The final flag is true only when paying with money for an item that is buyable only for
        // gold.
        CoreBase.Server.AllianceCityBuilding.SpeedUp(this.Data.QueueKey, data.Item.Id, data.Money, data.Count, data.Money && data.Item.IsBuyableOnlyForGold);
        data.Result = true;
    }
}
