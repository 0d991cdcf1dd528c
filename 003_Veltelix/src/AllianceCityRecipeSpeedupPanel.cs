/*
 * Speedup panel for an alliance city recipe research, selected by the recipe id stored in the
 * panel's Data. It reads remaining time from the matching research. It listens for research
 * changes: it refreshes on updates to its recipe and goes back one panel when that research is
 * removed. Speedup requests send the research's timer key and are priced in loyalty points or
 * alliance market stock.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class AllianceCityRecipeSpeedupPanel : AllianceSpeedupPanel
{
    /// <summary>
    /// Key under which callers place the int recipe id in the panel's Data.
    /// </summary>
    public const string RECIPE_ID_KEY = "recipeId";

    public AllianceCityRecipeSpeedupPanel()
        : base()
    {
        ItemType = Braredex.Vikings.Server.API.Dictionary.ItemType.AllianceResources;
    }

    private int RecipeId
    {
        get { return this.Data.Get<int>(RECIPE_ID_KEY); }
    }

    protected override double RemainingTime
    {
        get
        {
            // An unknown recipe id yields zero remaining time.
            var data = CoreBase.Game.User.AllianceCity.RecipeResearches.ContainsKey(RecipeId) ? CoreBase.Game.User.AllianceCity.RecipeResearches[RecipeId] : null;
            return data != null ? data.RemainingTime : 0;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CoreBase.Game.AllianceCityRecipeManager.RecipeResearhChanged += this.RecipeResearhChangedHandler;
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
        CoreBase.Game.AllianceCityRecipeManager.RecipeResearhChanged -= this.RecipeResearhChangedHandler;
    }

    private void RecipeResearhChangedHandler(AllianceCityRecipeResearchData data, UpdateTypes updateTypes)
    {
        // Events for other recipes, and any event arriving while the panel is cleaning, are
        // ignored.
        if (data.RecipeId == RecipeId && IsCleaning == false)
        {
            if (updateTypes != UpdateTypes.Remove)
            {
                this.UpdateScroll();
            }
            else
            {
                // The research is gone, for example because it finished, so the panel navigates
                // back instead of refreshing.
                PanelManager.Back();
            }
        }
    }

    protected override SpeedupBlock AddSpeedupBlock()
    {
        var block = new AllianceCityRicpeResearchSpeedupBlock(RecipeId);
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
        // The request is sent only for a created panel that is not cleaning and whose research
        // still exists.
        if (IsCreated && IsCleaning == false && CoreBase.Game.User.AllianceCity.RecipeResearches.ContainsKey(RecipeId))
        {
            CoreBase.Server.AllianceCity.SpeedUpRecipeResearch(CoreBase.Game.User.AllianceCity.RecipeResearches[RecipeId].TimerKey, data.Item.Id, data.Money, data.Count, data.Money && data.Item.IsBuyableOnlyForGold);
        }

        // Result is set to true even when the guard above skipped the request.
        data.Result = true;
    }
}
