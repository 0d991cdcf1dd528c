using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolling list: its children are stacked from the top of the list, each at its preferable
/// height (a flexible one takes the viewport height), at its preferable width or the list's, placed
/// by Anchor. The UIListBox scrolls them; with DisableInvisibleItems the items outside the viewport
/// are reported through ItemVisibleChanged. The position can be saved in the panel's data under a
/// key and restored after a rebuild.
/// </summary>
public class ListBox : DynamicControl
{
    private const string PositionKey = "scrollPosition";

    private UIListBox _listBox;
    private readonly Dictionary<DynamicControl, bool> _itemVisibility = new Dictionary<DynamicControl, bool>();
    private readonly List<int> _itemTops = new List<int>();
    private bool _allowScroll = true;

    /// <summary>
    /// An item came into (true) or left (false) the viewport.
    /// </summary>
    public event Parameter2Handler<DynamicControl, bool> ItemVisibleChanged;

    /// <summary>
    /// The scroll position changed; the flag tells whether the user moved it.
    /// </summary>
    public event Parameter2Handler<bool, ListBox> ScrollPositionChanged;

    public ListBox() : this("ListBox")
    {
    }

    public ListBox(string prefabName) : base(prefabName)
    {
        _layoutType = LayoutType.Vertical;
        IsFlexibleWidth = true;
        IsFlexibleHeight = true;
        Anchor = HorizontalAnchor.Center;
    }

    public UIListBox UIListBox
    {
        get
        {
            if (!_listBox && Instance)
            {
                _listBox = Instance.GetComponentInChildren<UIListBox>(true);
                // A placeholder prefab gets its list widget here.
                if (!_listBox)
                {
                    _listBox = Instance.AddComponent<UIListBox>();
                }
                _listBox.ScrollPositionChanged += ListBoxScrollPositionChanged;
            }
            return _listBox;
        }
    }

    public override Transform ContentTransform
    {
        get { return UIListBox ? UIListBox.Content : null; }
    }

    public HorizontalAnchor Anchor { get; set; }

    public UIListBox.ListDirection ListDirection
    {
        get { return UIListBox ? UIListBox.Direction : UIListBox.ListDirection.TopToBottom; }
        set
        {
            if (UIListBox)
            {
                UIListBox.Direction = value;
            }
        }
    }

    public float DecelerationAmount
    {
        get { return UIListBox ? UIListBox.DecelerationAmount : 0f; }
        set
        {
            if (UIListBox)
            {
                UIListBox.DecelerationAmount = value;
            }
        }
    }

    /// <summary>
    /// False keeps the list where it is.
    /// </summary>
    public bool AllowScroll
    {
        get { return _allowScroll; }
        set
        {
            _allowScroll = value;
            if (UIListBox)
            {
                UIListBox.LockScroll = !value;
            }
        }
    }

    public bool AllowAnyScrollPosition
    {
        get { return UIListBox && UIListBox.AllowAnyScrollPosition; }
        set
        {
            if (UIListBox)
            {
                UIListBox.AllowAnyScrollPosition = value;
            }
        }
    }

    /// <summary>
    /// Report items leaving and entering the viewport.
    /// </summary>
    public bool DisableInvisibleItems { get; set; }

    public int ScrollAbsolutePosition
    {
        get { return UIListBox ? UIListBox.ScrollAbsolutePosition : 0; }
    }

    public int MaxScrollAbsolutePosition
    {
        get { return UIListBox ? UIListBox.MaxScrollPosition : 0; }
    }

    /// <summary>
    /// The scroll position as parts of the scrollable length (y from 0 at the top to 1 at the end).
    /// </summary>
    public Vector2 DragAmount
    {
        get
        {
            int max = MaxScrollAbsolutePosition;
            return new Vector2(0, max > 0 ? (float)ScrollAbsolutePosition / max : 0f);
        }
    }

    public void ScrollToPosition(int position)
    {
        if (UIListBox)
        {
            UIListBox.ScrollToPosition(position);
        }
    }

    /// <summary>
    /// Puts the scroll at a part of the scrollable length (see DragAmount).
    /// </summary>
    public void ResetPosition(Vector2 dragAmount)
    {
        ScrollToPosition(Mathf.RoundToInt(dragAmount.y * MaxScrollAbsolutePosition));
    }

    public void ResetPosition()
    {
        ResetPosition(Vector2.zero);
    }

    /// <summary>
    /// Scrolls so the child at the index starts at the top of the viewport.
    /// </summary>
    public void ShowItem(int index)
    {
        if (index < 0 || index >= _itemTops.Count)
        {
            return;
        }
        ScrollToPosition(_itemTops[index]);
    }

    public void SavePosition(string key = "")
    {
        if (Data != null)
        {
            Data.Set(PositionKey + key, ScrollAbsolutePosition);
        }
    }

    /// <summary>
    /// Scrolls to the saved position, if there is one.
    /// </summary>
    public void RestorePosition(string key = "")
    {
        if (Data != null && Data.Contain(PositionKey + key))
        {
            ScrollToPosition(Data.Get<int>(PositionKey + key));
        }
    }

    public void ErasePosition(string key = "")
    {
        if (Data != null)
        {
            Data.Remove(PositionKey + key);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UIListBox.LockScroll = !_allowScroll;
    }

    protected override void UpdateVerticalLayout()
    {
        UIListBox listBox = UIListBox;
        UIWidget widget = UIWidget;
        if (!listBox || !widget)
        {
            return;
        }
        int width = widget.width;
        int viewport = widget.height;
        // The content sits at the list's origin; the items hang from the viewport's top edge.
        ContentTransform.localPosition = new Vector3(0, ContentTransform.localPosition.y, 0);
        Vector3 pivot = Helper.GetWidgetPosition(0, 0, widget);
        int leftX = -Mathf.RoundToInt(pivot.x);
        int topY = -Mathf.RoundToInt(pivot.y);

        _itemTops.Clear();
        int offsetY = 0;
        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            DynamicControl control = _childs[i];
            _itemTops.Add(offsetY);
            if (!control.IsCreated || !control.Visible || !control.WeakVisible)
            {
                control.SetPositionAndRect(10000, 0, -1, -1, false);
                continue;
            }
            if (control.ExcludeFromLayout)
            {
                continue;
            }
            Point size = control.PreferableSize;
            int itemWidth = size.X > 0 ? size.X : width;
            int itemHeight = size.Y > 0 ? size.Y : viewport;
            int x = leftX;
            if (Anchor == HorizontalAnchor.Right)
            {
                x += width - itemWidth;
            }
            else if (Anchor == HorizontalAnchor.Center)
            {
                x += (width - itemWidth) / 2;
            }
            control.SetPositionAndRect(x, topY - offsetY, itemWidth, itemHeight, size.Y == 0 || size.X == 0);
            offsetY += itemHeight;
        }
        listBox.ContentHeight = offsetY;
        UpdateItemsVisibility();
    }

    private void ListBoxScrollPositionChanged(bool byUser)
    {
        UpdateItemsVisibility();
        if (ScrollPositionChanged != null)
        {
            ScrollPositionChanged(byUser, this);
        }
    }

    /// <summary>
    /// With DisableInvisibleItems, reports each item whose overlap with the viewport changed.
    /// </summary>
    private void UpdateItemsVisibility()
    {
        if (!DisableInvisibleItems || !UIListBox || !UIWidget)
        {
            return;
        }
        int viewTop = ScrollAbsolutePosition;
        int viewBottom = viewTop + UIWidget.height;
        for (int i = 0; i < _childs.Count && i < _itemTops.Count; i++)
        {
            DynamicControl control = _childs[i];
            int itemTop = _itemTops[i];
            int itemBottom = i + 1 < _itemTops.Count ? _itemTops[i + 1] : UIListBox.ContentHeight;
            bool visible = itemBottom > viewTop && itemTop < viewBottom;
            bool old;
            if (_itemVisibility.TryGetValue(control, out old) && old == visible)
            {
                continue;
            }
            _itemVisibility[control] = visible;
            if (ItemVisibleChanged != null)
            {
                ItemVisibleChanged(control, visible);
            }
        }
    }

    public override void RemoveChild(DynamicControl control)
    {
        _itemVisibility.Remove(control);
        base.RemoveChild(control);
    }

    public override void Clean()
    {
        if (_listBox)
        {
            _listBox.ScrollPositionChanged -= ListBoxScrollPositionChanged;
        }
        _listBox = null;
        _itemVisibility.Clear();
        _itemTops.Clear();
        base.Clean();
    }
}
