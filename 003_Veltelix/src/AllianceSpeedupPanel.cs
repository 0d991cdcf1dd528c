/*
 * Builds the alliance speed-up list from two runs over the dictionary items of the panel's
 * ItemType. The first run holds gold-only copies flagged IsBuyableOnlyForGold, and the second
 * holds the normal buyable items. Each run puts the item DataHelper.FindSuitableItem picks for
 * RemainingTime at its head. Each entry's flag then chooses a gold or a normal block.
 * UpdateSuitable marks one suitable entry per run, matching on both Id and the flag, because the
 * same Id can appear in both runs.
 */
using System;
using System.Collections.Generic;
using Data;
using UnityEngine;

public abstract class AllianceSpeedupPanel : SpeedupPanel
{
    protected override List<DictionaryInfo.Item> GetSpeedupList()
    {
        List<DictionaryInfo.Item> allList = new List<DictionaryInfo.Item>();
        // The gold-only run is added first, so its entries head the combined list.
        allList.AddRange(MakeSpeedupList(true));
        allList.AddRange(MakeSpeedupList());

        return allList;
    }

    protected virtual List<DictionaryInfo.Item> GetItems(bool buyableOnlyForGold = false)
    {
        List<DictionaryInfo.Item> availableItems = new List<DictionaryInfo.Item>();
        foreach (var item in CoreBase.Game.Dictionary.Items)
        {
            if (item.Value.Type != ItemType)
            {
                continue;
            }
            if (buyableOnlyForGold)
            {
                // Gold-run items are kept if the base class's IsBuyable accepts them or the user
                // already owns them. The base. prefix skips any override of IsBuyable, while the
                // normal run further down calls the virtual one.
                if (!base.IsBuyable(item.Value) && !CoreBase.Game.User.Items.ContainsKey(item.Value.Id))
                {
                    continue;
                }
                // The flag is set on a newly constructed item, not on the dictionary entry, so the
                // shared entry stays unflagged and can still join the normal run.
                DictionaryInfo.Item newItem = new DictionaryInfo.Item(item.Value.GetData());
                newItem.IsBuyableOnlyForGold = true;
                availableItems.Add(newItem);
                continue;
            }

            if (!IsBuyable(item.Value))
            {
                continue;
            }
            availableItems.Add(item.Value);
        }
        return availableItems;
    }

    protected virtual List<DictionaryInfo.Item> MakeSpeedupList(bool buyableOnlyForGold = false)
    {
        List<DictionaryInfo.Item> availableItems = GetItems(buyableOnlyForGold);
        List<DictionaryInfo.Item> list = new List<DictionaryInfo.Item>();
        if (availableItems.Count == 0)
        {
            return list;
        }
        
        // The suitable item is removed here so that it is not listed twice; it is added back at
        // index 0 further down. Since GetSpeedupList runs the gold run first, _lastSuitableItem
        // ends up holding the normal run's pick.
        DictionaryInfo.Item suitableItem = DataHelper.FindSuitableItem(availableItems, RemainingTime);
        availableItems.Remove(suitableItem);
        availableItems.Sort((def1, def2) => def2.Value - def1.Value);
        _lastSuitableItem = suitableItem;

        List<DictionaryInfo.Item> higherItems = new List<DictionaryInfo.Item>();
        // The list is already sorted by descending Value, so the loop moves every item worth more
        // than the suitable one to the end. The i-- step offsets the shift caused by Remove. With
        // values 60, 300, 900 and 3600 and a pick of 900, the result is 900, 300, 60, 3600.
        for (int i = 0; i < availableItems.Count; i++)
        {
            if (availableItems[i].Value <= suitableItem.Value)
            {
                continue;
            }

            higherItems.Add(availableItems[i]);
            availableItems.Remove(availableItems[i]);
            i--;
        }
        higherItems.Sort((def1, def2) => def2.Value - def1.Value);

        availableItems.AddRange(higherItems);
        list.Add(suitableItem);
        list.AddRange(availableItems);

        return list;
    }

    protected override void FillList()
    {
        base.FillList();

        UpdateScroll();
    }

    protected override ResourceItem CreateItemBlock(DictionaryInfo.Item item)
    {
        ResourceItem resourceItem;
        // The flag set in GetItems selects the gold or the normal block type.
        if (item.IsBuyableOnlyForGold)
        {
            resourceItem = IoCSetup.Resolve<AllianceSpeedupGoldItem>();
        }
        else
        {
            resourceItem = IoCSetup.Resolve<AllianceSpeedupItem>();
        }
        return resourceItem;
    }

    protected override void UpdateSuitable()
    {
        List<ResourceItem> resourceItems = _scroll.GetChilds<ResourceItem>();
        List<DictionaryInfo.Item> buyableItems = new List<DictionaryInfo.Item>();
        List<DictionaryInfo.Item> buyableOnlyForGoldItems = new List<DictionaryInfo.Item>();
        foreach (ResourceItem resourceItem in resourceItems)
        {
            if (resourceItem.Item.IsBuyableOnlyForGold)
            {
                buyableOnlyForGoldItems.Add(resourceItem.Item);
            }
            else
            {
                buyableItems.Add(resourceItem.Item);
            }
        }
        // Each run gets its own pick, so the gold and normal sections can each show one suitable
        // mark.
        DictionaryInfo.Item buyableSuitableItem = DataHelper.FindSuitableItem(buyableItems, RemainingTime);
        DictionaryInfo.Item buyableOnlyForGoldSuitableItem = DataHelper.FindSuitableItem(buyableOnlyForGoldItems, RemainingTime);
        foreach (ResourceItem resourceItem in resourceItems)
        {
            // Entries that fail IsBuyable stay listed but lose the buy-and-use button and the
            // price. A gold-run entry can reach this point because it was kept for being owned.
            if (!IsBuyable(resourceItem.Item))
            {
                resourceItem.BuyAndUseButtonVisible = false;
                resourceItem.PriceVisible = false;
            }
            // A run left empty (no clan speed-up in the store) has no suitable item and marks none.
            if (resourceItem.Item.Id == buyableSuitableItem?.Id && !resourceItem.Item.IsBuyableOnlyForGold 
                || resourceItem.Item.Id == buyableOnlyForGoldSuitableItem?.Id && resourceItem.Item.IsBuyableOnlyForGold)
            {
                resourceItem.Selected = true;
                resourceItem.SuitableMarkVisible = true;
            }
            else
            {
                // Every other entry is unmarked explicitly, which clears a mark left over from an
                // earlier refresh.
                resourceItem.Selected = false;
                resourceItem.SuitableMarkVisible = false;
            }
        }
    }
}
