/*
 * Lists VIP items of one ItemType, read from Data under "itemType". The header above the list is a
 * VipExpBarControl for VipBoost items and a VipPointsStatusContent for any other type. FillItems
 * collects dictionary items of that type, sorts them by SortId, skips RegularOnly items the user
 * does not own, and adds a VipItem row for each, sharing one action validator and one use-click
 * handler. RebuildItems empties and refills the list, and Clean returns the rows to the pool.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

using System.Collections.Generic;

using UnityEngine;

// ReSharper disable once CheckNamespace
public class VipItemsContent : VerticalDynamicContent
{
    private ListBox _list;
    private int _vipLevel;
    private IItemActionValidator _actionValidator;

    public VipItemsContent(string prefab = "EmptyControlWithBackground") : base(prefab, 768) {
        _layoutType = LayoutType.Vertical;
        // Resolved once and shared by every row FillItems creates.
        _actionValidator = IoCSetup.Resolve<IItemActionValidator>();
    }

    /// <summary>
    /// Updates stay locked while rows are hidden, pooled and refilled; afterwards the list returns
    /// to the top.
    /// </summary>
    public void RebuildItems(ItemGroup group)
    {
      LockUpdate(true);
      HideAll();
      SaveItemsToPool();
      FillItems();
      LockUpdate(false);
      _list.ScrollToPosition(0);
    }

    /// <summary>
    /// Unsubscribes and pools the rows before base.Clean runs.
    /// </summary>
    public override void Clean() {
        CoreBase.Game.VipStatusManager.Changed -= this.VipStatusChangedHandler;

        SaveItemsToPool();

        base.Clean();
    }

    /// <summary>
    /// Rows go to the pool as BaseItem, then the list's child references are cleared.
    /// </summary>
    private void SaveItemsToPool() {
        _list.AddChildsToPool<BaseItem>();
        _list.CleanChilds();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddUpSpacing();

        // Same key that FillItems reads through nameof(itemType).
        if (this.Data.Get<ItemType>("itemType") == ItemType.VipBoost)
        {
            this.AddChild(IoCSetup.Resolve<VipExpBarControl>());
        }
        else
        {
            this.AddChild(IoCSetup.Resolve<VipPointsStatusContent>());
        }

        AddSpacingAfterHeader();

        _list = this.AddChild<ListBox>();
        _list.DecelerationAmount = 0.79f;
        _list.ListDirection = UIListBox.ListDirection.TopToBottom;
        _list.Anchor = HorizontalAnchor.Center;

        AddBottomSpacing();

        _vipLevel = CoreBase.Game.User.VipStatusData.Id;
        CoreBase.Game.VipStatusManager.Changed += this.VipStatusChangedHandler;
    }

    protected virtual void AddUpSpacing() {
        this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(17));
    }

    protected virtual void AddSpacingAfterHeader() {
        this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(6));
    }

    protected virtual void AddBottomSpacing() {
        this.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));
    }

    private void VipStatusChangedHandler(VipStatusData data) {
    }

    private void FillItems()
    {
        _list.AllowScroll = true;

        ItemType itemType = this.Data.Get<ItemType>(nameof (itemType));
        List<DictionaryInfo.Item> items = new List<DictionaryInfo.Item>();
        foreach (var item in CoreBase.Game.Dictionary.Items)
        {
            if (item.Value.Type != itemType)
                continue;

            items.Add(item.Value);
        }

        items.Sort((DictionaryInfo.Item def1, DictionaryInfo.Item def2) => def1.SortId - def2.SortId);
        for (var i = 0; i < (int)items.Count; i++) 
        {
		    DictionaryInfo.Item itemDef = items[i];
		    // RegularOnly items appear only if the user already owns one; items with other access
		    // types are listed either way.
		    if (DataHelper.GetUserItem(itemDef.Id) == null && itemDef.AccessType == ItemAccessTypes.RegularOnly)
		    {
			    continue;
		    }
		    VipItem userItem = IoCSetup.Resolve<VipItem>(itemDef.Type, itemDef.Id);
            userItem.ActionValidator = _actionValidator;
		    userItem.UseClick += ItemUseClickHandler;
		    _list.AddChild<VipItem>(userItem);
		    userItem.SetItem(itemDef);
	    }
    }

    private void HideAll()
    {
      for (int index = 0; index < _list.ChildCount; ++index)
      {
        DynamicControl child = _list.GetChild(index);
        child.Visible = false;
        // Hidden VipItem rows also have their item cleared.
        VipItem vipItem = child as VipItem;
        if (vipItem != null)
          vipItem.SetItem((DictionaryInfo.Item) null);
      }
    }

    private void ItemUseClickHandler(BaseItem.UseItemData data)
    {
        // Money uses return here without sending a request and without setting Result.
        if (data.Money)
        {
            return;
        }
        SoundManager.Instance.PlaySoundByName("apply_subject", string.Empty);
        // The use request goes out for the Data's city, and Result is set to true right after the
        // call.
        CoreBase.Server.Item.UseItem(this.Data.CityId, data.Item.Id, data.Count);
        data.Result = true;
    }
}
