/*
 * Panel listing items that add spell power to a human, with a spell power bar above a scrolling
 * list. CreateControls takes the provider from Data, builds the background, bar and scroll through
 * overridable spacing hooks, fills the list and subscribes to SpellPowerChanged; Clean removes
 * that subscription and forgets the chosen item. FillList puts first the item DataHelper picks for
 * the missing spell power and rebuilds only when that pick changes. Using or buying an item sends
 * a command through the provider and listens for the server's Waiting callback, and the panel goes
 * back once spell power reaches capacity.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class HeroSpellPowerItemsPanel : CaptionPanel
{
    /// <summary>
    /// Item of the latest use or buy-and-use request, logged and cleared when the server reports a
    /// non-None waiting state.
    /// </summary>
    protected DictionaryInfo.Item _item;
    protected DynamicControl _background;
    protected Scroll _scroll;
    /// <summary>
    /// Item last placed at the top of the list; FillList compares against it to skip a rebuild, and
    /// Clean nulls it so the next CreateControls rebuilds.
    /// </summary>
    protected DictionaryInfo.Item _suitableItem;
    /// <summary>
    /// Filled on the first FillList and reused afterwards; Clean does not reset it.
    /// </summary>
    protected List<DictionaryInfo.Item> _itemList;
    
    #region Overrides of CaptionPanel

    public HumanDataProvider HumanProvider { get; protected set; }

    public override void Clean()
    {
        base.Clean();

        HumanProvider.SpellPowerChanged -= HeroSpellPowerChanged;
        _suitableItem = null;
    }

    protected override void CreateControls()
    {
        // Data.HumanProvider is used as given, with no fallback provider, and every later step and
        // Clean dereference it.
        HumanProvider = Data.HumanProvider;

        base.CreateControls();

        Caption = HumanProvider.TextProvider.SpellPowerItemsPanelCaption;
        
        TopBorder();

        _background = AddChild<BackgroundControl>();
        AddTopSpacing();
        // The bar control is resolved from the container and picks its own HumanProvider in its
        // CreateControls.
        _background.AddChild(IoCSetup.Resolve<HeroSpellPowerBarControl>());
        AddSpacing();
        _scroll = _background.AddChild<Scroll>();
        AddBottomSpacing();

        FillList();

        HumanProvider.SpellPowerChanged += HeroSpellPowerChanged;
    }
    #endregion

    protected virtual void AddTopSpacing()
    {
        _background.AddChild(new VBorderSpacingControl(14));
    }
    protected virtual void AddBottomSpacing()
    {
        _background.AddChild(new VBottomBorderSpacingControl(12));
    }
    protected virtual void AddSpacing()
    {
        _background.AddChild(new VBorderSpacingControl(6));
    }

    protected virtual void TopBorder()
    {

    }

    protected virtual void AddBetweenItemsSpacing()
    {
        _scroll.AddChild(new SpacingControl(0, 3));
    }

    protected virtual void FillList()
    {
        if (_itemList == null)
        {
            _itemList = GetSpellPowerItems();
        }

        // Spell power still missing to reach the maximum, e.g. max 1000 and current 250 give 750.
        int needXp = HumanProvider.SpellPowerMax - HumanProvider.SpellPower;
        var suitableItem = DataHelper.FindSuitableItem(_itemList, needXp);
        if (_suitableItem == suitableItem)
        {
            return;
        }

        _suitableItem = suitableItem;
        _scroll.CleanChilds();
        // Display order: items with a smaller Value in reverse _itemList order, then larger ones
        // walked from the end of _itemList, then the suitable item put in front; values [10, 50,
        // 100, 500] with 100 suitable give [100, 50, 10, 500]. Other items whose Value equals the
        // suitable one are left out.
        List<DictionaryInfo.Item> list = new List<DictionaryInfo.Item>();
        for (int i = 0; i < _itemList.Count; i++)
        {
            if (_itemList[i].Value < _suitableItem.Value)
            {
                list.Insert(0, _itemList[i]);
            }
        }
        for (int i = _itemList.Count - 1; i >= 0; i--)
        {
            if (_itemList[i].Value > _suitableItem.Value)
            {
                list.Insert(list.Count, _itemList[i]);
            }
        }
        list.Insert(0, _suitableItem);
        for (int i = 0; i < list.Count; i++)
        {
            DictionaryInfo.Item item = list[i];

            var rItem = IoCSetup.Resolve<ResourceItem>();
            rItem.SetItem(item);
            // Each row's use and buy-and-use clicks are routed to this panel's handlers.
            rItem.UseClick += ItemOnUseClick;
            rItem.BuyAndUseOverrideCommand += ItemOnBuyAndUseClick;
            AddBetweenItemsSpacing();
            _scroll.AddChild(rItem);

            // Image loading is deferred through Helper.WaitFrame rather than run inside the loop.
            Helper.WaitFrame(5, rItem.LoadImage);
        }
    }

    protected List<DictionaryInfo.Item> GetSpellPowerItems()
	{
        var items = new List<DictionaryInfo.Item>(5);

        foreach (var itemPair in CoreBase.Game.Dictionary.Items)
        {
            // Only items of the provider's AddSpellPowerItemType are candidates.
            if (itemPair.Value.Type != HumanProvider.AddSpellPowerItemType)
            {
                continue;
            }

            // Items with a Special access type are always listed; any other item only when its Id
            // is a key in the user's Items.
            if (itemPair.Value.AccessType != ItemAccessTypes.Special && 
                !CoreBase.Game.User.Items.ContainsKey(itemPair.Value.Id))
            {
                continue;
            }

            items.Add(itemPair.Value);
        }

        return items;
    }

    protected void ItemOnUseClick(BaseItem.UseItemData data)
    {
        // Money-paid uses are ignored here, and data.Result stays unset.
        if (data.Money)
        {
            return;
        }

        _item = data.Item;

        SoundManager.Instance.PlaySoundByName("apply_subject");
        HumanProvider.UseSpellPowerItem(1, _item.Id, data.Count);
        // The handler is added per request and removes itself on the first non-None waiting state.
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
        
        data.Result = true;
    }

    protected void ItemOnBuyAndUseClick(BaseItem.UseItemData data, int itemId, int count)
    {
        _item = data.Item;

        SoundManager.Instance.PlaySoundByName("apply_subject");
        HumanProvider.BuyAndUseSpellPowerItem(1, itemId, count);
        Server.BasePlugin.Waiting += WaitUseCommandHandler;

        data.Result = true;
    }

    /// <summary>
    /// None states are skipped; the first other state logs the item name if one is known, clears
    /// _item and unsubscribes.
    /// </summary>
    private void WaitUseCommandHandler(string v1, CommandWaitingType type, int error)
    {
        if (type == CommandWaitingType.None)
        {
            return;
        }

        if (_item != null)
        {
            CoreBase.Log(string.Format("Item used: '{0}'", _item.Name));
        }

        _item = null;
        Server.BasePlugin.Waiting -= WaitUseCommandHandler;
    }

    private void HeroSpellPowerChanged()
    {
        // Compares against SpellPowerCapacity, not SpellPowerMax, before going back a panel.
        if (HumanProvider.SpellPower >= HumanProvider.SpellPowerCapacity)
        {
            PanelManager.Back();
        }
    }
}
