/*
 * Panel that lists global-protection items for one march, read from the panel data under "march",
 * and highlights the item whose duration best covers the time the march has left. CreateControls
 * builds the layout, fills the list and then subscribes to march-queue and item changes; Clean
 * unsubscribes and drops the cached list. GetItems builds the candidate list lazily and caches it.
 * The change handlers either rebuild the list or only recompute the highlighted item. A use click
 * sends the shield request to the server and waits for the reply.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocationShieldPanel : CaptionPanel
{
    /// <summary>
    /// March whose location is shielded; it is read once in CreateControls and used by the
    /// suggestion logic and by MarchChangedHandler.
    /// </summary>
    private Data.MarchData March;

    protected DictionaryInfo.Item Item;
    /// <summary>
    /// Cached candidate items: null means not yet built, and Clean resets it so the next opening
    /// rebuilds it from the dictionary.
    /// </summary>
    protected List<DictionaryInfo.Item> ItemList;

    protected DynamicControl Background;
    protected Scroll Scroll;
    protected LocationShieldEmpty Empty;

    public override void Clean()
    {
        base.Clean();

        ItemList = null;

        // These unsubscriptions pair with the subscriptions at the end of CreateControls, so a
        // cleaned panel stops reacting to march and item events.
        CoreBase.Game.MarchManager.QueueChanged -= MarchChangedHandler;
        CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        March = Data.Get<Data.MarchData>("march");
        Caption = Language.ScannerSchild.GuardianPossessions_Caption;

        TopBorder();

        Background = new BackgroundControl();
        AddChild(Background);

        AddTopSpacing();
        Background.AddChild(IoCSetup.Resolve<LocationShieldBarControl>(March));
        AddSpacing();

        Scroll = Background.AddChild<Scroll>();
        Empty = Background.AddChild<LocationShieldEmpty>(new LocationShieldEmpty());
        AddBottomSpacing();

        FillList();

        CoreBase.Game.MarchManager.QueueChanged += MarchChangedHandler;
        CoreBase.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
    }

    protected virtual void AddTopSpacing()
    {
        Background.AddChild(new VBorderSpacingControl(14));
    }

    protected virtual void AddBottomSpacing()
    {
        Background.AddChild(new VBottomBorderSpacingControl(12));
    }

    protected virtual void AddSpacing()
    {
        Background.AddChild(new VBorderSpacingControl(6));
    }

    protected virtual void TopBorder()
    {
    }

    protected virtual void AddBetweenItemsSpacing()
    {
        Scroll.AddChild(new SpacingControl(0, 3));
    }

    protected virtual void FillList()
    {
        LockUpdate(true);

        // With nothing usable, the scroll is hidden and emptied and the placeholder is shown;
        // clearing the cache lets a later AddNewItems re-add every matching item.
        if (!HasItems())
        {
            Scroll.Visible = false;
            Scroll.CleanChilds();

            Empty.Visible = true;

            ItemList.Clear();

            LockUpdate(false);
            return;
        }

        Empty.Visible = false;
        Scroll.Visible = true;

        // The scroll offset is saved before the children are discarded and restored after
        // rebuilding, so a refresh does not jump back to the top.
        Scroll.SavePosition("");
        Scroll.CleanChilds();

        foreach (var item in GetItems())
        {
            var resourceItem = IoCSetup.Resolve<ResourceItem>();
            resourceItem.SetItem(item);
            resourceItem.UseClick += ItemOnUseClick;

            AddBetweenItemsSpacing();
            Scroll.AddChild(resourceItem);

            resourceItem.LoadImage();
        }

        UpdateSuitable();

        Scroll.RestorePosition("");
        LockUpdate(false);
    }

    private void UpdateSuitable()
    {
        var resourceItems = Scroll.GetChilds<ResourceItem>();
        var suitableItem = FindSuitableItem();

        foreach (var resourceItem in resourceItems)
        {
            if (resourceItem.Item == suitableItem)
            {
                resourceItem.Selected = true;
                resourceItem.SuitableMarkVisible = true;

                continue;
            }

            resourceItem.Selected = false;
            resourceItem.SuitableMarkVisible = false;
        }
    }

    /// <summary>
    /// Returns the item with the shortest Time that still covers the march's remaining time, less
    /// any remaining HalfWarriorsGuarantee boost time; if none covers it, the longest item is
    /// returned. Example: 600 s left with 200 s of boost gives 400 s, so items of 300, 500 and 900
    /// yield 500, while items of only 100 and 300 yield 300.
    /// </summary>
    private DictionaryInfo.Item FindSuitableItem()
    {
        if (GetItems().Count == 0)
            return null;

        var seconds = March.RemainingTime;

        if (Helper.HasBoost(March.Boosts, BoostType.HalfWarriorsGuarantee))
            seconds -= March.Boosts[BoostType.HalfWarriorsGuarantee].RemainingTime;

        DictionaryInfo.Item suitable = null;
        foreach (var item in GetItems())
        {
            if (item.Time >= seconds)
            {
                if (suitable == null)
                    suitable = item;
                else if (suitable.Time > item.Time)
                    suitable = item;
            }
        }

        if (suitable != null)
            return suitable;

        var itemList = new List<DictionaryInfo.Item>(GetItems());

        itemList.Sort((a, b) => b.Time.CompareTo(a.Time));

        return itemList[0];
    }

    protected List<DictionaryInfo.Item> GetItems()
    {
        if (ItemList != null)
            return ItemList;

        ItemList = new List<DictionaryInfo.Item>();

        AddNewItems();

        return ItemList;
    }

    /// <summary>
    /// Appends GlobalProtection items not yet cached, skipping Favorite items the user owns none
    /// of; each new batch is sorted by ascending Time and goes after the existing entries. Returns
    /// whether anything was added.
    /// </summary>
    private bool AddNewItems()
    {
        var newItems = new List<DictionaryInfo.Item>();

        foreach (var item in CoreBase.Game.Dictionary.Items.Values)
        {
            if (item.Type != ItemType.GlobalProtection)
                continue;

            if (item.AccessType == ItemAccessTypes.Favorite && DataHelper.GetUserItemCount(item.Id) == 0)
                continue;

            if (ItemList.Contains(item))
                continue;

            newItems.Add(item);
        }

        newItems.Sort((a, b) => a.Time.CompareTo(b.Time));
        ItemList.AddRange(newItems);

        return newItems.Count > 0;
    }

    /// <summary>
    /// True when any cached item is non-Favorite or owned by the user; owned counts are checked
    /// again here because they can drop to zero after the item was cached.
    /// </summary>
    protected bool HasItems()
    {
        foreach (var item in GetItems())
        {
            if (item.AccessType != ItemAccessTypes.Favorite)
                return true;

            if (DataHelper.GetUserItemCount(item.Id) > 0)
                return true;
        }

        return false;
    }

    protected void ItemOnUseClick(BaseItem.UseItemData data)
    {
        if (data.Money)
            return;

        Item = data.Item;

        SoundManager.Instance.PlaySoundByName("apply_subject");

        var march = Data.Get<Data.MarchData>("march");
        // The city comes from the stored march, while the key comes from a fresh read of the same
        // panel-data entry.
        CoreBase.Server.Kingdom.LocationShield(March.CityId, march.Key, Item.Id, data.Count);

        Server.BasePlugin.Waiting += WaitUseCommandHandler;

        data.Result = true;
    }

    private void WaitUseCommandHandler(string modelName, CommandWaitingType type, int error)
    {
        if (type == CommandWaitingType.Reject)
            return;

        if (Item != null)
            Debug.Log(string.Format("Item used: '{0}'", Item.Name));

        Item = null;

        Server.BasePlugin.Waiting -= WaitUseCommandHandler;
    }

    private void MarchChangedHandler(UpdateTypes updateTypes, int cityId, List<string> keys)
    {
        if (March.CityId != cityId || !keys.Contains(March.Key))
            return;

        // The panel closes once the march is removed or no longer gathering, since there is nothing
        // left to shield.
        if (updateTypes == UpdateTypes.Remove || March.Direction !=  MarchDirection.Mining)
        {
            PanelManager.Close(this);

            if (PanelManager.Instance.ActivePanel is ItemProblemInfoDialog)
                PanelManager.Back();
        }
    }

    private void ItemsChangedHandler(UpdateTypes updateType, List<int> ids)
    {
        var needRefresh = false;

        foreach (var id in ids)
        {
            // Each changed id is looked up with the dictionary indexer, and one GlobalProtection
            // item is enough to trigger a refresh.
            if (CoreBase.Game.Dictionary.Items[id].Type != ItemType.GlobalProtection)
                continue;

            needRefresh = true;
            break;
        }

        if (!needRefresh)
            return;

        // New candidates or no usable items need a full rebuild; otherwise the existing entries
        // are kept and only the highlighted item is recomputed.
        if (AddNewItems() || !HasItems())
            FillList();
        else
            UpdateSuitable();
    }
}
