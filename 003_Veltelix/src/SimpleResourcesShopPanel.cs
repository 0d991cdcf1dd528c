/*
 * Captioned shop panel that lists shop items of one ItemType, taken from the panel's Data under
 * "itemType". Items are sorted by RealMoney and shown as ResourceItem controls in a scroll.
 * Clicking Use on an item sends a non-money use request for the panel's city. It then subscribes
 * to the server's Waiting notifications once and drops that subscription when the command leaves
 * its Start phase. Spacing and the top control are virtual hooks for subclasses.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class SimpleResourcesShopPanel : CaptionPanel
{
    private Scroll _scroll;
    private ItemType _currentItemType;
    
    public SimpleResourcesShopPanel() : base()
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The item type must be in Data before creation; it drives both the caption and the item
        // filter.
        _currentItemType = this.Data.Get<ItemType>("itemType");

        if (_currentItemType == ItemType.Supplies)
        {
            Caption = Language.ItemsOfResourseReplenishment_Dialog.Win_Name_Materials;
        }
        else
        {
            Caption = Language.ItemsOfResourseReplenishment_Dialog.Win_Name;
        }
        
        AddTopContol(this);
        
        var content = this.AddChild(new BackgroundControl());
        AddTopSpacing(content);
        _scroll = content.AddChild<Scroll>();
        AddBottomSpacing(content);

        FillList();
    }

    /// <summary>
    /// Virtual layout hooks let subclasses change spacing; the defaults add 12 below the list and
    /// 16 above it.
    /// </summary>
    protected virtual void AddBottomSpacing(DynamicControl bg)
    {
        bg.AddChild(new VBottomBorderSpacingControl(12));
    }

    protected virtual void AddTopSpacing(DynamicControl bg)
    {
        bg.AddChild(new VBorderSpacingControl(16));
    }

    /// <summary>
    /// Empty by default, so the base panel has no top control.
    /// </summary>
    protected virtual void AddTopContol(DynamicControl bg)
    {
    }

    private void FillList()
    {
        // No rebuild while a purchased item is still waiting to be used.
        if (BuyableItem.WaitingForUse)
        {
            return;
        }
        
        List<DictionaryInfo.Item> allItems = GetResourceItems(_currentItemType);

        // Saves the scroll offset before clearing, then restores it after the rebuild so the view
        // does not jump back to the top.
        var pos = _scroll.DragAmount;
        _scroll.CleanChilds();

        for (int i = 0; i < allItems.Count; i++)
        {
            var control = IoCSetup.Resolve<ResourceItem>();
            control.SetItem(allItems[i]);
            // Every new control routes its Use click to this panel's handler.
            control.UseClick += this.UseClickHandler;

            _scroll.AddChild(control);
        }

        _scroll.Update();
        _scroll.ResetPosition(pos);
    }

    private void UseClickHandler(BaseItem.UseItemData data)
    {
        // ignore money use
        if (data.Money) return;

        SoundManager.Instance.PlaySoundByName("apply_subject");

        // Uses the item in Data.CityId, which may differ from the user's current city.
        CoreBase.Server.Item.UseItem(this.Data.CityId, data.Item.Id, data.Count);
        data.Result = true;

        // Subscribed after each use; the handler removes itself on the first non-Start
        // notification.
        Server.BasePlugin.Waiting += this.WaitUseCommandHandler;
    }

    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        // Start notifications are skipped so the handler stays subscribed until the command
        // progresses.
        if (command == CommandWaitingType.Start)
        {
            return;
        }
        Server.BasePlugin.Waiting -= this.WaitUseCommandHandler;
        
        if (command != CommandWaitingType.End)
        {
            return;
        }
    }

    private List<DictionaryInfo.Item> GetResourceItems(ItemType type)
    {
        List<DictionaryInfo.Item> items = new List<DictionaryInfo.Item>();
        foreach (KeyValuePair<int, DictionaryInfo.Item> keyValuePair in CoreBase.Game.Dictionary.Items)
        {
            if (keyValuePair.Value.Type != type)
                continue;
            
            if (!keyValuePair.Value.IsUseShop)
                continue;
            
            // Collected items appear only if the user already owns at least one.
            if (keyValuePair.Value.AccessType == ItemAccessTypes.Collected && !CoreBase.Game.User.Items.ContainsKey(keyValuePair.Value.Id))
                continue;
            
            items.Add(keyValuePair.Value);
        }
        
        // The subtraction comparator sorts by RealMoney ascending; for example, prices 50 and 20
        // give 30, so 20 comes first.
        items.Sort((DictionaryInfo.Item it1, DictionaryInfo.Item it2) => it1.RealMoney - it2.RealMoney);

        return items;
    }

    /// <summary>
    /// Maps the five basic resources to their item types; any other value returns 0 cast to
    /// ItemType.
    /// </summary>
    private static ItemType ConvertToItemType(ResourceType resourceType)
    {
        switch (resourceType)
        {
            case ResourceType.Food: return ItemType.Food;
            case ResourceType.Wood: return ItemType.Wood;
            case ResourceType.Stone: return ItemType.Stone;
            case ResourceType.Gold: return ItemType.Gold;
            case ResourceType.Iron: return ItemType.Iron;
        }
        return 0;
    }
    
    /// <summary>
    /// Inverse of ConvertToItemType; types outside the five resources return 0 cast to
    /// ResourceType.
    /// </summary>
    private static ResourceType ConvertToResourceType(ItemType itemType)
    {
        switch (itemType)
        {
            case ItemType.Food: return ResourceType.Food;
            case ItemType.Wood: return ResourceType.Wood;
            case ItemType.Stone: return ResourceType.Stone;
            case ItemType.Gold: return ResourceType.Gold;
            case ItemType.Iron: return ResourceType.Iron;
        }
        return 0;
    }
}
