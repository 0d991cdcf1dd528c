/*
 * Lists shop items that can top up the resources a city lacks for some cost, and leaves the panel
 * once that cost is covered. The cost comes from panel data in one of two forms: an "obtainsList"
 * of per-unit recovery costs that are summed per resource, or an "obtains" price with a "count"
 * and an optional "costBonus" checked through DataHelper.GetUpgradeProblems. CreateControls
 * subscribes to city changes, builds the layout, runs UpdateData and then FillList. Each change in
 * the same city reruns UpdateData. Using an item sends the request, waits for the server command
 * to end, then re-marks the suitable row.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;

public abstract class ResourcesShopPanel : CaptionPanel
{
    /// <summary>
    /// Holds one ResourceItem row per offered item; FillList rebuilds its children and
    /// UpdateSuitable reads them back.
    /// </summary>
    private Scroll _scroll;

    protected ResourcesShopPanel() : base()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Paired with the unsubscribe in Clean; this is what makes UpdateData rerun when the
        // city's stock changes.
        CoreBase.Game.CityManager.CityChanged += CityChangedHandler;

        Caption = Language.ItemsOfResourseReplenishment_Dialog.Win_Name;

        TopSpacing();

        BackgroundControl background = AddChild(new BackgroundControl());
        BackgroundTopSpacing(background);

        background.AddChild(new RequiredResourcesBlock());

        _scroll = background.AddChild<Scroll>();

        AddAfterScrollSpacing(background);

        // UpdateData runs before the list is built, so a cost that is already covered sends the
        // panel back or closes it straight away.
        UpdateData();
        FillList();
    }

    /// <summary>
    /// Before leaving, hands the chosen amounts back. Per-unit counts go into BuildingPanel's
    /// "selectedUnits". A single count goes into the previous panel's data, and only when no
    /// resource is still short. Every path ends in base.Back.
    /// </summary>
    public override bool Back()
    {
        if (Data.Contain("obtainsList"))
        {
            Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData> obtainsList = Data.Get<Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData>>("obtainsList");

            // An empty list has nothing to hand back.
            if (obtainsList.Count == 0)
                return base.Back();

            // PreviousData is only checked for presence here; the counts are written to
            // BuildingPanel's data, not to PreviousData.
            if (PanelManager.Instance.PreviousData != null)
            {
                Dictionary<UnitId, long> unitsData = new Dictionary<UnitId, long>(EnumComparer.UnitId);

                foreach (var data in obtainsList)
                {
                    unitsData.Add(data.Key, data.Value.Count);
                }

                PanelManager.Instance.GetPanel<BuildingPanel>().Data.Set("selectedUnits", unitsData);
            }
        }

        if (Data.Contain("obtains") && Data.Contain("count"))
        {
            // A missing bonus defaults to 1, which leaves the cost unscaled.
            double costBonus = Data.Contain("costBonus") ? Data.Get<double>("costBonus") : 1;

            var data = DataHelper.GetUpgradeProblems(Data.CityId, Data.Get<DictionaryInfo.Obtains>("obtains"), Data.Get<double>("count"), costBonus);
            if (!ContainsResourceProblems(data))
            {
                if (PanelManager.Instance.PreviousData == null)
                    return base.Back();

                // The cast truncates toward zero, so a count of 2.9 is stored as 2.
                long selectedCount = (long)Data.Get<double>("count");

                PanelManager.Instance.PreviousData.Set("selectedUnits", selectedCount);
            }
        }

        return base.Back();
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.CityManager.CityChanged -= CityChangedHandler;
    }

    /// <summary>
    /// Changes in other cities are ignored. This reruns the shortfall check only; the rows
    /// themselves are not rebuilt here.
    /// </summary>
    private void CityChangedHandler(int cityId)
    {
        if (Data.CityId != cityId)
            return;

        UpdateData();
    }

    /// <summary>
    /// Leaves the panel as soon as nothing is short. In list mode it steps back, first writing the
    /// per-unit counts to BuildingPanel. In single-cost mode it stores the count on the previous
    /// panel and closes this one. While something is still short it does nothing.
    /// </summary>
    private void UpdateData()
    {
        // Guards against navigation from a city event that arrives during teardown.
        if (IsCleaning)
            return;

        if (Data.Contain("obtainsList"))
        {
            Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData> obtainsList = Data.Get<Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData>>("obtainsList");

            // An empty list means there is nothing to buy for, so the panel steps back.
            if (obtainsList.Count == 0)
            {
                PanelManager.Back();
                return;
            }

            bool isContain = false;
            Dictionary<ResourceType, long> resources = new Dictionary<ResourceType, long>(EnumComparer.ResourceType);

            foreach (var data in obtainsList)
            {
                foreach (var res in data.Value.Resources)
                {
                    if (resources.ContainsKey(res.Key))
                    {
                        resources[res.Key] += res.Value;
                    }
                    else
                    {
                        resources.Add(res.Key, res.Value);
                    }

                    // Totals are compared with stock after every addition, and the scan stops at
                    // the first total above stock. Example: two units needing 300 and 400 Wood
                    // with 600 in the city give 300−600 = −300, then 700−600 = 100 > 0, so
                    // something is still short.
                    long count = resources[res.Key] - DataHelper.GetResourceCount(res.Key, Data.CityId);
                    if (count > 0)
                    {
                        isContain = true;
                        break;
                    }
                }

                if (isContain)
                    break;
            }

            if (!isContain)
            {
                if (PanelManager.Instance.PreviousData != null)
                {
                    Dictionary<UnitId, long> unitsData = new Dictionary<UnitId, long>(EnumComparer.UnitId);

                    foreach (var data in obtainsList)
                    {
                        unitsData.Add(data.Key, data.Value.Count);
                    }

                    PanelManager.Instance.GetPanel<BuildingPanel>().Data.Set("selectedUnits", unitsData);
                }

                PanelManager.Back();
                return;
            }
        }

        if (Data.Contain("obtains") && Data.Contain("count"))
        {
            double costBonus = Data.Contain("costBonus") ? Data.Get<double>("costBonus") : 1;

            var data = DataHelper.GetUpgradeProblems(Data.CityId, Data.Get<DictionaryInfo.Obtains>("obtains"), Data.Get<double>("count"), costBonus);
            // Only resource-type prices count as problems here; other kinds of price do not keep
            // the panel open.
            if (!ContainsResourceProblems(data))
            {
                if (PanelManager.Instance.PreviousData != null)
                {
                    long selectedCount = (long)Data.Get<double>("count");

                    PanelManager.Instance.PreviousData.Set("selectedUnits", selectedCount);
                }

                PanelManager.Close(this);
                return;
            }
        }
    }

    /// <summary>
    /// Runs after an item use finishes. It hides the buy-and-use button and the price on
    /// per-account items. It selects and marks only the row whose item GetSuitableItem now picks,
    /// and clears selection and mark on every other row.
    /// </summary>
    private void UpdateSuitable()
    {
        List<ResourceItem> list = _scroll.GetChilds<ResourceItem>();
        var suitable = GetSuitableItem();

        foreach (var item in list)
        {
            if (item.Item.AccessType == ItemAccessTypes.PerAccount)
            {
                item.BuyAndUseButtonVisible = false;
                item.PriceVisible = false;
            }

            if (item.Item == suitable)
            {
                item.Selected = true;
                item.SuitableMarkVisible = true;
            }
            else
            {
                item.Selected = false;
                item.SuitableMarkVisible = false;
            }
        }
    }

    /// <summary>
    /// Picks the single item to highlight, recomputed from current stock: the pick for the first
    /// short resource that maps to an item type, or null if there is none. Like UpdateData, it
    /// steps back when the unit list is empty.
    /// </summary>
    private DictionaryInfo.Item GetSuitableItem()
    {
        List<DictionaryInfo.Item> suitableItems = new List<DictionaryInfo.Item>();
        List<DictionaryInfo.Item> items = new List<DictionaryInfo.Item>();

        if (Data.Contain("obtainsList"))
        {
            Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData> obtainsList = Data.Get<Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData>>("obtainsList");

            if (obtainsList.Count == 0)
            {
                PanelManager.Back();
                return null;
            }

            Dictionary<ResourceType, long> resources = new Dictionary<ResourceType, long>(EnumComparer.ResourceType);

            foreach (var data in obtainsList)
            {
                foreach (var res in data.Value.Resources)
                {
                    if (resources.ContainsKey(res.Key))
                    {
                        resources[res.Key] += res.Value;
                    }
                    else
                    {
                        resources.Add(res.Key, res.Value);
                    }

                    long count = resources[res.Key] - DataHelper.GetResourceCount(res.Key, Data.CityId);
                    if (count > 0)
                    {
                        ItemType type = ConvertToItemType(res.Key);
                        // Resources without a matching item type cannot be bought here, so the
                        // scan moves on to the next one.
                        if (type == ItemType.Undefined)
                            continue;

                        List<DictionaryInfo.Item> resourceItems = GetResourceItems(type);

                        var suitable = DataHelper.FindSuitableItem(resourceItems, res.Value - DataHelper.GetResourceCount(res.Key, Data.CityId));
                        resourceItems.Remove(suitable);

                        suitableItems.Add(suitable);
                        items.AddRange(resourceItems);

                        List<DictionaryInfo.Item> _itemsSuitable = new List<DictionaryInfo.Item>();

                        _itemsSuitable.AddRange(suitableItems);
                        items.Sort((DictionaryInfo.Item it1, DictionaryInfo.Item it2) =>
                        {
                            return it1.Value - it2.Value;
                        });
                        _itemsSuitable.AddRange(items);

                        // Returns on the first shortfall, so later resources are not examined; the
                        // pick just added heads the list and is the result.
                        return _itemsSuitable.Count > 0 ? _itemsSuitable[0] : null;
                    }
                }
            }

            return null;
        }
        else
        {
            DictionaryInfo.Obtains obtains = Data.Get<DictionaryInfo.Obtains>("obtains");
            double count = Data.Get<double>("count");
            double costBonus = Data.Contain("costBonus") ? Data.Get<double>("costBonus") : 1;

            var problems = DataHelper.GetUpgradeProblems(Data.CityId, obtains, count, costBonus);

            foreach (var problem in problems.Prices)
            {
                if (problem.Type != PriceType.Resource)
                    continue;

                var t = (DictionaryInfo.ResourcePrice)problem;

                ItemType type = ConvertToItemType(t.ResourceType);
                if (type == ItemType.Undefined)
                    continue;

                List<DictionaryInfo.Item> resourceItems = GetResourceItems(type);

                // The need is count times the unit price minus stock. Example: count 5, price 200
                // and 400 in stock ask FindSuitableItem to cover 600.
                var suitable = DataHelper.FindSuitableItem(resourceItems, count * t.Value - DataHelper.GetResourceCount(t.ResourceType, Data.CityId));
                resourceItems.Remove(suitable);

                suitableItems.Add(suitable);
                items.AddRange(resourceItems);
            }

            List<DictionaryInfo.Item> itemsSuitable = new List<DictionaryInfo.Item>();

            itemsSuitable.AddRange(suitableItems);
            items.Sort((DictionaryInfo.Item it1, DictionaryInfo.Item it2) =>
            {
                return it1.Value - it2.Value;
            });
            itemsSuitable.AddRange(items);

            return itemsSuitable.Count > 0 ? itemsSuitable[0] : null;
        }
    }

    /// <summary>
    /// Rebuilds the rows from the current shortfall while keeping the scroll position. The list
    /// starts with one pick per short resource, followed by the remaining items in ascending Value.
    /// Marking the first row of each item type therefore marks those picks, and only the very first
    /// row starts selected.
    /// </summary>
    private void FillList()
    {
        // While a bought item is still waiting to be used, the existing rows are left as they are.
        if (BuyableItem.WaitingForUse)
        {
            return;
        }

        var list = Data.Contain("obtainsList") ? GetItemsFromObtainsList() : GetItems();

        // Read before CleanChilds so that ResetPosition can restore it after the rows are rebuilt.
        var pos = _scroll.DragAmount;

        _scroll.CleanChilds();

        List<ItemType> types = new List<ItemType>(4);
        bool selected = true;
        foreach (var item in list)
        {
            var control = IoCSetup.Resolve<ResourceItem>();
            control.SetItem(item);
            control.Selected = selected;
            // Every row reports to the same handler, which reads the item and count from the event
            // data.
            control.UseClick += UseClickHandler;

            _scroll.AddChild(control);

            // Later rows of an already seen type are added, but they are not marked and do not
            // change the selection flag.
            if (types.Contains(item.Type))
                continue;

            types.Add(item.Type);
            control.SuitableMarkVisible = true;
            selected = false;
        }

        _scroll.Update();
        _scroll.ResetPosition(pos);
    }

    /// <summary>
    /// When the use is not a money purchase, the item use is sent to the server and flagged as
    /// handled through Result. In every case the panel then listens for the server's waiting state
    /// so it can refresh the highlight.
    /// </summary>
    private void UseClickHandler(BaseItem.UseItemData data)
    {
        if (!data.Money)
        {
            SoundManager.Instance.PlaySoundByName("apply_subject");
            CoreBase.Server.Item.UseItem(Data.CityId, data.Item.Id, data.Count);
            data.Result = true;
        }

        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    /// <summary>
    /// Ignores None updates. The first other update unsubscribes the handler, and only an End
    /// update refreshes the highlight, one frame later.
    /// </summary>
    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        if (command == CommandWaitingType.None)
            return;

        Server.BasePlugin.Waiting -= WaitUseCommandHandler;
        if (command != CommandWaitingType.End)
            return;

        Helper.Wait1Frame(UpdateSuitable);
    }

    /// <summary>
    /// Sums the costs of all units per item type, skipping resources with no item type. For each
    /// type whose total exceeds stock, it picks the item that covers the difference. Example: Food
    /// costs of 500 and 700 with 1000 in stock pass 200 to FindSuitableItem. The result holds the
    /// picks first, then every other eligible item of those types in ascending Value.
    /// </summary>
    private List<DictionaryInfo.Item> GetItemsFromObtainsList()
    {
        Dictionary<ItemType, long> resources = new Dictionary<ItemType, long>(EnumComparer.ItemType);
        var data = Data.Get<Dictionary<UnitId, DictionaryInfo.RecoveryUnitObtainsData>>("obtainsList");

        foreach (var d in data)
        {
            foreach (var res in d.Value.Resources)
            {
                if (ConvertToItemType(res.Key) == ItemType.Undefined)
                    continue;

                if (resources.ContainsKey(ConvertToItemType(res.Key)))
                {
                    resources[ConvertToItemType(res.Key)] += res.Value;
                }
                else
                {
                    resources.Add(ConvertToItemType(res.Key), res.Value);
                }
            }
        }

        List<DictionaryInfo.Item> suitableItems = new List<DictionaryInfo.Item>();
        List<DictionaryInfo.Item> items = new List<DictionaryInfo.Item>();

        foreach (var res in resources)
        {
            // Stock is looked up by converting the item type back to its resource type.
            long count = DataHelper.GetResourceCount(ConvertToResourceType(res.Key), Data.CityId);

            if (res.Value - count > 0)
            {
                List<DictionaryInfo.Item> resourceItems = GetResourceItems(res.Key);

                var suitable = DataHelper.FindSuitableItem(resourceItems, res.Value - count);
                resourceItems.Remove(suitable);

                suitableItems.Add(suitable);
                items.AddRange(resourceItems);
            }
        }

        List<DictionaryInfo.Item> itemsSuitable = new List<DictionaryInfo.Item>();

        itemsSuitable.AddRange(suitableItems);
        items.Sort((DictionaryInfo.Item it1, DictionaryInfo.Item it2) =>
        {
            return it1.Value - it2.Value;
        });
        itemsSuitable.AddRange(items);

        return itemsSuitable;
    }

    /// <summary>
    /// Same shape as GetItemsFromObtainsList for a single price: each resource price reported as a
    /// problem contributes its pick and the rest of its item type's items.
    /// </summary>
    private List<DictionaryInfo.Item> GetItems()
    {
        DictionaryInfo.Obtains obtains = Data.Get<DictionaryInfo.Obtains>("obtains");
        double count = Data.Get<double>("count");
        double costBonus = Data.Contain("costBonus") ? Data.Get<double>("costBonus") : 1;

        var problems = DataHelper.GetUpgradeProblems(Data.CityId, obtains, count, costBonus);

        List<DictionaryInfo.Item> suitableItems = new List<DictionaryInfo.Item>();
        List<DictionaryInfo.Item> items = new List<DictionaryInfo.Item>();

        foreach (var problem in problems.Prices)
        {
            if (problem.Type != PriceType.Resource)
                continue;

            var t = (DictionaryInfo.ResourcePrice)problem;

            ItemType type = ConvertToItemType(t.ResourceType);
            if (type == ItemType.Undefined)
                continue;

            List<DictionaryInfo.Item> resourceItems = GetResourceItems(type);

            var suitable = DataHelper.FindSuitableItem(resourceItems, count * t.Value - DataHelper.GetResourceCount(t.ResourceType, Data.CityId));
            resourceItems.Remove(suitable);

            suitableItems.Add(suitable);
            items.AddRange(resourceItems);
        }

        List<DictionaryInfo.Item> itemsSuitable = new List<DictionaryInfo.Item>();

        itemsSuitable.AddRange(suitableItems);
        items.Sort((DictionaryInfo.Item it1, DictionaryInfo.Item it2) =>
        {
            return it1.Value - it2.Value;
        });
        itemsSuitable.AddRange(items);

        return itemsSuitable;
    }

    /// <summary>
    /// Returns a new list of the shop items of one type, in ascending Value; per-account items
    /// appear only when the user already owns one. Callers remove their pick from this list, which
    /// leaves the game dictionary untouched.
    /// </summary>
    private List<DictionaryInfo.Item> GetResourceItems(ItemType type)
    {
        List<DictionaryInfo.Item> items = new List<DictionaryInfo.Item>();

        foreach (var item in CoreBase.Game.Dictionary.Items)
        {
            if (item.Value.Type != type)
                continue;
            if (!item.Value.IsUseShop)
                continue;
            if (item.Value.AccessType == ItemAccessTypes.PerAccount && !CoreBase.Game.User.Items.ContainsKey(item.Value.Id))
                continue;

            items.Add(item.Value);
        }

        items.Sort((DictionaryInfo.Item it1, DictionaryInfo.Item it2) => { return it1.Value - it2.Value; });

        return items;
    }

    /// <summary>
    /// Layout hook called before the background is added.
    /// </summary>
    protected abstract void TopSpacing();

    /// <summary>
    /// True when any price in the condition is a resource price; a null condition or one with no
    /// prices means nothing is short.
    /// </summary>
    private bool ContainsResourceProblems(DictionaryInfo.Condition problems)
    {
        if (problems == null || problems.Prices.Count == 0)
            return false;

        for (int i = 0; i < problems.Prices.Count; i++)
        {
            if (problems.Prices[i].Type == PriceType.Resource)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Layout hook called on the new background before the resource block and the scroll are added.
    /// </summary>
    protected abstract void BackgroundTopSpacing(DynamicControl control);

    /// <summary>
    /// Default bottom spacer below the scroll; subclasses can replace it.
    /// </summary>
    protected virtual void AddAfterScrollSpacing(DynamicControl background)
    {
        background.AddChild(new VBottomBorderSpacingControl(12));
    }

    /// <summary>
    /// Maps the five resource types that have shop items to item types; any other value gives
    /// Undefined, which callers skip.
    /// </summary>
    private static ItemType ConvertToItemType(ResourceType resourceType)
    {
        switch (resourceType)
        {
            case ResourceType.Wood:
                return ItemType.Wood;
            case ResourceType.Food:
                return ItemType.Food;
            case ResourceType.Stone:
                return ItemType.Stone;
            case ResourceType.Iron:
                return ItemType.Iron;
            case ResourceType.Rubies:
                return ItemType.Rubies;
            default:
                break;
        }

        return ItemType.Undefined;
    }

    /// <summary>
    /// Inverse of ConvertToItemType for the same five types; any other item type gives
    /// ResourceType.Undefined.
    /// </summary>
    private static ResourceType ConvertToResourceType(ItemType itemType)
    {
        switch (itemType)
        {
            case ItemType.Wood:
                return ResourceType.Wood;
            case ItemType.Food:
                return ResourceType.Food;
            case ItemType.Stone:
                return ResourceType.Stone;
            case ItemType.Iron:
                return ResourceType.Iron;
            case ItemType.Rubies:
                return ResourceType.Rubies;
            default:
                break;
        }

        return ResourceType.Undefined;
    }
}
