/*
 * Panel listing experience items for a human, with an experience bar above a scrolling list, built
 * the same way as the spell power panel. FillList works out the experience needed for the next
 * level, puts the item DataHelper picks for it first, and rebuilds only when that pick changes.
 * Every dictionary item of the provider's XpItemType is listed whether owned or not, images load
 * at once, and the scroll is updated after filling. Use and buy-and-use requests go through the
 * provider and the server's Waiting callback, and a level change closes the panel when a positive
 * required level from Data is reached.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroXpItemsPanel : CaptionPanel
{
    protected DictionaryInfo.Item _item;
    protected DictionaryInfo.Item _suitableItem;
    protected List<DictionaryInfo.Item> _itemList;
    protected DynamicControl _background;
    protected Scroll _scroll;

    #region Overrides of CaptionPanel

    public HumanDataProvider HumanProvider { get; protected set; }

    public override void Clean()
    {
        base.Clean();

        // Clearing the remembered pick makes the next FillList rebuild the rows.
        _suitableItem = null;
        HumanProvider.LevelChanged -= LevelChangedHandler;
    }

    protected override void CreateControls()
    {
        HumanProvider = Data.HumanProvider;

        base.CreateControls();

        Caption = HumanProvider.TextProvider.ExpItemsPanelCaption;

        TopBorder();

        _background = new BackgroundControl();
        AddChild(_background);
        AddTopSpacing();
        // The experience bar is resolved from the container and placed between the spacing hooks.
        _background.AddChild(IoCSetup.Resolve<HeroExpBarControl>());
        AddSpacing();
        _scroll = _background.AddChild<Scroll>();
        AddBottomSpacing();

        FillList();

        HumanProvider.LevelChanged += LevelChangedHandler;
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
            _itemList = GetXpItems();
        }

        // Experience still needed for the next level, e.g. at level 4, GetXpForLevel(5) of 2000
        // and Xp of 1700 give 300.
        int nextLevel = HumanProvider.Level + 1;
        int needXp = HumanProvider.GetXpForLevel(nextLevel);
        needXp -= HumanProvider.Xp;

        var suitableItem = DataHelper.FindSuitableItem(_itemList, needXp);

        // Same pick as last time leaves the existing rows in place.
        if (_suitableItem == suitableItem)
        {
            return;
        }

        _suitableItem = suitableItem;

        _scroll.CleanChilds();

        // Same order as the spell power panel: the pick first, smaller values in reverse list
        // order, then larger values taken from the end; items equal in Value to the pick are
        // dropped.
        var list = new List<DictionaryInfo.Item>();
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

		foreach (var item in list)
		{
            var rItem = IoCSetup.Resolve<ResourceItem>();
            rItem.SetItem(item);
            rItem.UseClick += ItemOnUseClick;
            rItem.BuyAndUseOverrideCommand += ItemOnBuyAndUseClick;
            AddBetweenItemsSpacing();
            _scroll.AddChild(rItem);

            // Images load immediately for each row.
            rItem.LoadImage();
		}

        // Called once after all rows have been added.
        _scroll.Update();
	}

    protected List<DictionaryInfo.Item> GetXpItems()
    {
        var items = new List<DictionaryInfo.Item>();

        foreach (var itemPair in CoreBase.Game.Dictionary.Items)
        {
            // No ownership filter here, unlike the spell power panel.
            if (itemPair.Value.Type == HumanProvider.XpItemType)
            {
                items.Add(itemPair.Value);
            }
        }

        return items;
    }

    protected void ItemOnUseClick(BaseItem.UseItemData data)
    {
        if (data.Money)
        {
            return;
        }

        _item = data.Item;

        SoundManager.Instance.PlaySoundByName("apply_subject");
        HumanProvider.UseExpItem(1, _item.Id, data.Count);
		Server.BasePlugin.Waiting += WaitUseCommandHandler;

		data.Result = true;
    }

    protected void ItemOnBuyAndUseClick(BaseItem.UseItemData data, int itemId, int count)
    {
        _item = data.Item;

        SoundManager.Instance.PlaySoundByName("apply_subject");
        HumanProvider.BuyAndUseExpItem(1, itemId, count);
		Server.BasePlugin.Waiting += WaitUseCommandHandler;

		data.Result = true;
	}

    private void WaitUseCommandHandler(string v1, CommandWaitingType type, int error)
    {
		if (type == CommandWaitingType.None)
		{
			return;
		}

		// _item is cleared only after it has been logged; the unsubscribe below runs either way.
		if(_item != null)
		{
			Debug.Log(string.Format("Item used: '{0}'", _item.Name));
			_item = null;
		}

		Server.BasePlugin.Waiting -= WaitUseCommandHandler;
    }

    private void LevelChangedHandler(int prevLevel)
    {
        // A requiredLevel of 0 or below never closes the panel; otherwise reaching it goes back.
        int requiredLevel = Data.Get<int>("requiredLevel");
        if (requiredLevel > 0 && HumanProvider.Level >= requiredLevel)
        {
            PanelManager.Back();
        }
    }
}
