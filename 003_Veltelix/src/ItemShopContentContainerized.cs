/*
 * Shows a scrollable list of items for one item group, taken either from the game dictionary
 * (shop) or from the user's own items (inventory), and carries out the use action of each entry.
 * RebuildItems returns the current rows' content to the pool, filters and sorts the items, and
 * adds one light ItemContainer per item. A container pulls its heavy BaseItem content from the
 * shared ItemPool only when the ListBox reports the row visible, and gives it back on the next
 * rebuild. Until an item has been shown, its row uses the 744 by 231 estimate; after that its
 * measured height is cached per dictionary item for later rebuilds. Item changes only refresh the
 * empty-message state, and use clicks branch by item type into dialogs or server requests.
 */
using Braredex.Vikings.Server.API;
using System;
using System.Collections.Generic;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;

public class ItemShopContentContainerized : VerticalDynamicContent
{
    #region Handlers
    public EmptyHandler CloseItemShop;
    #endregion

    #region Vars
    protected ListBox _list;
    protected HintControl _hint;
    protected MessageBlock _message;
    protected SpacingControl _messageSpacing;
    /// <summary>
    /// Group currently shown; together with _isInventory it builds the key for the saved scroll
    /// position, and ItemsChangedHandler filters by it.
    /// </summary>
    protected Dictionary.ItemGroup _group;
    /// <summary>
    /// True when the list shows the user's own items, false for the shop catalogue;
    /// ItemsChangedHandler does nothing while this is false.
    /// </summary>
    protected bool _isInventory;
    /// <summary>
    /// Resolved once in the constructor and handed to every content item when a container fills
    /// itself.
    /// </summary>
    protected IItemActionValidator _actionValidator;
    /// <summary>
    /// Created in CreateControls with room for 25 idle items per content type; every container
    /// reaches it through its owner reference.
    /// </summary>
    protected ItemPool _itemPool;
    /// <summary>
    /// One container per listed item, in list order, so the index a row registers as a hint target
    /// also indexes this list.
    /// </summary>
    protected readonly List<ItemContainerBase> _listItems = new List<ItemContainerBase>(10);
    /// <summary>
    /// Measured height per dictionary item, filled when content is first shown. It survives
    /// rebuilds, so returning to a tab lays rows out at their real height; only Clean empties it.
    /// </summary>
    protected readonly Dictionary<DictionaryInfo.Item, int> _itemsHeightCache = new Dictionary<DictionaryInfo.Item, int>();
    /// <summary>
    /// The width is always used as given; the height only for items not yet in the height cache.
    /// </summary>
    protected readonly Point _estimateShopItemSize = new Point(744, 231);
    #endregion

    #region Init
    public ItemShopContentContainerized() : base("EmptyControlWithBackground", 768)
    {
        _layoutType = LayoutType.Vertical;

        // Resolving the validator here means every content item created later shares this one
        // instance.
        _actionValidator = IoCSetup.Resolve<IItemActionValidator>();
    }

    protected virtual void AddTopBorder()
    {
        this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11));
    }

    protected virtual void AddBottomBorder()
    {
        this.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));
    }

    /// <summary>
    /// Children are added in order: top border, list, the empty message with its spacer, then the
    /// bottom border. The pool exists before any container can ask for content. The ItemsChanged
    /// subscription made here is removed in Clean.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        _itemPool = new ItemPool(25);

        AddTopBorder();

        _list = this.AddChild<ListBox>();
        _list.DecelerationAmount = 0.7f;
        // Together with DisableInvisibleItems, these visibility reports drive the lazy creation
        // and hiding of row content.
        _list.ItemVisibleChanged += ItemVisibleChangedHandler;
        _list.DisableInvisibleItems = true;
        CreateEmptyMessage();

        AddBottomBorder();

        CoreBase.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
    }

    protected virtual void CreateEmptyMessage()
    {
        _messageSpacing = new SpacingControl(1, 1);
        this.AddChild(_messageSpacing);

        _message = new MessageBlock(Language.Items_Store_Dialog.YouDontHaveItemsOfThisCategory);
        _message.IsFlexibleHeight = true;
        this.AddChild(_message);
        // Hidden at first; the fill methods and ItemsChangedHandler decide when it appears.
        ShowEmptyMessage(false);

    }

    public override void Clean()
    {
        // Unsubscribing first keeps item-change events from reaching ShowEmptyMessage while the
        // controls are being torn down.
        CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;

        _hint?.Clean();
        _hint = null;

        _listItems.Clear();
        _itemsHeightCache.Clear();
        // Cleans the idle items held by the pool; content still inside rows stays with its
        // containers.
        _itemPool.Clean();
        
        base.Clean();
    }
    #endregion

    #region Content
    /// <summary>
    /// The scroll position is saved under the old tab's key before _group and _isInventory change,
    /// and restored under the new key at the end, so each shop or inventory group reopens where it
    /// was left. The key is the bool text followed by the group name, e.g. "True" plus the group
    /// name for an inventory page.
    /// </summary>
    public void RebuildItems(bool isInventory, Dictionary.ItemGroup group, bool forceRebuild = false)
    {
        _list.SavePosition(_isInventory.ToString() + _group.ToString());

        _group = group;

        LockUpdate(true);

        _hint?.Clean();
        // A fresh hint control is made per rebuild because content registers its bonus hint
        // against the current _hint when it first becomes visible.
        _hint = new HintControl(_list.Instance, 50);

        _isInventory = isInventory;

        // Content goes back to the pool before the list's children are cleaned. Drop detaches each
        // item from its container, so the rows can be thrown away while the items are reused by
        // the next fill.
        foreach (ItemContainerBase listItem in _listItems)
        {
            listItem.DropContentIntoPool();
        }

        _listItems.Clear();
        _list.CleanChilds();
        // Resets to the top before filling; RestorePosition afterwards moves to any position saved
        // for the new key.
        _list.ScrollToPosition(0);
        
        if (_isInventory)
        {
            FillInventoryItems(_group);
        }
        else
        {
            FillShopItems(_group);
        }

        LockUpdate(false);

        _list.RestorePosition(_isInventory.ToString() + _group.ToString());
    }
    #endregion

    #region Events
    /// <summary>
    /// Only an inventory view with a real group reacts. It recounts the user's items whose
    /// dictionary entry belongs to the current group and toggles the empty message, leaving the
    /// existing rows as they are. For example, using the last item of the group brings the count to
    /// 0 and puts the message in place of the list.
    /// </summary>
    protected virtual void ItemsChangedHandler(UpdateTypes type, List<int> list)
    {
        if (_isInventory == false)
        {
            return;
        }

        if (_group == Dictionary.ItemGroup.None) 
        {
            return;
        }

        int itemsInGroupCount = 0;
        foreach (var item in CoreBase.Game.User.Items)
        {
            DictionaryInfo.Item dictItem;
            if (CoreBase.Game.Dictionary.Items.TryGetValue(item.Key, out dictItem)==false)
            {
                continue;
            }
            if (dictItem.ItemGroup != _group)
            {
                continue;
            }
         
            itemsInGroupCount++;
 
        }

        ShowEmptyMessage(itemsInGroupCount == 0);
    }
    #endregion

    #region Fllers
    /// <summary>
    /// Keeps dictionary items of the group, of the "itemType" from the panel data when that is not
    /// None, and not marked NotAround. It then sorts them by SortId ascending: SortIds 30, 10, 20
    /// become 10, 20, 30, and each container receives its position in that order as its index.
    /// </summary>
    protected void FillShopItems(Dictionary.ItemGroup group)
    {
        if (group == Dictionary.ItemGroup.None)
        {
            return;
        }

        List<DictionaryInfo.Item> itemsList = new List<DictionaryInfo.Item>(10);

        Dictionary.ItemType itemType = this.Data.Get<Dictionary.ItemType>("itemType");

        foreach (KeyValuePair<int, DictionaryInfo.Item> pair in CoreBase.Game.Dictionary.Items)
        {
            if (pair.Value.ItemGroup != group)
            {
                continue;
            }

            if (itemType != Dictionary.ItemType.None && pair.Value.Type != itemType)
            {
                continue;
            }

            if (pair.Value.AccessType == Dictionary.ItemAccessTypes.NotAround)
            {
                continue;
            }

            itemsList.Add(pair.Value);
        }

        
        ShowEmptyMessage(false);


        if (itemsList.Count == 0)
        {
            return;

        }
        itemsList.Sort((DictionaryInfo.Item a, DictionaryInfo.Item b) => a.SortId - b.SortId);
        for (int ii = 0; ii < itemsList.Count; ii++)
        {
            _listItems.Add(_list.AddChild(CreateShopItem(itemsList[ii], ii)));
        }
    }

    /// <summary>
    /// Walks the user's item ids, logging and skipping ids missing from the dictionary, then
    /// filters by group and optional item type as the shop does. Unlike the shop, it does not
    /// filter by access type, and it shows the empty message when nothing is left.
    /// </summary>
    protected void FillInventoryItems(Dictionary.ItemGroup group)
    {
        if (group == Dictionary.ItemGroup.None)
        {
            return;
        }
        List<DictionaryInfo.Item> itemsList = new List<DictionaryInfo.Item>(10);
        Dictionary.ItemType itemType = this.Data.Get<Dictionary.ItemType>("itemType");

        foreach (var pair in CoreBase.Game.User.Items)
        {
            if (!CoreBase.Game.Dictionary.Items.ContainsKey(pair.Key))
            {
                CoreBase.LogError("Haven't item in dictionary with id " + pair.Key);
                continue;
            }

            DictionaryInfo.Item dictItem;
            if (CoreBase.Game.Dictionary.Items.TryGetValue(pair.Key, out dictItem) == false)
            {
                continue;
            }

            if (dictItem.ItemGroup != group)
            {
                continue;
            }

            if (dictItem.Type != itemType && itemType != Dictionary.ItemType.None)
            {
                continue;
            }

            itemsList.Add(dictItem);
        }

        ShowEmptyMessage(itemsList.Count == 0);

        if (itemsList.Count == 0)
        {
            return;
        }
        // Same SortId order as the shop, so a row's index matches its position in _listItems.
        itemsList.Sort((DictionaryInfo.Item a, DictionaryInfo.Item b) => a.SortId - b.SortId);
        for (int ii = 0; ii < itemsList.Count; ii++)
        {
            _listItems.Add(_list.AddChild(CreateInventoryItem(itemsList[ii], ii)));
        }
    }
    #endregion

    #region OtherMethods
    /// <summary>
    /// _hint.ActiveTarget.Id is the index a container registered for its bonus hint, so it selects
    /// that row's CompetitionBonusValue. The index is checked against _listItems, and an
    /// out-of-range id leaves the hint unchanged. The bracketed codes are colour markup wrapped
    /// around the caption and the value.
    /// </summary>
    protected virtual void ItemHintClickHandler()
    {
        PanelData data = new PanelData();

        if (_isInventory && _listItems.Count > _hint.ActiveTarget.Id)
        {
            data.Set("text", string.Format("[FFE49C]" + Language.Common.SpeedUpOn, "[-][FEDF03]" + _listItems[_hint.ActiveTarget.Id].CompetitionBonusValue + "[-]"));
        }
        else if (!_isInventory && _listItems.Count > _hint.ActiveTarget.Id)
        {
            data.Set("text", string.Format("[FFE49C]" + Language.Common.SpeedUpOn, "[-][FEDF03]" + _listItems[_hint.ActiveTarget.Id].CompetitionBonusValue + "[-]"));
        }
        else
        {
            return;
        }

        _hint.SetData(data);
    }

    /// <summary>
    /// The message and its spacer are always shown opposite the list, and scrolling is disabled
    /// while the message is visible.
    /// </summary>
    protected void ShowEmptyMessage(bool isShow)
    {
        _message.Visible = isShow;
        _messageSpacing.Visible = isShow;
        _list.AllowScroll = !isShow;
        _list.Visible = !isShow;
    }

    /// <summary>
    /// A shop row starts at this item's cached measured height if it has been shown before,
    /// otherwise at the 231 estimate; the width is always 744.
    /// </summary>
    protected virtual ItemContainerBase CreateShopItem(DictionaryInfo.Item item, int index)
    {
        int width = _estimateShopItemSize.X;

        int height;
        if (!_itemsHeightCache.TryGetValue(item, out height))
        {
            height = _estimateShopItemSize.Y;
        }

        return new ItemContainer<ShopItem>(item, index, this, new Point(width, height));
    }

    /// <summary>
    /// Sized the same way as CreateShopItem, but the container pulls InventoryItem content from the
    /// pool.
    /// </summary>
    protected virtual ItemContainerBase CreateInventoryItem(DictionaryInfo.Item item, int index)
    {
        int width = _estimateShopItemSize.X;

        int height;
        if (!_itemsHeightCache.TryGetValue(item, out height))
        {
            height = _estimateShopItemSize.Y;
        }

        return new ItemContainer<InventoryItem>(item, index, this, new Point(width, height));
    }

    #endregion

    #region Handlers
    /// <summary>
    /// Needs no instance state; rows that are not item containers are ignored.
    /// </summary>
    private static void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
        (control as ItemContainerBase)?.SetContentVisibility(isVisible);
    }

    /// <summary>
    /// Ignores missing data or item and entries flagged Money, plays the apply sound, then branches
    /// by item type. Only the bookmark, inventory-increase and default paths send a use request
    /// directly and set data.Result; the other branches open a dialog or panel, or return without
    /// one.
    /// </summary>
    private void ItemUseClickHandler(BaseItem.UseItemData data)
    {
        if (data == null || data.Item == null || data.Money)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("apply_subject");

        switch (data.Item.Type)
        {
            case Dictionary.ItemType.UserRename:
                UseItemUserRename();
                break;
            case Dictionary.ItemType.HeroRename:
                UseItemHeroRename();
                break;
            case Dictionary.ItemType.CityRename:
                UseItemCityRename();
                break;
            case Dictionary.ItemType.HeroSkin:
                UseItemHeroSkin();
                break;
            case Dictionary.ItemType.UserAvatar:
                UseItemUserAvatar();
                break;
            case Dictionary.ItemType.HeroPointsClear:
                UseItemHeroPointsClear();
                break;
            case Dictionary.ItemType.CounselorSkillResetOne:
                UseItemCounselorSkillReset();
                break;
            case Dictionary.ItemType.BookmarkIncreaseQuatity:
                UseItemBookmarkIncreaseQuatity(data);
                break;
            case Dictionary.ItemType.CityInventoryIncrease:
                UseItemCityInventoryIncrease(data);
                break;
            case Dictionary.ItemType.AllianceRename:
                UseItemAllianceRename();
                break;
            case Dictionary.ItemType.AllianceUpdateGerb:
                UseItemAllianceUpdateGerb(data);
                break;
            case Dictionary.ItemType.CityMoveRandom:
                UseItemCityMoveRandom(data);
                break;
            default:
                UseItemDefault(data);
                break;
        }
    }

    #region UseItemMethods
    private void UseItemUserRename()
    {
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ChangePlayerNamePanel>());
    }

    private void UseItemHeroRename()
    {
        PanelManager.ShowHeroChangeName(CoreBase.Game.User.CurrentCityId);
    }

    private void UseItemCityRename()
    {
        PanelManager.Instance.OpenPanel(typeof(ChangeTownNamePanel));
    }

    private void UseItemHeroSkin()
    {
        PanelManager.ShowHeroChangeView(CoreBase.Game.User.CurrentCityId);
    }

    private void UseItemUserAvatar()
    {
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ChangePlayerAvatarPanel>());
    }

    private void UseItemHeroPointsClear()
    {
        // Confirming resets the current city's hero skills and closes the dialog; declining only
        // closes it.
        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.AreYouSureWantResetHeroSkills, 
            () => { CoreBase.Server.Hero.ResetSkills(CoreBase.Game.User.CurrentCityId, false); PanelManager.Back(); },
            Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
    }

    /// <summary>
    /// With no argument the active counselor is used. The dialog opens only when a counselor exists
    /// and, if it is the active one, when its state is Wounded. Confirming resets that counselor's
    /// skills by its id.
    /// </summary>
    private void UseItemCounselorSkillReset(Data.CounselorData counselor = null)
    {
        Data.CounselorData activeCounselor = CoreBase.Game.User.CurrentCity.ActiveCounselor;
        if (counselor == null)
        {
            counselor = CoreBase.Game.User.CurrentCity.ActiveCounselor;
        }

        if (counselor == null)
        {
            return;
        }
        if (counselor == activeCounselor && CoreBase.Game.User.CurrentCity.ActiveCounselorState != Braredex.Vikings.Server.API.Counselor.CounselorStateType.Wounded)
        {
            return;
        }
        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.AreYouSureWantResetHeroSkills,
            () => { CoreBase.Server.Counselor.ResetSkills(CoreBase.Game.User.CurrentCityId, counselor.Id, false); PanelManager.Back(); },
            Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
    }

    private void UseItemBookmarkIncreaseQuatity(BaseItem.UseItemData data)
    {
        // The item's dictionary Value times the quantity used: Value 10 and Count 3 give 30. The
        // dialog shows 30 and the current BookmarkQuantity plus 30 (50 becomes 80), both computed
        // locally before the use request is sent.
        int count = CoreBase.Game.Dictionary.Items[data.Item.Id].Value*data.Count;

        PanelManager.OpenAlertDialog(Language.Message.Attention, 
            String.Format(Language.Message.NumberOfAvailableBookmarksIncreasedBy10NowYouCanSaveUpToNBookmarks, Helper.FormatNumberWithSeparator(count), Helper.FormatNumberWithSeparator(CoreBase.Game.User.BookmarkQuantity+count)), 
            PanelManager.Back, Language.Common.Close);

        CoreBase.Server.Item.UseItem(1, data.Item.Id, data.Count);
        data.Result = true;
    }

    /// <summary>
    /// The use request goes out first. A one-shot handler on MaxArmorsUpdate then shows the added
    /// count together with the inventory size the event reports, and unsubscribes itself.
    /// </summary>
    private void UseItemCityInventoryIncrease(BaseItem.UseItemData data)
    {
        int count = CoreBase.Game.Dictionary.Items[data.Item.Id].Value * data.Count;

        CoreBase.Server.Item.UseItem(1, data.Item.Id, data.Count);

        // Declared as null before the lambda is assigned so that the lambda can refer to itself
        // when removing the subscription.
        ParameterHandler<int> onUpdateInventorySizeHandler = null;
        onUpdateInventorySizeHandler = inventorySize =>
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention, 
                    String.Format(Language.Message.NumberOfAvailableSlotsInInventorySuccessfullyExtendedForAnotherNowYouCanUseSlots, 
                    Helper.FormatNumberWithSeparator(count), Helper.FormatNumberWithSeparator(inventorySize)), PanelManager.Back, Language.Common.Close);
                CoreBase.Server.User.MaxArmorsUpdate -= onUpdateInventorySizeHandler;
            };

        CoreBase.Server.User.MaxArmorsUpdate += onUpdateInventorySizeHandler;

        data.Result = true;
    }

    /// <summary>
    /// Non-members get one message, and members whose role is neither Leader nor ViceLeader get
    /// another; only those two roles reach the rename dialog.
    /// </summary>
    private void UseItemAllianceRename()
    {
        if (CoreBase.Game.User.Alliance == null)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ToApplyThisItemYouHaveToBeInClanAndBeItsLeader, PanelManager.Back, Language.Common.Close);
            return;
        }

        if (CoreBase.Game.User.Alliance != null && CoreBase.Game.User.AllianceRole != Braredex.Vikings.Server.API.AllianceMemberRoleType.Leader && CoreBase.Game.User.AllianceRole != Braredex.Vikings.Server.API.AllianceMemberRoleType.ViceLeader)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ToApplyThisItemHasRightOnlyClanLeader, PanelManager.Back, Language.Common.Close);
            return;
        }

        PanelData data = new PanelData();
        data.Set("caption", Language.Alliance_PlayerIn_ChangeName_Screen.Win_Name);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceChangeNameDialog>(), data);
    }

    /// <summary>
    /// Same membership and role checks as renaming; the crest editor opens with the alliance's
    /// current gerb and the "saveGerb" flag set.
    /// </summary>
    private void UseItemAllianceUpdateGerb(BaseItem.UseItemData data)
    {
        if (CoreBase.Game.User.Alliance == null)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ToApplyThisItemYouHaveToBeInClanAndBeItsLeader, PanelManager.Back, Language.Common.Close);
            return;
        }

        if (CoreBase.Game.User.Alliance != null && CoreBase.Game.User.AllianceRole != Braredex.Vikings.Server.API.AllianceMemberRoleType.Leader && CoreBase.Game.User.AllianceRole != Braredex.Vikings.Server.API.AllianceMemberRoleType.ViceLeader)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ToApplyThisItemHasRightOnlyClanLeader, PanelManager.Back, Language.Common.Close);
            return;
        }

        PanelData newData = new PanelData();
        newData.Set("caption", Language.Alliance_PlayerIn_Dialog.EditClanEmblem);
        newData.Set("saveGerb", true);
        newData.Set("gerb", CoreBase.Game.User.Alliance.Gerb);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceCrestEditDialog>(), newData);
    }

    /// <summary>
    /// The city and item ids are captured up front for the callbacks. If CheckCityMove passes, the
    /// confirmation opens directly. Otherwise the relocation conditions dialog opens first, and its
    /// callback opens the confirmation marked as having that dialog underneath.
    /// </summary>
    private void UseItemCityMoveRandom(BaseItem.UseItemData data)
    {
        int cityId = Data.CityId;
        int itemId = data.Item.Id;
        if (CoreBase.Game.CityManager.CheckCityMove(cityId))
        {
           ShowRelocateAlert(cityId, itemId);
        }
        else
        {
            PanelManager.OpenCityRelocationConditionsDialog(new Point(), p =>
            {
                ShowRelocateAlert(cityId, itemId, true);
            });
        }
    }

    /// <summary>
    /// Confirming pops the alert, and also the conditions dialog when isTransitWindowCreated is
    /// set, then rechecks the move for the current city. A failed recheck reopens the conditions
    /// dialog, whose callback calls this method again, so the use request for one item is sent only
    /// after a check passes.
    /// </summary>
    private void ShowRelocateAlert(int cityId, int itemId, bool isTransitWindowCreated = false)
    {
        PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating, 
            () =>
            {
                PanelManager.Back();

                if (isTransitWindowCreated)
                {
                    PanelManager.Back();
                }

                if (!CoreBase.Game.CityManager.CheckCityMove(CoreBase.Game.User.CurrentCityId))
                {
                    PanelManager.OpenCityRelocationConditionsDialog(new Point(), p =>
                    {
                        ShowRelocateAlert(cityId, itemId, true);
                    });
                    return;
                }
                
                CoreBase.Server.Item.UseItem(cityId, itemId, 1);
            }, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
    }

    /// <summary>
    /// Spends the requested quantity for the city in the panel data.
    /// </summary>
    private void UseItemDefault(BaseItem.UseItemData data)
    {
        CoreBase.Server.Item.UseItem(Data.CityId, data.Item.Id, data.Count);
        data.Result = true;
    }
    #endregion

    #endregion

    #region ItemPool
    /// <summary>
    /// Holds idle BaseItem instances in one queue per content type, each queue capped at the given
    /// capacity. Get reuses a queued item or resolves a new one. Drop queues an item, or cleans it
    /// when its queue is full: with 25 ShopItems queued, the 26th one dropped is cleaned.
    /// </summary>
    protected class ItemPool
    {
        private readonly int _maxCapacity;
        private readonly Dictionary<Type, Queue<BaseItem>> _pools = new Dictionary<Type, Queue<BaseItem>>();

        public ItemPool(int maxCapacity)
        {
            _maxCapacity = maxCapacity;
        }

        /// <summary>
        /// Creates the queue for T on first use, so Get and Drop never meet a missing key.
        /// </summary>
        private Queue<BaseItem> GetPoolForType<T>() where T : BaseItem
        {
            Queue<BaseItem> pool;
            if (!_pools.TryGetValue(typeof(T), out pool))
            {
                _pools[typeof(T)] = pool = new Queue<BaseItem>(5);
            }

            return pool;
        }

        /// <summary>
        /// Reused items were deactivated by Drop and are reactivated here; newly resolved ones are
        /// returned as resolved.
        /// </summary>
        public T Get<T>() where T : BaseItem
        {
            Queue<BaseItem> pool = GetPoolForType<T>();
            if (pool.Count == 0)
            {
                return IoCSetup.Resolve<T>();
            }

            T result = pool.Dequeue() as T;
            result.Instance.SetActive(true);

            return result;
        }

        /// <summary>
        /// The queue is picked by the compile-time T, so an item must be dropped with the same T it
        /// was fetched with to return to its queue. ItemContainer&lt;T&gt; ensures this through its
        /// T-typed field.
        /// </summary>
        public void Drop<T>(T item) where T : BaseItem
        {
            Queue<BaseItem> pool = GetPoolForType<T>();
            if (pool.Count >= _maxCapacity)
            {
                item.Clean();
                return;
            }

            pool.Enqueue(item);
            // The tile's pool hook drops its item and the listeners of its last container.
            item.Pooled();
            // Detaching and deactivating keep the idle item out of layout until Get hands it out
            // again.
            item.Parent.RemoveChild(item);
            item.Instance.SetActive(false);
        }

        /// <summary>
        /// Cleans every idle item and forgets all queues; items currently handed out are not
        /// tracked by the pool.
        /// </summary>
        public void Clean()
        {
            
            foreach (var pair in _pools)
            {
                foreach (BaseItem baseItem in pair.Value)
                {
                    baseItem.Clean();
                }

                pair.Value.Clear();
            }

            _pools.Clear();
        }
    }
    #endregion

    #region ItemContainerBase
    /// <summary>
    /// Type-neutral face of a row. It lets the owner hold shop and inventory containers in one list
    /// and reach their hint value, visibility and pooling.
    /// </summary>
    protected abstract class ItemContainerBase : DynamicControl
    {
        public abstract string CompetitionBonusValue { get; }

     
        public abstract void SetContentVisibility(bool isVisible);

        public abstract void DropContentIntoPool();

        protected ItemContainerBase() : base(null)
        {}
    }
    #endregion

    #region ItemContainer
    /// <summary>
    /// A list row that stays empty until it is first visible, then fetches T from the pool and
    /// fills it with its dictionary item. The size it reports is the estimate until content exists.
    /// </summary>
    protected class ItemContainer<T> : ItemContainerBase where T : BaseItem
    {
        #region Constructors'n'Destructors
        public ItemContainer(DictionaryInfo.Item item, int index, ItemShopContentContainerized owner, Point estimateSize)
        {
            _item = item;
            _index = index;
            _owner = owner;
            _estimateSize = estimateSize;
        }

        /// <summary>
        /// Lets the ListBox size the row before any content exists.
        /// </summary>
        public override Point PreferableSize
        {
            get
            {
                return _estimateSize;
            }
        } 
        #endregion

        #region Vars
        private readonly DictionaryInfo.Item _item;
        private readonly int _substate;
        private T _content;
        private int _index;
        private Point _estimateSize;
        private ItemShopContentContainerized _owner;
        #endregion

        #region Methods

        public override string CompetitionBonusValue { get { return _content != null ? _content.CompetitionBonusValue : string.Empty; } }

        /// <summary>
        /// Once content exists, visibility only toggles its active state, and only after the
        /// content is created. Becoming visible without content creates it: the item is attached
        /// and filled, and gets the owner's use handler and validator. Its bonus hint is registered
        /// on the owner's hint and list with this row's index, so ItemHintClickHandler can find it.
        /// </summary>
        public override void SetContentVisibility(bool isVisible)
        {
            if (_content != null)
            {
                if (_content.IsCreated)
                {
                    _content.Instance.SetActive(isVisible);
                }

                return;
            }

            // Hiding a row that never had content does nothing, so rows that stay offscreen never
            // take a BaseItem.
            if (!isVisible)
            {
                return;
            }

            _content = this.AddChild(_owner._itemPool.Get<T>());
            _content.Cleaned += ContentCleanedHandler;
            _content.SetItem(_item);

            _content.LoadImage();
            _content.UseClick += _owner.ItemUseClickHandler;

            _content.ActionValidator = _owner._actionValidator;
            _content.CompetitionBonus.Register(
                _owner._hint,
                _owner._list,
                _owner.ItemHintClickHandler,
                null,
                5f,
                _index,
                720);

            Update();
            UpdateScroll();

            // After Update the base size reflects the real content; it replaces the estimate and
            // is cached by item for future rows.
            _estimateSize = base.PreferableSize;

            _owner._itemsHeightCache[_item] = _estimateSize.Y;
        }

        /// <summary>
        /// Unhooking before base.Clean keeps the content's own Cleaned event from reaching
        /// ContentCleanedHandler during teardown.
        /// </summary>
        public override void Clean()
        {
            if (_content != null)
            {
                _content.Cleaned -= ContentCleanedHandler;
                _content = null;
            }

            base.Clean();
        }

        /// <summary>
        /// If the content is cleaned from elsewhere, the row cleans itself and asks its parent to
        /// lay out again.
        /// </summary>
        private void ContentCleanedHandler()
        {
            Clean();
            UpdateScroll();
        }

        /// <summary>
        /// Skips when the row is detached or the parent is not created. Otherwise it cancels any
        /// pending wait under the shared key and schedules Parent.Update one frame later, so many
        /// rows appearing in one frame trigger one parent update.
        /// </summary>
        private void UpdateScroll()
        {
            if (Parent == null || !Parent.IsCreated)
            {
                return;
            }

            Helper.StopWait("ItemShopContainerUpdate");
            Helper.Wait1Frame(Parent.Update, "ItemShopContainerUpdate");
        }

        /// <summary>
        /// Returning the content leaves the row empty; a later visibility change fetches new
        /// content.
        /// </summary>
        public override void DropContentIntoPool()
        {
            if (_content == null)
            {
                return;
            }

            _owner._itemPool.Drop(_content);
            _content = null;
        } 
        #endregion

    }
    #endregion
}
