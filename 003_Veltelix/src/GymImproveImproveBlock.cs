/*
 * Shows the cost and learn buttons for the next level of the improvement whose id comes from Data
 * "improverId". CreateControls attaches a resource price holder and, when the next level needs
 * user items, an item price holder. UpdateView refreshes visibility, prices, time and texts on
 * building updates, improve updates and item changes. ImproveClick checks the guards, the improve
 * queue, missing items and then missing resources before calling Learn with Money.
 * DonateImproveClick checks the silver cost before calling Learn with SilverMoney. Learn either
 * sends the improve to the server or opens GymImproveAlertDialog. The item holder is created
 * lazily and removed when no items are needed, and the ItemsChanged subscription lasts exactly as
 * long as the holder.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;

public class GymImproveImproveBlock : ImproveBlock
{
    /// <summary>
    /// Set first in CreateControls. Every level, price and queue lookup in this block uses it, so
    /// nothing else may run before CreateControls.
    /// </summary>
    private int _unitImproveId;

    public GymImproveImproveBlock(string prefab = "Blocks/Improve") : base(prefab) { }

    protected virtual ImproveBlockPriceHolder PriceHolder { get; set; }

    protected virtual BuildingImproveBlockPriceItemsHolder ItemsHolder { get; set; }

    /// <summary>
    /// Removing a handler that was never added has no effect on a C# event, so this is fine even if
    /// no item holder was created.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
    }

    protected override void CreateControls()
    {
        // Read before anything else, because the level and obtains lookups below depend on it.
        _unitImproveId = Data.Get<int>("improverId");
        PriceHolder = IoCSetup.Resolve<ImproveBlockPriceHolder>();
        PriceHolder.OpenResource += OpenResourceHandler;
        AddResourceHolder();

        var level = GetCurrentImproveLevel();
        // Costs are always for the next level, current + 1.
        var obtains = GetUpgradeObtains(level + 1);

        if (obtains != null && obtains.Virtual != null && obtains.Virtual.Prices.Count > 0)
        {
            var prices = obtains.Virtual.Prices;

            // Keyed by item id. Dictionary.Add throws if the same item id appears twice in one
            // price list.
            var itemRequirements = new Dictionary<int, long>();
            for (var i = 0; i < prices.Count; i++)
            {
                if (prices[i].Type != PriceType.UserItem)
                    continue;
                var itemPrice = prices[i] as DictionaryInfo.ItemPrice;
                if (itemPrice != null)
                    itemRequirements.Add(itemPrice.ItemId, itemPrice.Value);
            }
            if (itemRequirements.Count > 0)
            {   
                // The item holder is created only when at least one user-item price exists.
                CreateItemHodler();
                ItemsHolder.SetPrices(itemRequirements);
            }
        }


        base.CreateControls();
    }

    /// <summary>
    /// Re-evaluates the view when the user's items change, so item shortfalls update. It is ignored
    /// once Data is null.
    /// </summary>
    private void ItemsChangedHandler(UpdateTypes type, List<int> list)
    {
        if (Data == null)
            return;
        UpdateView();
    }

    // Get user unit improve level
    protected virtual int GetCurrentImproveLevel()
    {
        return DataHelper.GetUserUnitImproveLevel(_unitImproveId);
    }

    protected virtual DictionaryInfo.Obtains GetUpgradeObtains(int level)
    {
        return DataHelper.GetUpgradeObtains(_unitImproveId, level);
    }

    protected virtual DictionaryInfo.Condition GetUpgradeProblems(int level)
    {
        return DataHelper.GetUpgradeProblems(_unitImproveId, level);
    }

    public override void ImproveClick()
    {
        base.ImproveClick();
        // Clicks are ignored while a server command is pending, while a panel is opening, or when
        // the block is detached or its parent is cleaning.
        if (Server.BasePlugin.IsWaitCommand)
            return;
        if (PanelManager.Instance.IsPanelOpening)
            return;
        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning)
            return;
        // Learning is blocked while any improvement, not just this one, is queued.
        if (!CheckQueue())
            return;

        var level = GetCurrentImproveLevel();
        // Missing items take priority over resources: the shop opens for the first missing item
        // and nothing else happens.
        var itemProblem = GetItemProblem(level + 1);
        if (itemProblem != null)
        {
            OpenRequirementItemShop(itemProblem);
            return;
        }

        var problems = GetUpgradeProblems(level + 1);
        // Null problems, or any remaining price, sends the user to the resource buy panel instead
        // of learning.
        if (problems == null || problems.Prices.Count > 0)
        {
            OpenResourceHandler();
            return;
        }

        Learn(ObtainType.Money);
    }

    /// <summary>
    /// Returns the first user-item price among the unmet prices for the level. An itemId of -1
    /// matches any item; any other value matches only that id. Returns null when none is found.
    /// </summary>
    protected virtual DictionaryInfo.ItemPrice GetItemProblem(int level, int itemId = -1)
    {
        var problems = GetUpgradeProblems(level);
        if (problems != null && problems.Prices.Count > 0)
        {
            var prices = problems.Prices;
            for (var i = 0; i < prices.Count; i++)
            {
                if (prices[i].Type != PriceType.UserItem)
                    continue;
                var itemPrice = prices[i] as DictionaryInfo.ItemPrice;
                if (itemPrice == null || (itemId > -1 && itemPrice.ItemId != itemId))
                    continue;
                return itemPrice;
            }
        }
        return null;
    }

    protected virtual void OpenRequirementItemShop(DictionaryInfo.ItemPrice itemProblem)
    {
        PanelManager.OpenRequirementItemShop(itemProblem);
    }

    /// <summary>
    /// When the queue is not empty, shows an alert and returns false. Its GoTo action takes the
    /// first queued entry's ImproveId, goes back, and opens that improvement if the id is nonzero.
    /// Close only goes back.
    /// </summary>
    protected virtual bool CheckQueue()
    {
        if (CoreBase.Game.User.UnitsImproveQueue.Count != 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.ValkyriesCitadel_Dialog.YouAreAlreadyUpgradingWarriors,
                () =>
                {
                    var improverId = 0;
                    foreach (var unitImproveQueueData in CoreBase.Game.User.UnitsImproveQueue)
                    {
                        improverId = unitImproveQueueData.Value.ImproveId;
                        break;
                    }
                    PanelManager.Back();
                    if (improverId != 0)
                    {
                        PanelManager.OpenUnitsImprove(CoreBase.Game.User.CurrentCityId, improverId);
                    }
                },
                Language.Common.GoTo,
                PanelManager.Back,
                Language.Common.Close,
                false);
            return false;
        }
        return true;
    }

    // Spend resources mechanic
    protected virtual void Learn(ObtainType obtainType)
    {
        // If the unit type already has improves or is at its last ratio, the improve is sent
        // straight to the server. Otherwise the id, unit type and obtain type are handed to
        // GymImproveAlertDialog instead.
        var unitImprove = CoreBase.Game.Dictionary.UnitImproves[_unitImproveId];
        if (DataHelper.HasUnitTypeImproves(unitImprove.UnitType) || DataHelper.IsLastRatio(unitImprove.UnitType))
        {
            CoreBase.Server.UnitsImprove.Improve(_unitImproveId, obtainType);
            return;
        }
        var gymImproveAlertData = new PanelData();
        gymImproveAlertData.Set("unitImproveId", unitImprove.Id);
        gymImproveAlertData.Set("unitType", unitImprove.UnitType);
        gymImproveAlertData.Set("obtainType", obtainType);
        PanelManager.Instance.OpenPanel(typeof(GymImproveAlertDialog), gymImproveAlertData, -1f);
    }

    /// <summary>
    /// Uses the same guards as ImproveClick, then opens the resource buy panel for the next level.
    /// </summary>
    protected virtual void OpenResourceHandler()
    {
        if (Server.BasePlugin.IsWaitCommand)
            return;
        if (PanelManager.Instance.IsPanelOpening)
            return;
        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning)
            return;
        var level = GetCurrentImproveLevel();
        OpenResourceBuyPanel(level + 1);
    }

    /// <summary>
    /// Triggered by the item holder. It opens the shop only if that specific item is still missing
    /// for the next level.
    /// </summary>
    protected virtual void OpenItemHandler(int itemId)
    {
        if (Server.BasePlugin.IsWaitCommand)
            return;
        if (PanelManager.Instance.IsPanelOpening)
            return;
        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning)
            return;
        var level = GetCurrentImproveLevel();
        var itemProblem = GetItemProblem(level + 1, itemId);
        if (itemProblem != null)
        {
            OpenRequirementItemShop(itemProblem);
        }
    }

    // Spend Money mechanic
    public override void DonateImproveClick()
    {
        base.DonateImproveClick();
        if (Server.BasePlugin.IsWaitCommand)
            return;
        if (PanelManager.Instance.IsPanelOpening)
            return;
        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning)
            return;
        var level = GetCurrentImproveLevel();
        // A negative cost is treated the same as not having enough money.
        var money = DataHelper.GetUpgradeMoney(_unitImproveId, level + 1);
        if (money < 0)
        {
            PanelManager.OpenNotEnoughtMoneyDialog();
            return;
        }
        if (CoreBase.Game.User.Money < money)
        {
            PanelManager.OpenNotEnoughtMoneyDialog();
            return;
        }
        Learn(ObtainType.SilverMoney);
        // The sound plays right after Learn, whether Learn sent the request or opened the alert
        // dialog.
        SoundManager.Instance.PlaySoundByName("research_end");
    }

    protected virtual void UpdateView()
    {
        if (Data == null)
            return;

        // While this improvement is queued the block hides, since the progress block shows
        // instead.
        var improveInQueue = FindImproveQueue();
        if (improveInQueue != null)
        {
            Visible = false;
            return;
        }

        var currentLevel = GetCurrentImproveLevel();
        var reqLevel = Data.Get<int>("requiredLevel");
        
        // A positive requiredLevel that has been reached closes the parent panel. For example,
        // required 5 and current 5 closes it.
        if (reqLevel > 0 && currentLevel >= reqLevel)
        {
            PanelManager.Close(ParentPanel);
            return;
        }

        var level = currentLevel + 1;
        var problems = GetUpgradeProblems(level);
        // Hidden while unmet requirements remain; the requirement block lists them in that case.
        if (problems == null || problems.Requirements.Count != 0)
        {
            Visible = false;
            return;
        }
        Visible = true;
        // By this point no requirements remain, so CanImprove is false only while some improvement
        // is queued.
        CanImprove = ((problems.Requirements.Count == 0) && (CoreBase.Game.User.UnitsImproveQueue.Count == 0));

        SetPriceHolder(level);
        SetItemsHolder(level);
        SetImproveTime(level);

        DonatePrice = Helper.FormatNumberWithSeparator(DataHelper.GetUpgradeMoney(_unitImproveId, level));

        ImproveText = string.Format(Language.Researches_Dialog.CostOfResearch, level);
        LeftText = Language.Researches_Dialog.LearnForResources;
        RightText = Language.Researches_Dialog.SaveOnTimeAndResources;
        ImproveButtonText = Language.Common.Explore;
        DonateImproveButtonText = Language.Common.Explore;
    }

    protected virtual UnitImproveQueueData FindImproveQueue()
    {
        return UnitsImproveManager.FindImproveQueueById(_unitImproveId);
    }

    // Get and set resource prices
    protected virtual void SetPriceHolder(int level)
    {
        // Each resource price is multiplied by the ratio and truncated to long. Example: 333 food
        // at a ratio of 1.5 gives 499.5, which becomes 499.
        var ratio = DataHelper.GetUnitImproveRatio(_unitImproveId);
        var priceFood = (long)(DataHelper.GetUpgradePrice(_unitImproveId, level, ResourceType.Food) * ratio);
        var priceWood = (long)(DataHelper.GetUpgradePrice(_unitImproveId, level, ResourceType.Wood)*ratio);
        var priceMetal = (long)(DataHelper.GetUpgradePrice(_unitImproveId, level, ResourceType.Metal)*ratio);
        var priceStone = (long)(DataHelper.GetUpgradePrice(_unitImproveId, level, ResourceType.Stone)*ratio);
        var priceSilver = (long)(DataHelper.GetUpgradePrice(_unitImproveId, level, ResourceType.Money)*ratio);
        // Formatted strings go to the text fields, while the raw scaled numbers go to PriceHolder.
        FoodPrice = GetPriceValue(ResourceType.Food, priceFood);
        WoodPrice = GetPriceValue(ResourceType.Wood, priceWood);
        MetalPrice = GetPriceValue(ResourceType.Metal, priceMetal);
        StonePrice = GetPriceValue(ResourceType.Stone, priceStone);
        SilverPrice = GetPriceValue(ResourceType.Money, priceSilver);
        PriceHolder.SetPrices(priceFood, priceWood, priceMetal, priceStone, priceSilver);
    }

    // Get and set item prices
    protected virtual void SetItemsHolder(int level)
    {
        // Rebuilt on every UpdateView. The holder is created or kept when items are needed and
        // removed when none are.
        var itemRequirements = new Dictionary<int, long>();
        var obtains = GetUpgradeObtains(level);
        for (var i = 0; i < obtains.Virtual.Prices.Count; i++)
        {
            if (obtains.Virtual.Prices[i].Type != PriceType.UserItem)
                continue;
            var itemPrice = obtains.Virtual.Prices[i] as DictionaryInfo.ItemPrice;
            if (itemPrice != null)
                itemRequirements.Add(itemPrice.ItemId, itemPrice.Value);
        }

        if (itemRequirements.Count > 0)
        {
            CreateItemHodler();
            ItemsHolder.SetPrices(itemRequirements);
        }
        else
        {
            RemoveItemHolder();
        }
    }

    // Get and set upgrade time
    protected virtual void SetImproveTime(int level)
    {
        // Upgrade time in seconds, turned into text with a space as the separator.
        var time = DataHelper.GetUpgradeTime(_unitImproveId, level);
        ImproveTime = Helper.SecondsToString(time, " ");
    }

    private void OpenResourceBuyPanel(int level)
    {
        // The buy panel gets the city, the next level's obtains and the same ratio used for the
        // displayed prices.
        PanelManager.OpenResourceBuyPanel(Data.CityId, GetUpgradeObtains(level), DataHelper.GetUnitImproveRatio(_unitImproveId));
    }

    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();
        UpdateView();
    }

    protected override void UnitsImproveUpdate()
    {
        base.UnitsImproveUpdate();
        UpdateView();
    }
    #region ItemHolder

    protected virtual void AddResourceHolder()
    {
        AddChild<ImproveBlockPriceHolder>(PriceHolder);
    }

    protected virtual void AddItemHolder()
    {
        AddChild<BuildingImproveBlockPriceItemsHolder>(ItemsHolder);
    }

    /// <summary>
    /// Returns early when a holder already exists, so repeated UpdateView calls don't add the
    /// holder or its handlers twice.
    /// </summary>
    protected virtual void CreateItemHodler()
    {
        if (ItemsHolder != null)
            return;
        ItemsHolder = IoCSetup.Resolve<BuildingImproveBlockPriceItemsHolder>();
        AddItemHolder();
        CoreBase.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
        ItemsHolder.OpenItem +=OpenItemHandler;
    }

    /// <summary>
    /// Cleans the holder, unsubscribes both handlers and nulls the reference so CreateItemHodler
    /// can build a fresh one later.
    /// </summary>
    protected virtual void RemoveItemHolder()
    {
        if (ItemsHolder == null)
            return;
        ItemsHolder.Clean();
        CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
        ItemsHolder.OpenItem -= OpenItemHandler;
        ItemsHolder = null;
    }
    #endregion
}
