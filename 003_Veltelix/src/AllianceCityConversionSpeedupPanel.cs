/*
 * Speedup panel for an alliance city resource conversion, selected by the result resource type
 * stored in the panel's Data. Remaining time comes from the user's conversion for that resource.
 * The list refreshes when the conversion manager reports a matching, non-removing change. Speedup
 * requests use the conversion's timer key and are priced in loyalty points or alliance market
 * stock.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class AllianceCityConversionSpeedupPanel : AllianceSpeedupPanel
{
    /// <summary>
    /// Key under which callers place the AllianceResourceType in the panel's Data before it is
    /// created.
    /// </summary>
    public const string RESULT_RESOUCE_TYPE_KEY = "resultResouceType";

    public AllianceCityConversionSpeedupPanel()
        : base()
    {
        ItemType = Braredex.Vikings.Server.API.Dictionary.ItemType.AllianceResources;
    }

    private AllianceResourceType ResultResouceType
    {
        get { return this.Data.Get<AllianceResourceType>(RESULT_RESOUCE_TYPE_KEY); }
    }

    protected override double RemainingTime
    {
        get
        {
            // With no conversion for this resource, the remaining time is zero.
            var data = CoreBase.Game.User.AllianceCity.Conversions.ContainsKey(ResultResouceType) ? CoreBase.Game.User.AllianceCity.Conversions[ResultResouceType] : null;
            return data != null ? data.RemainingTime : 0;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        CoreBase.Game.AllianceCityConversionManager.ConversionChanged += this.ConversionChangedHandler;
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
        CoreBase.Game.AllianceCityConversionManager.ConversionChanged -= this.ConversionChangedHandler;
    }

    private void ConversionChangedHandler(AllianceCityConversionData data, UpdateTypes updateTypes)
    {
        // Changes to other resources are ignored, and so is a removal of this one; the panel does
        // not refresh or close on Remove.
        if (data.ResultResourceType == ResultResouceType && updateTypes != UpdateTypes.Remove)
        {
            this.UpdateScroll();
        }
    }

    protected override SpeedupBlock AddSpeedupBlock()
    {
        var block = IoCSetup.Resolve<AllianceCityConvertationSpeedupBlock>(ResultResouceType);
        _background.AddChild(block);
        _background.AddChild(IoCSetup.Resolve<AllianceMarketTopBarBlock>(0));
        return block;
    }

    protected override bool IsBuyable(DictionaryInfo.Item item)
    {
        // Same rule as the other alliance panels: gold-only and base-buyable, or held in the
        // alliance market with a nonzero count.
        return base.IsBuyable(item) && item.IsBuyableOnlyForGold || CoreBase.Game.User.AllianceMarketItems.ContainsKey(item.Id) && CoreBase.Game.User.AllianceMarketItems[item.Id].Count != 0L;
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        AllianceCityConversionData conversion;
        CoreBase.Game.User.AllianceCity.Conversions.TryGetValue(ResultResouceType, out conversion);
        // Returns without setting data.Result when there is no active conversion or no data, so no
        // request is sent.
        if (conversion == null || data == null)
        {
            return;
        }

        CoreBase.Server.AllianceCity.SpeedUpConversion(conversion.TimerKey, data.Item.Id, data.Money, data.Count, data.Money && data.Item.IsBuyableOnlyForGold);
        data.Result = true;
    }
}
