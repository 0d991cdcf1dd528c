/*
 * Shows the price, time and buttons for the next level of one research, and starts learning it for
 * resources or for donate money. CreateControls attaches a resource price holder, and an item
 * price holder when the next level costs items. It then builds the base block and a competition
 * time bonus hint. UpdateView runs on BuildingsUpdated, ResearchUpdated and item changes. It hides
 * the block, closes the panel or refills prices and time for level + 1. Clicks pass through the
 * same wait/opening/cleaning guards before anything is sent to the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using UnityEngine;
using Object = UnityEngine.Object;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Effects;

public class ResearchImproveBlock : ImproveBlock
{
    protected HintControl _hint;
    /// <summary>
    /// Next-level research time with hero, building, boost and dignity bonuses, without the
    /// competition factor; set by SetImproveTime.
    /// </summary>
    private double _upgradeTime;
    /// <summary>
    /// Same as _upgradeTime but also reduced by the competition bonus; this value is what
    /// ImproveTime displays.
    /// </summary>
    private double _competitionUpgradeTime;
    /// <summary>
    /// Competition research time bonus in percent, read in SetImproveTime and shown by
    /// TimeBonusClick.
    /// </summary>
    private long _competitionTimeBonus;

    public ResearchImproveBlock(string prefab = "Blocks/Improve")
        : base(prefab)
    {
    }

    private ResearchType _researchType;

    /// <summary>
    /// Цена исследования
    /// </summary>
    protected virtual ImproveBlockPriceHolder PriceHolder { get; set; }

    /// <summary>
    /// Цена апгрейда в итемах
    /// </summary>
    protected virtual BuildingImproveBlockPriceItemsHolder ItemsHolder { get; set; }

    /// <summary>
    /// Unsubscribes from competition and item events. The item unsubscribe matches the one added in
    /// CreateItemHodler, and removing a handler that was never added has no effect.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.CompetitionsManager.Changed -= CompetitionsChangedHandler;
        CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
        _hint.Clean();
    }

    /// <summary>
    /// _researchType must be read from Data first, because every level, price and problem lookup
    /// below uses it.
    /// </summary>
    protected override void CreateControls()
    {
        _researchType = Data.ResearchType;

        PriceHolder = IoCSetup.Resolve<ImproveBlockPriceHolder>();
        PriceHolder.OpenResource += OpenResourceHandler;
        AddResourceHolder();

        int level = GetCurrentResearchLevel();
        // The item holder is created here only when level + 1 has item prices; SetItemsHolder
        // later adds or removes it as levels change.
        DictionaryInfo.Obtains obtains = GetUpgradeObtains(level + 1);
        if (obtains != null &&
            obtains.Virtual != null &&
            obtains.Virtual.Prices.Count > 0)
        {
            var prices = obtains.Virtual.Prices;
            var itemPrices = new Dictionary<int, long>();
            for (int i = 0; i < prices.Count; ++i)
            {
                if (prices[i].Type != PriceType.Item)
                    continue;

                DictionaryInfo.ItemPrice price = prices[i] as DictionaryInfo.ItemPrice;
                if (price != null)
                    itemPrices.Add(price.ItemId, price.Value);
            }

            if (itemPrices.Count > 0)
            {
                // Also subscribes to ItemsChanged, so the view refreshes when the user's items
                // change.
                CreateItemHodler();
                ItemsHolder.SetPrices(itemPrices);
            }
        }

        base.CreateControls();

        // Created after base.CreateControls, using Parent.Instance as its host object.
        _hint = new HintControl(Parent.Instance.gameObject, 1000);
        CompetitionBonusTime.Register(_hint, this, TimeBonusClick);
        // Sets the initial bonus button state; the Changed subscription keeps it current
        // afterwards.
        UpdateCompetitionBonus();
        CoreBase.Game.CompetitionsManager.Changed += CompetitionsChangedHandler;
    }

    private void ItemsChangedHandler(UpdateTypes type, List<int> list)
    {
        if (Data == null)
            return;

        UpdateView();
    }

    private void CompetitionsChangedHandler()
    {
        UpdateCompetitionBonus();
    }

    public void TimeBonusClick()
    {
        PanelData panelData = new PanelData();
        // Wraps the hint text and the formatted competition bonus percent in color tags.
        panelData.Set("text", string.Format("[FFE49C]" + Language.Hints.BonusesFromSpecialCompetitions[5] + "[-]", "[FEDF03]" + Helper.FormatPercent(_competitionTimeBonus.ToString()) + "[-]"));
        _hint.SetData(panelData);
    }
    
    /// <summary>
    /// возвращает текущий уровень исследования
    /// </summary>
    protected virtual int GetCurrentResearchLevel()
    {
        return DataHelper.GetUserResearchLevel(_researchType);
    }

    /// <summary>
    /// возвращает obtains для апгрейда исследования
    /// </summary>
    protected virtual DictionaryInfo.Obtains GetUpgradeObtains(int level)
    {
        return DataHelper.GetUpgradeObtains(_researchType, level);
    }

    /// <summary>
    /// возвращает проблемы для апгрейда исследования
    /// </summary>
    protected virtual DictionaryInfo.Condition GetUpgradeProblems(int level)
    {
        return DataHelper.GetUpgradeProblems(_researchType, level);
    }

    /// <summary>
    /// The bonus button is shown only after the forced tutorial is finished and the competition
    /// gives a positive research time bonus.
    /// </summary>
    protected virtual void UpdateCompetitionBonus()
    {
        var competitionTimeSavingValue = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.ResearchTime);
        CompetitionBonusTime.Enabled = TutorialManager.Instance.ForceTutorialFinished && competitionTimeSavingValue > 0;
    }

    /// <summary>
    /// Decides what a plain improve click does. A missing item for the next level opens the item
    /// shop or info dialog. Any other price problem, or a null problem set, opens the resource buy
    /// panel. Only an empty price list sends a learn request paid in resources.
    /// </summary>
    public override void ImproveClick()
    {
        base.ImproveClick();

        // Ignore clicks while a server command is pending or a panel is opening, and after the
        // block's data or parent panel is gone.
        if (Server.BasePlugin.IsWaitCommand ||
            PanelManager.Instance.IsPanelOpening)
            return;

        if (Data == null ||
            ParentPanel == null ||
            ParentPanel.IsCleaning)
            return;

        // проверка, идет ли уже исследование
        if (!CheckQueue())
            return;

        int level = GetCurrentResearchLevel();
        DictionaryInfo.ItemPrice itemProblem = GetItemProblem(level + 1);
        if (itemProblem != null)
        {
            OpenRequirementItemShop(itemProblem);
            return;
        }

        DictionaryInfo.Condition problems = GetUpgradeProblems(level + 1);
        if (problems == null || problems.Prices.Count != 0)
        {
            OpenResourceHandler();
        }
        else
        {
            Learn(ObtainType.ByRes);
        }
    }

    /// <summary>
    /// Returns the first item-type price among the upgrade problems for level. The default itemId
    /// of -1 matches any item; a real id returns only that item's shortage. It returns null when no
    /// item is short.
    /// </summary>
    protected virtual DictionaryInfo.ItemPrice GetItemProblem(int level, int itemId = -1)
    {
        DictionaryInfo.Condition problems = GetUpgradeProblems(level);
        if (problems != null && problems.Prices.Count != 0)
        {
            var prices = problems.Prices;
            for (int i = 0; i < prices.Count; ++i)
            {
                if (prices[i].Type != PriceType.Item)
                    continue;

                DictionaryInfo.ItemPrice price = prices[i] as DictionaryInfo.ItemPrice;
                if (price != null && (itemId <= -1 || price.ItemId == itemId))
                {
                    return price;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Two recruitment bonus item types open an info dialog for that type; every other item opens
    /// the requirement item shop for the missing price.
    /// </summary>
    protected virtual void OpenRequirementItemShop(DictionaryInfo.ItemPrice itemProblem)
    {
        var item = CoreBase.Game.Dictionary.Items[itemProblem.ItemId];
        if (item.Type == ItemType.RecruitmentEfficiencyBonus || item.Type == ItemType.RecruitmentSpeedBonus)
        {
            PanelManager.OpenItemProblemInfoDialog(item.Type);
        }
        else
        {
            PanelManager.OpenRequirementItemShop(itemProblem);
        }
    }

    /// <summary>
    /// Returns true when a new research may start. With an empty queue it always passes. If the
    /// user can buy or already has the double research boost, an active boost allows one running
    /// research and blocks at two. Without the boost active, one running research blocks. Otherwise
    /// an alert offers to go to the queued research.
    /// </summary>
    protected virtual bool CheckQueue()
    {
        if (CoreBase.Game.User.ResearchQueue.Count > 0)
        {
            // Пользователь может покупать исследования
            if (DataHelper.UserCanBuyItemOrHaveActiveBoost(BoostType.DoubleResearchTask))
            {
                BoostData boost;
                if (CoreBase.Game.User.Boosts.TryGetValue(BoostType.DoubleResearchTask, out boost))
                {
                    // Если есть два исследования
                    if (CoreBase.Game.User.ResearchQueue.Count > 1)
                    {
                        PanelManager.OpenResearchIsInProcessDialog();
                        return false;
                    }
                    // Если одно исследование
                }
                else
                {
                    if (CoreBase.Game.User.ResearchQueue.Count > 0)
                    {
                        PanelManager.OpenResearchIsInProcessDialog();
                        return false;
                    }
                }
            }
            else
            {
                // Пользователь не может купить исследование
                PanelManager.OpenAlertDialog(Language.Researches_Dialog.ResearchInProgress,
                    Language.Researches_Dialog.YouCantResearchNowAnotherOneIsInProgress, delegate
                    {
                        // Takes the first queue entry only. Its research type is used to reopen
                        // the research screen after going back.
                        DictionaryInfo.Research research = null;
                        foreach (var queue in CoreBase.Game.User.ResearchQueue)
                        {
                            research = queue.Value.Research;
                            break;
                        }
                        PanelManager.Back();
                        if (research != null)
                            PanelManager.OpenResearches(CoreBase.Game.User.CurrentCityId, research.Type);
                        
                    }, Language.Common.GoTo, PanelManager.Back, Language.Common.Close, false);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Level 0 means not yet learned, so the first level uses Learn and later levels use Upgrade;
    /// both pass the payment type.
    /// </summary>
    protected virtual void Learn(ObtainType obtainType)
    {
        if (GetCurrentResearchLevel() > 0)
        {
            CoreBase.Server.Research.Upgrade(_researchType, obtainType);
        }
        else
        {
            CoreBase.Server.Research.Learn(_researchType, obtainType);
        }
    }

    protected virtual void OpenResourceHandler()
    {
        if (Server.BasePlugin.IsWaitCommand ||
            PanelManager.Instance.IsPanelOpening)
            return;

        if (Data == null ||
            ParentPanel == null ||
            ParentPanel.IsCleaning)
            return;

        int level = GetCurrentResearchLevel();
        OpenResourceBuyPanel(level + 1);
    }

    protected virtual void OpenItemHandler(int itemId)
    {
        if (Server.BasePlugin.IsWaitCommand ||
            PanelManager.Instance.IsPanelOpening)
            return;

        if (Data == null ||
            ParentPanel == null ||
            ParentPanel.IsCleaning)
            return;

        int level = GetCurrentResearchLevel();
        // Only the clicked item's shortage is looked up, so a click on one item opens the shop for
        // that item even if others are also short.
        DictionaryInfo.ItemPrice itemProblem = GetItemProblem(level + 1, itemId);
        if (itemProblem != null)
        {
            OpenRequirementItemShop(itemProblem);
        }
    }

    /// <summary>
    /// Pays with donate money. A negative upgrade price is handled like insufficient money: the
    /// billing trigger is recorded and the not-enough-money dialog opens.
    /// </summary>
    public override void DonateImproveClick()
    {
        base.DonateImproveClick();

        if (Server.BasePlugin.IsWaitCommand ||
            PanelManager.Instance.IsPanelOpening)
            return;

        if (Data == null ||
            ParentPanel == null ||
            ParentPanel.IsCleaning)
            return;
        int level = GetCurrentResearchLevel();
        long upgradeMoney = DataHelper.GetUpgradeMoney(_researchType, level + 1);

        if (upgradeMoney < 0)
        {
            BillingStatistics.SetTriggerType(TriggerType.DonateUpgradeResearch, ((int) _researchType).ToString());
            PanelManager.OpenNotEnoughtMoneyDialog();
            return;
        }

        // Не хватает доната
        if (CoreBase.Game.User.Money < upgradeMoney)
        {
            BillingStatistics.SetTriggerType(TriggerType.DonateUpgradeResearch, ((int) _researchType).ToString());
            PanelManager.OpenNotEnoughtMoneyDialog();
            return;
        }

        // The sound plays right after the request is sent; this method does not wait for the
        // server's answer.
        Learn(ObtainType.ByMoney);
        SoundManager.Instance.PlaySoundByName("research_end");
    }

    /// <summary>
    /// Refreshes the block for level + 1. It hides while this research is queued. It closes the
    /// parent panel once a requiredLevel from Data is reached; for example, with requiredLevel 5
    /// the panel closes when the level becomes 5. It hides while unmet requirements exist, which
    /// ResearchRequirementBlock shows instead.
    /// </summary>
    protected virtual void UpdateView()
    {
        if (Data == null)
            return;

        ResearchData queue = FindResearchQueueByType();

        if (queue != null)
        {
            Visible = false;
            return;
        }

        int level = GetCurrentResearchLevel();
        int requiredLevel = Data.Get<int>("requiredLevel");
        if (requiredLevel > 0 && level >= requiredLevel)
        {
            PanelManager.Close(ParentPanel);
            return;
        }

        int nextLevel = level + 1;
        DictionaryInfo.Condition problems = GetUpgradeProblems(nextLevel);
        if (problems == null || problems.Requirements.Count != 0)
        {
            Visible = false;
            return;
        }
        Visible = true;
        // Improving is allowed only when no research is queued; this is the same rule CheckQueue
        // applies to clicks.
        CanImprove = problems.Requirements.Count == 0 && CoreBase.Game.User.ResearchQueue.Count == 0;

        SetPriceHolder(nextLevel);
        SetItemsHolder(nextLevel);
        SetImproveTime(nextLevel);

        // The donate price is shown without the resource cost bonus that SetPriceHolder applies.
        DonatePrice = Helper.FormatNumberWithSeparator(DataHelper.GetUpgradeMoney(_researchType, nextLevel));
        ImproveText = string.Format(Language.Researches_Dialog.CostOfResearch, nextLevel);
        LeftText = Language.Researches_Dialog.LearnForResources;
        RightText = Language.Researches_Dialog.SaveOnTimeAndResources;
        ImproveButtonText = Language.Common.Explore;
        DonateImproveButtonText = Language.Common.Explore;
    }

    protected virtual ResearchData FindResearchQueueByType()
    {
        return ResearchManager.FindResearchQueueByType(_researchType);
    }

    /// <summary>
    /// Each resource price is scaled by the research cost bonus and truncated toward zero. For
    /// example, a base of 333 with a bonus of 0.5 gives 166. The remaining price holder arguments
    /// are passed as null or zero.
    /// </summary>
    protected virtual void SetPriceHolder(int level)
    {
        double costBonus = DataHelper.GetResearchCostBonus();
        long foodCost = (long) (DataHelper.GetUpgradePrice(_researchType, level, ResourceType.Food) * costBonus);
        long woodCost = (long) (DataHelper.GetUpgradePrice(_researchType, level, ResourceType.Wood) * costBonus);
        long metalCost = (long) (DataHelper.GetUpgradePrice(_researchType, level, ResourceType.Iron) * costBonus);
        long stoneCost = (long) (DataHelper.GetUpgradePrice(_researchType, level, ResourceType.Stone) * costBonus);
        long silverCost = (long) (DataHelper.GetUpgradePrice(_researchType, level, ResourceType.Silver) * costBonus);

        FoodPrice = GetPriceValue(ResourceType.Food, foodCost);
        WoodPrice = GetPriceValue(ResourceType.Wood, woodCost);
        MetalPrice = GetPriceValue(ResourceType.Iron, metalCost);
        StonePrice = GetPriceValue(ResourceType.Stone, stoneCost);
        SilverPrice = GetPriceValue(ResourceType.Silver, silverCost);
        PriceHolder.SetPrices(foodCost, woodCost, metalCost, stoneCost, silverCost, null, 0, 0, 0, 0, 0);
    }

    /// <summary>
    /// Collects item prices for level and creates or removes the item holder to match. An empty
    /// result drops the holder and its ItemsChanged subscription.
    /// </summary>
    protected virtual void SetItemsHolder(int level)
    {
        Dictionary<int, long> prices = new Dictionary<int, long>();
        DictionaryInfo.Obtains obtains = GetUpgradeObtains(level);
        for (int i = 0; i < obtains.Virtual.Prices.Count; ++i)
        {
            if (obtains.Virtual.Prices[i].Type != PriceType.Item)
                continue;

            DictionaryInfo.ItemPrice itemPrice = obtains.Virtual.Prices[i] as DictionaryInfo.ItemPrice;
            if (itemPrice != null)
            {
                prices.Add(itemPrice.ItemId, itemPrice.Value);
            }
        }
        
        if (prices.Count > 0)
        {
            CreateItemHodler();
            ItemsHolder.SetPrices(prices);
        }
        else
        {
            RemoveItemHolder();
        }
    }

    /// <summary>
    /// Установка времени улучшения
    /// </summary>
    /// <param name="level"> уровень на который улучшаем</param>
    protected virtual void SetImproveTime(int level)
    {
        double upgradeTime = DataHelper.GetUpgradeTime(_researchType, level);
        double heroBonus = (DataHelper.GetHeroArmorBonus(CharacterType.Hero) +
                            DataHelper.GetHeroBonusValue(HeroSkillsType.Research) +
                            DataHelper.GetHeroSkinBonusValue(EffectBonusType.ResearchTime, EffectRole.Unknown) +
                            DataHelper.GetCounselorBonusValue(EffectBonusType.ResearchTime, EffectRole.Unknown) +
                            DataHelper.GetAcesBonusValue(EffectBonusType.ResearchTime, EffectRole.Unknown));
        double buildingBonus = DataHelper.GetBuildingBonus(DictionaryInfo.BuildingType.Academy,
            DictionaryInfo.BuildingBonusType.ResearchSpeed,
            Data.CityId);
        float boostBonuses = DataHelper.GetBoostBonuses(BoostType.UpgradeTimeBonus, BoostType.ScientistBonus);
        double heroBoostBonus = DataHelper.GetBoostBonus(BoostType.HeroBoostBonus) +
                                DataHelper.GetDignityBonusValue(EffectBonusType.ResearchTime, EffectRole.Monarch);
        double honorBoostBonus = DataHelper.GetBoostBonus(BoostType.HonorBoostImproveBonus) +
                                 DataHelper.GetDignityBonusValue(EffectBonusType.ResearchTime, EffectRole.Courtier);

        // The time is first divided by 1 plus the additive hero and building bonus. It is then
        // multiplied by one factor per boost group, each capped at 100 so it cannot drop below 0.
        // The honor term is negated, so an honor value of -10 gives a factor of 0.9.
        _upgradeTime = upgradeTime / (1 + (heroBonus + buildingBonus) * 0.01f) * (1f - Math.Min(100f, boostBonuses) * 0.01f) * (1 - Math.Min(100, heroBoostBonus) * 0.01f) * (1 - Math.Min(100, -1 * honorBoostBonus) * 0.01f);
        _competitionTimeBonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.ResearchTime);
        // Example: base 1000 s with hero plus building bonus 25 gives 800 s. A boost bonus of 20
        // gives 640 s, a competition bonus of 10 gives 576 s, and zero hero and honor values leave
        // factors of 1.
        _competitionUpgradeTime = upgradeTime / (1 + (heroBonus + buildingBonus) * 0.01) * (1 - Math.Min(100, _competitionTimeBonus) * 0.01) * (1 - Math.Min(100, boostBonuses) * 0.01) * (1 - Math.Min(100, heroBoostBonus) * 0.01) * (1 - Math.Min(100, -1 * honorBoostBonus) * 0.01f);
        ImproveTime = Helper.SecondsToString(_competitionUpgradeTime, " ");
    }

    private void OpenResourceBuyPanel(int level)
    {
        DictionaryInfo.Obtains obtains = GetUpgradeObtains(level);
        // Passes the same research cost bonus that SetPriceHolder applies to the displayed prices.
        PanelManager.OpenResourceBuyPanel(Data.CityId, obtains, 1, DataHelper.GetResearchCostBonus());
    }

    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();
        UpdateView();
    }

    protected override void ResearchUpdated()
    {
        base.ResearchUpdated();
        UpdateView();
    }

    protected virtual void AddResourceHolder()
    {
        AddChild(PriceHolder);
    }

    protected virtual void AddItemHolder()
    {
        AddChild(ItemsHolder);
    }

    /// <summary>
    /// Idempotent: an existing holder returns early, so the ItemsChanged and OpenItem handlers are
    /// subscribed once per holder.
    /// </summary>
    protected virtual void CreateItemHodler()
    {
        if (ItemsHolder != null)
            return;

        ItemsHolder = IoCSetup.Resolve<BuildingImproveBlockPriceItemsHolder>();
        AddItemHolder();
        CoreBase.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
        ItemsHolder.OpenItem += OpenItemHandler;
    }

    /// <summary>
    /// Undoes CreateItemHodler and clears the property, so a later CreateItemHodler builds a fresh
    /// holder.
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
}
