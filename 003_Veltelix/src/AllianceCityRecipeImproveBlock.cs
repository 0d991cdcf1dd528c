/*
 * Shows the cost, study time and start button for an alliance city recipe that has not been
 * learned yet, and starts its research on the server. CreateControls builds the price holders and
 * the button block and fills them once through AllianceCityChanged. It then subscribes to
 * competition and alliance city events, which Clean unsubscribes. Alliance city changes refresh
 * prices and time, while RecipeUpdated and competition changes decide visibility and whether
 * studying may start. ImproveClick checks running research, then item shortfall, then resource
 * shortfall, before sending the start request.
 */
using System;
using Data;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class AllianceCityRecipeImproveBlock : ImproveBlock
{
    /// <summary>
    /// The same bonus type drives the button block and the competition bonus read in
    /// SetImproveTime, so the time bonus flag and the shortened time refer to one competition
    /// bonus.
    /// </summary>
    private const BonusType CompetitionBonusType = BonusType.ConstructionAndStudiesTimeReduction;
    private HintControl _hint;
    private DynamicControl _holderBack;
    private readonly AllianceCityImproveButtonsBlock _buttonsBlock;

    private readonly Property<bool> _privateHasPermissionsProperty = new Property<bool>();
    private readonly Property<int> _privateAlertHeightProperty = new Property<int>(2);

    public AllianceCityRecipeImproveBlock(string prefab = "BuildingsPanel/AllianceCity/Improve/AllianceCityBuildingImproveBlock") : base(prefab)
    {
        // Clicks on the button block's improve button run ImproveClick.
        _buttonsBlock = new AllianceCityImproveButtonsBlock(CompetitionBonusType);
        _buttonsBlock.OnImproveClick += ImproveClick;
    }

    protected virtual ImproveBlockPriceHolder ResourceHolder { get; set; }
    protected virtual BuildingImproveBlockPriceItemsHolder ItemsHolder { get; set; }

    public Property<bool> HasPermissionsProperty
    {
        get { return _privateHasPermissionsProperty; }
    }

    public bool HasPermissions
    {
        get { return HasPermissionsProperty.GetValue(); }
        set { HasPermissionsProperty.SetValue(value); }
    }

    public Property<int> AlertHeightProperty
    {
        get { return _privateAlertHeightProperty; }
    }

    public int AlertHeight
    {
        get { return AlertHeightProperty.GetValue(); }
        set { AlertHeightProperty.SetValue(value); }
    }

    /// <summary>
    /// Unsubscribes the two handlers attached at the end of CreateControls so a cleaned block no
    /// longer refreshes, then cleans and drops the hint.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.CompetitionsManager.Changed -= CompetitionsChangedHandler;
        CoreBase.Game.AllianceCityManager.AllianceCityChanged -= AllianceCityChanged;
        _hint.Clean();
        _hint = null;
    }

    public override void ImproveClick()
    {
        base.ImproveClick();
        // Clicks are ignored while a server command is pending or a panel is opening, so a
        // repeated click does not send the start request twice.
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening) return;

        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning) return;

        var recipe = Data.Get<AllianceCityRecipe>("recipe");

        // Any running recipe research, not only this recipe's, blocks starting and shows the
        // in-process dialog instead.
        if (CoreBase.Game.User.AllianceCity.RecipeResearches.Count > 0)
        {
            PanelManager.OpenInProcessDialog(new AllianceCityRecipeInProcessData());
            return;
        }

        // Item shortfalls are checked before resource shortfalls, and both end in the same
        // not-enough-resources alert.
        var item = GetItemProblem(recipe);

        if (item != null)
        {
            OpenResourceProblemsPanel();
            return;
        }

        var cond = DataHelper.GetUpgradeProblems(recipe);

        if (cond != null && cond.Prices.Count > 0)
        {
            OpenResourceHandler();
            return;
        }

        // Sent only after every check above has passed, using the standard obtain type.
        CoreBase.Server.AllianceCity.StartResearchRecipe(recipe.Id, ObtainType.Standard);
    }

    /// <summary>
    /// Called by the resource holder's OpenResource event and by ImproveClick. It recomputes the
    /// upgrade problems and opens the alert only when some price is still short.
    /// </summary>
    private void OpenResourceHandler()
    {
        var recipe = Data.Get<AllianceCityRecipe>("recipe");
        var cond = DataHelper.GetUpgradeProblems(recipe);

        if (cond != null && cond.Prices.Count != 0)
        {
            OpenResourceProblemsPanel();
        }
    }

    /// <summary>
    /// The price holders are added to the holder back, which CreateHolderBack creates first.
    /// AllianceCityChanged fills prices and time once before the event subscriptions take over.
    /// </summary>
    protected override void CreateControls()
    {
        _hint = new HintControl(Parent.Instance.gameObject);
        var recipe = Data.Get<AllianceCityRecipe>("recipe");

        CreateHolderBack();

        ResourceHolder = new ImproveBlockPriceHolder();
        ResourceHolder.OpenResource += OpenResourceHandler;
        ResourceHolder.ForAllianceCity = true;
        _holderBack.AddChild(ResourceHolder);

        // The items holder is created only when the recipe has at least one item price; otherwise
        // ItemsHolder stays null and AllianceCityChanged skips item prices.
        if (recipe.Obtains != null && recipe.Obtains.Virtual != null && recipe.Obtains.Virtual.Prices.Count > 0)
        {
            var prices = recipe.Obtains.Virtual.Prices;
            // Maps item id to required count. Dictionary.Add throws if the recipe lists the same
            // item id twice.
            var dict = new Dictionary<int, long>();

            for (var i = 0; i < prices.Count; i++)
            {
                // Only item prices are collected here, because resource prices go to
                // ResourceHolder through SetPrices.
                if (prices[i].Type != PriceType.Item) continue;

                var itemPrice = prices[i] as ItemPrice;

                if (itemPrice != null)
                    dict.Add(itemPrice.ItemId, itemPrice.Value);
            }

            if (dict.Count > 0)
            {
                ItemsHolder = IoCSetup.Resolve<BuildingImproveBlockPriceItemsHolder>();
                ItemsHolder.SetPrices(dict);
                ItemsHolder.ForAllianceCity = true;
                _holderBack.AddChild(ItemsHolder);
            }
        }

        ImproveText = Language.ClanCity.NeededForStudyingDraft;
        _buttonsBlock.ImproveButtonText = Language.ClanCity.StudyBtn;
        _buttonsBlock.ImproveTimeDescription = Language.ClanCity.StudyingTime;
        _buttonsBlock.AlertText = Language.ClanCity.OnlyChiefAndEldersRightStartDraftStudying;
        Update();

        base.CreateControls();

        AddChild(_buttonsBlock);

        AllianceCityChanged(UpdateTypes.Update);

        CoreBase.Game.CompetitionsManager.Changed += CompetitionsChangedHandler;
        CoreBase.Game.AllianceCityManager.AllianceCityChanged += AllianceCityChanged;
    }

    /// <summary>
    /// Nothing is refreshed on removal, without data, or once the recipe is learned, because
    /// RecipeUpdated hides the block in that last case.
    /// </summary>
    private void AllianceCityChanged(UpdateTypes updateType)
    {
        if (updateType == UpdateTypes.Remove) return;

        if (Data == null) return;

        var recipe = Data.Get<AllianceCityRecipe>("recipe");

        if (DataHelper.HasAllianceCityRecipe(recipe.Id)) return;

        SetPrices(recipe);
        SetImproveTime(recipe);

        // Item prices are refreshed only when an items holder exists.
        if (ItemsHolder == null) return;

        // Rebuilds the item id to count map the same way CreateControls does and pushes it to the
        // existing items holder.
        var prices = recipe.Obtains.Virtual.Prices;
        var dict = new Dictionary<int, long>();

        for (var i = 0; i < prices.Count; i++)
        {
            if (prices[i].Type != PriceType.Item) continue;

            var itemPrice = prices[i] as ItemPrice;

            if (itemPrice != null)
                dict.Add(itemPrice.ItemId, itemPrice.Value);
        }

        if (dict.Count > 0)
            ItemsHolder.SetPrices(dict);
    }

    /// <summary>
    /// Hidden while this recipe is being researched, once it is learned, or while its upgrade has
    /// unmet requirements; otherwise shown.
    /// </summary>
    protected override void RecipeUpdated()
    {
        base.RecipeUpdated();

        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning) return;

        var recipe = Data.Get<AllianceCityRecipe>("recipe");

        if (CoreBase.Game.User.AllianceCity.RecipeResearches.ContainsKey(recipe.Id))
        {
            Visible = false;
            return;
        }

        if (DataHelper.HasAllianceCityRecipe(recipe.Id))
        {
            Visible = false;
            return;
        }

        var cond = DataHelper.GetUpgradeProblems(recipe);

        if (cond != null && cond.Requirements.Count > 0)
        {
            if (cond.Requirements.Count > 0)
            {
                Visible = false;
                return;
            }
        }
        else
        {
            // CanImprove is set only here. Studying is allowed only when no recipe research of any
            // kind is running, which matches the first check in ImproveClick.
            CanImprove = CoreBase.Game.User.AllianceCity.RecipeResearches.Count == 0;
        }

        Visible = true;
    }

    /// <summary>
    /// A competition change can alter the bonus, so visibility and CanImprove are recomputed, but
    /// only after the controls exist.
    /// </summary>
    private void CompetitionsChangedHandler()
    {
        if (!IsCreated) return;
        RecipeUpdated();
    }

    private void CreateHolderBack()
    {
        // Created once; later calls reuse the existing control.
        if (_holderBack == null)
            _holderBack = AddChild(new DynamicControl("BuildingsPanel/AllianceCity/Improve/AllianceCityBuildingImproveHolderBack"));
    }

    /// <summary>
    /// Collects six player resource prices and four alliance resource prices and passes them in the
    /// fixed order ResourceHolder.SetPrices takes, with null in the sixth slot.
    /// </summary>
    protected virtual void SetPrices(AllianceCityRecipe recipe)
    {
        var food = DataHelper.GetUpgradePrice(recipe, ResourceType.Food);
        var wood = DataHelper.GetUpgradePrice(recipe, ResourceType.Wood);
        var stone = DataHelper.GetUpgradePrice(recipe, ResourceType.Stone);
        var iron = DataHelper.GetUpgradePrice(recipe, ResourceType.Gold);
        var population = DataHelper.GetUpgradePrice(recipe, ResourceType.Population);
        var gems = DataHelper.GetUpgradePrice(recipe, AllianceResourceType.AllianceGem);

        var wood2 = DataHelper.GetUpgradePrice(recipe, AllianceResourceType.Wood);
        var stone2 = DataHelper.GetUpgradePrice(recipe, AllianceResourceType.Stone);
        var iron2 = DataHelper.GetUpgradePrice(recipe, AllianceResourceType.Iron);
        var population2 = DataHelper.GetUpgradePrice(recipe, AllianceResourceType.Population);

        ResourceHolder.SetPrices(food, wood, stone, iron, population, null, gems, wood2, stone2, iron2, population2);
    }

    /// <summary>
    /// Both bonuses are percentages that divide the base time instead of being subtracted from it.
    /// Example: 3600 seconds with a research bonus of 20 gives 3600 / 1.2 = 3000 seconds as the
    /// base shown. Adding a competition bonus of 30 gives 3600 / 1.5 = 2400 seconds as the final
    /// time.
    /// </summary>
    protected virtual void SetImproveTime(AllianceCityRecipe recipe)
    {
        var time = DataHelper.GetUpgradeTime(recipe);
        var researchBonus = DataHelper.GetBuildingBonus(AllianceBuildingType.CityCouncil, DictionaryInfo.BuildingBonusType.AllianceCityRecipeTimeBonus);
        var competitionBonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(CompetitionBonusType);

        _buttonsBlock.ImproveBaseTime = Helper.SecondsToString(time / (1 + researchBonus * 0.01));
        // The bonus marker appears only while a competition bonus above zero is active.
        _buttonsBlock.TimeBonusEnabled = competitionBonus > 0;
        _buttonsBlock.ImproveTime = Helper.SecondsToString(time / (1 + (researchBonus + competitionBonus) * 0.01));
    }

    /// <summary>
    /// Returns the first item price the alliance city cannot cover, or null. Example: a price of 5
    /// of an item with 3 owned is returned, while with 5 owned the loop moves on. An item the city
    /// does not hold at all is also returned.
    /// </summary>
    protected virtual ItemPrice GetItemProblem(AllianceCityRecipe recipe)
    {
        var obtains = recipe.Obtains;

        if (obtains != null && obtains.Virtual.Prices.Count != 0)
        {
            var prices = obtains.Virtual.Prices;

            for (var i = 0; i < prices.Count; i++)
            {
                if (prices[i].Type != PriceType.Item) continue;

                var itemPrice = prices[i] as ItemPrice;

                if (itemPrice == null) continue;

                var userItem = DataHelper.GetAllianceCityItem(itemPrice.ItemId);

                if (userItem == null || itemPrice.Value > userItem.Count) return itemPrice;
            }
        }

        return null;
    }

    /// <summary>
    /// Yes goes back and opens the marketplace building panel when the alliance has one; no only
    /// goes back.
    /// </summary>
    private void OpenResourceProblemsPanel()
    {
        var title = Language.Message.Attention;
        var text = Language.ClanCity.NotEnoughResourcesStudyDraft;
        Action yesAction = () =>
        {
            PanelManager.Back();
            var building = DataHelper.GetBuildingByType(AllianceBuildingType.MarketPlace);
            if (building != null)
                PanelManager.OpenBuildingPanel(building);
        };

        Action noAction = PanelManager.Back;

        PanelManager.OpenAlertDialog(title, text, yesAction, null, noAction);
    }
}
