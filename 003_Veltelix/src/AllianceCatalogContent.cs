/*
 * Builds a vertical panel that lists every dictionary item flagged for the alliance catalog,
 * grouped and sorted, inside a scrolling ListBox. CreateControls lays out spacing, a top bar
 * resolved for the substate and the list. It then runs a fill coroutine on PanelManager that adds
 * a separator per group and a lazy container per item. Each container reports an estimated size
 * until the list reports it visible, and only then builds the real item control. When no catalog
 * items exist, an empty-state block is shown and a spacer above it is sized to center it. Clean
 * stops the fill, unsubscribes from alliance changes and returns list children to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class AllianceCatalogContent : VerticalDynamicContent
{
    private AllianceMarketTopBarBlock _topBar;

    protected ListBox _list;
    protected int _substate;

    /// <summary>
    /// Sum of the top and bottom border spacer heights, subtracted from the widget height when
    /// centering the empty block; the top bar and its spacing are not counted.
    /// </summary>
    protected int _excludeHeight;

    protected SpacingControl _messageSpacing;

    /// <summary>
    /// Non-null while a fill is pending; FillShopItems uses it to avoid starting a second fill.
    /// </summary>
    protected IEnumerator _fillShopCoroutine;

    protected AllianceMarketEmptyBlock _allianceMarketEmptyBlock;

    private readonly Dictionary<BaseItem, bool> _updatedControls = new Dictionary<BaseItem, bool>();

    /// <summary>
    /// Size each item container reports before its content exists, so the list can lay out and
    /// scroll without building every item.
    /// </summary>
    protected readonly Point _estimateMarketItemSize = new Point(744, 226);

    public AllianceCatalogContent()
        : base("EmptyControlWithBackground", 768)
    {
        _layoutType = LayoutType.Vertical;
        // CreateControls reads this value to pick the top bar, the empty-block text and image, and
        // each item's variant.
        _substate = (int)MarketTypes.Catalog;
    }

    public override void Clean()
    {
        CoreBase.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;

        // Stopping the fill before pooling keeps it from adding children to a list that is being
        // emptied.
        if (_fillShopCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_fillShopCoroutine);
        }
        _fillShopCoroutine = null;

        SaveItemsToPool();

        base.Clean();
    }

    private void SaveItemsToPool()
    {
        _list.AddChildsToPool<BaseItem>();
        _list.CleanChilds();
    }

    protected virtual void AddTopSpacing()
    {
        AddChild(new VBorderSpacingControl(13));
        // The last child is the spacer just added, so its height is what gets accumulated.
        _excludeHeight += GetChild(ChildCount - 1).PreferableSize.Y;
    }

    protected virtual void AddBottomSpacing()
    {
        AddChild(new VBottomBorderSpacingControl(12));
        _excludeHeight += GetChild(ChildCount - 1).PreferableSize.Y;
    }

    protected virtual void AddTopBarSpacing()
    {
        AddChild(new VBorderSpacingControl(2));
    }

    protected void AddGroupSeparator(Braredex.Vikings.Server.API.Dictionary.ItemGroup currentGroup)
    {
        _list.AddChild(new AllianceMarketSeparatorBlock(currentGroup) { Visible = true });
        _list.AddChild(new VBorderSpacingControl(3));
    }

    /// <summary>
    /// Empty hook; the fill calls it only between consecutive items of the same group.
    /// </summary>
    protected virtual void AddItemsSeparator(DynamicControl control)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddTopSpacing();
        _topBar = IoCSetup.Resolve<AllianceMarketTopBarBlock>(_substate);
        AddChild(_topBar);
        AddTopBarSpacing();

        _list = AddChild<ListBox>();
        _list.ItemVisibleChanged += ItemVisibleChangedHandler;
        _list.DisableInvisibleItems = true;

        // This hidden spacer sits first in the list; when the list is empty, RectChanged sets its
        // height to push the empty block toward the vertical center.
        _messageSpacing = new SpacingControl(1, 1);
        _list.AddChild(_messageSpacing);
        _messageSpacing.Visible = false;

        _allianceMarketEmptyBlock = new AllianceMarketEmptyBlock(
            _substate == (int)MarketTypes.Trading
                ? Language.ClanStore_Dialog.AtTheMomentThereAreNoAvailableItemsButYouCanProcureThemFromTheItemCatalogue
                : Language.ClanStore_Dialog.NoItemsAvailableAtTheMoment,
            _substate == (int)MarketTypes.Trading ? "AlliancePanel/AllianceMarket/AllianceMarketEmptyBlock" : string.Empty)
        {
            IsFlexibleHeight = true
        };

        _list.AddChild(_allianceMarketEmptyBlock);
        _allianceMarketEmptyBlock.Visible = false;

        AddBottomSpacing();

        _list.DecelerationAmount = 0.7f;
        _list.ListDirection = UIListBox.ListDirection.TopToBottom;
        _list.Anchor = HorizontalAnchor.Center;

        CoreBase.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;

        // FillShopItems hides the empty-state controls, so ItemsChangedHandler must run afterwards
        // to show them again when there are no catalog items.
        FillShopItems();
        ItemsChangedHandler();
    }

    protected virtual void ItemsChangedHandler()
    {
        var count = 0;
        foreach (var item in CoreBase.Game.Dictionary.Items)
        {
            if (!item.Value.IsInAllianceCatalog)
            {
                continue;
            }

            ++count;
        }
        _messageSpacing.Visible = count == 0;
        _allianceMarketEmptyBlock.Visible = count == 0;

        _list.AllowScroll = count > 0;

        if (_allianceMarketEmptyBlock.Visible)
        {
            // Recomputes the spacer height now that the empty block is showing.
            RectChanged();
        }
    }

    protected virtual List<DictionaryInfo.Item> GetSortedShopItems()
    {
        var items = new List<DictionaryInfo.Item>();
        foreach (var pair in CoreBase.Game.Dictionary.Items)
        {
            if (!pair.Value.IsInAllianceCatalog)
            {
                continue;
            }

            items.Add(pair.Value);
        }
        // Within a group, items go by ascending SortId; across groups, the higher numeric group
        // comes first, so group 2 items precede group 1 items.
        items.Sort((def1, def2) => def1.ItemGroup == def2.ItemGroup ? def1.SortId - def2.SortId : (int)def2.ItemGroup - (int)def1.ItemGroup);

        return items;
    }

    protected virtual void FillShopItems()
    {
        _messageSpacing.Visible = false;
        _allianceMarketEmptyBlock.Visible = false;

        _list.AllowScroll = true;

        if (_fillShopCoroutine != null)
        {
            return;
        }

        _fillShopCoroutine = FillShopCoroutine();
        PanelManager.Instance.StartCoroutine(_fillShopCoroutine);
    }

    private IEnumerator FillShopCoroutine()
    {
        // Starts at the enum's default value, so leading items whose group equals that default get
        // no group separator.
        var currentGroup = default(Braredex.Vikings.Server.API.Dictionary.ItemGroup);
        var items = GetSortedShopItems();
        for (var i = 0; i < items.Count; i++)
        {
            var item = items[i];
            if (currentGroup != items[i].ItemGroup)
            {
                AddGroupSeparator(currentGroup = items[i].ItemGroup);
            }

            _list.AddChild(CreateMarketItem(item, _substate));
            // Item separators go only between neighbours in the same group; a group change gets a
            // group separator instead.
            if (i < items.Count - 1 && currentGroup == items[i + 1].ItemGroup)
            {
                AddItemsSeparator(_list);
            }
        }

        _fillShopCoroutine = null;

        // The only yield comes after all the work, so the whole list is filled in the coroutine's
        // first step.
        yield break;
    }

    protected override void RectChanged()
    {
        base.RectChanged();

        if (!_allianceMarketEmptyBlock.Visible)
        {
            return;
        }

        var preferableSize = _allianceMarketEmptyBlock.PreferableSize;
        var height = UIWidget.height - _excludeHeight;

        // Example: widget height 1000, excluded 40, block height 300 gives (1000 − 40) / 2 − 150 =
        // 330 for the spacer.
        height /= 2;
        height -= preferableSize.Y / 2;

        _messageSpacing.Size.Y = height;
    }

    private void AllianceChangedHandler(UpdateTypes v)
    {
        if (v == UpdateTypes.Remove)
        {
            // Leaving or losing the alliance closes every open panel, including this one.
            PanelManager.CloseAll(true);
        }
    }

    protected virtual DynamicControl CreateMarketItem(DictionaryInfo.Item item, int substate)
    {
        return new MarketItemContainer(item, substate, _estimateMarketItemSize);
    }

    private static void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
        // Only item containers react; separators and spacers are ignored.
        var container = control as MarketItemContainer;
        if (container != null)
        {
            container.SetContentVisibility(isVisible);
        }
    }

    private class MarketItemContainer : DynamicControl
    {
        private readonly DictionaryInfo.Item _item;
        private readonly int _substate;

        private Point _estimateSize;

        private AllianceMarketItem _content;

        public MarketItemContainer(DictionaryInfo.Item item, int substate, Point estimateSize)
            : base(null)
        {
            _item = item;
            _substate = substate;
            _estimateSize = estimateSize;
        }

        /// <summary>
        /// Returns the estimate until content is built, then the measured size stored by
        /// SetContentVisibility.
        /// </summary>
        public override Point PreferableSize
        {
            get
            {
                return _estimateSize;
            }
        }

        public void SetContentVisibility(bool isVisible)
        {
            // Once content exists, visibility only toggles its game object rather than rebuilding
            // it.
            if (_content != null)
            {
                if (_content.IsCreated)
                {
                    _content.Instance.SetActive(isVisible);
                }
                return;
            }

            if (!isVisible)
            {
                return;
            }

            // Content is created lazily, the first time the container becomes visible.
            _content = AddChild(IoCSetup.Resolve<AllianceMarketItem>(_substate));
            _content.Cleaned += ContentCleanedHandler;
            _content.SetItem(_item);
            _content.LoadImage();
            Update();
            UpdateScroll();
            // After Update, the base size reflects the real content, so later layout uses the
            // measured height instead of the estimate.
            _estimateSize = base.PreferableSize;
        }

        public override void Clean()
        {
            if (_content != null)
            {
                _content.Cleaned -= ContentCleanedHandler;
                _content = null;
            }
            base.Clean();
        }

        private void ContentCleanedHandler()
        {
            // Clean drops the content reference, so the next time the container becomes visible it
            // builds fresh content, and the parent is relaid out.
            Clean();
            UpdateScroll();
        }

        private void UpdateScroll()
        {
            if (Parent == null || !Parent.IsCreated)
            {
                return;
            }

            // Cancelling any pending wait under the same key first means several containers
            // changing in one frame trigger a single parent update on the next frame.
            Helper.StopWait("MarketItemContainerUpdate");
            Helper.Wait1Frame(Parent.Update, "MarketItemContainerUpdate", false);
        }
    }
}
