using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Horizontal tab strip that lays children out side by side and snaps the scroll position to whole
/// multiples of _itemSize once the user lets go.
/// </summary>
public class TabsUIListBox : UIWidget
{
    [System.Serializable]
    public enum ListDirection
    {
        LeftToRight
    }
    public TabsUIListBox.ListDirection Direction;

    public float ScrollFactor = 0.25f;          // user input acceleration
    public event ParameterHandler<int> ItemSelected;

    public int ItemSpacing;
    public int LeftMargin;

    List<UIWidget> _childs = new List<UIWidget>();
    int _scrollFrame = -1;

    bool _needRebuild;

    float _scrollAbsolutePosition = 0.0f;   // absolute scroll position
    bool _needScrollRelative;               // whether we need to relatively position
    float _scrollRelative;                  // relative scroll position: [0..1]

    int _scrollItemIndex = 0;
    bool _needScrollToItem = false;

    int _currentPageIndex = 0;              // current page
    bool _needScrollToPageIndex;

    float _scrollFix;                       // bugfix: some situations one may notice content jerking                                         

    /// <summary>
    /// Snap step for auto-alignment and the page size used for _maxScrollPosition; every child is
    /// assumed to be this wide.
    /// </summary>
    float _itemSize = 768.0f;
    /// <summary>
    /// Divisor for the remaining distance: each frame moves one fifth of the gap, so with a gap of
    /// 100 the steps are 20, 16, 12 and so on until the truncated delta reaches zero.
    /// </summary>
    float _scrollAutoSpeed =5; // auto align

    bool _pressed; // whether list is captured by current frame
    Vector2 _lastDelta;
    bool _autoScrollEnabled = true;

    public event ParameterHandler<bool> Pressed;
    public event Parameter2Handler<float, float> Dragged;

    float _selectedItem;
    bool _enabled = true;

    public List<UIWidget> Childs
    {
        // Returns a copy, so callers cannot add or remove entries behind the list's back.
        get { return new List<UIWidget>(_childs); }
    }

    /// <summary>
    /// If anchoring moved or resized the widget, the children must be placed again in the next
    /// update.
    /// </summary>
    protected override void OnAnchor()
    {
        // compare to previous version
        Vector3 beforeCalc = cachedTransform.localPosition;
        int beforeWidth = width, beforeHeight = height;

        base.OnAnchor();

        // if any size so and so where modified, we queue another rebuild
        if (
            beforeCalc != cachedTransform.localPosition ||
            beforeWidth != width ||
            beforeHeight != height
            )
            _needRebuild = true;
    }

    public void ScrollTo(float position)
    {
        position = Mathf.Clamp01(position);
    }

    public void SetEnabled(bool enabled)
    {
        _enabled = enabled;
    }

    /// <summary>
    /// As we always keep position relative to start of container: 0 is first page start, maxScrollPosition - left of 
    /// last page
    /// </summary>
    int _minScrollPosition;
    int _maxScrollPosition;

    /// <summary>
    /// Redraws whole list based on current scroll position - Very usual thing
    /// </summary>
    /// <param name="position"></param>
    public void ScrollToPosition(float position)
    {
        _scrollAbsolutePosition = position;
        _needRebuild = true;
    }

    /// <summary>
    /// Scrolls to given element
    /// </summary>
    /// <param name="index"></param>
    public void ScrollToItem(int index)
    {
        _scrollItemIndex = index;
        _needScrollToItem = true;
        _needRebuild = true;
    }

    /// <summary>
    /// Next page should be fully displayed.
    /// </summary>
    public void NextPage()
    {
        _currentPageIndex++;
        _needScrollToPageIndex = true;
        _needRebuild = true;
    }

    public void PrevPage()
    {
        _currentPageIndex--;
        _needScrollToPageIndex = true;
        _needRebuild = true;
    }

    /// <summary>
    /// An item is appended when beforePosition is -1; any other value is passed to List.Insert and
    /// must lie between 0 and the current count.
    /// </summary>
    public void AddItem(UIWidget item, int beforePosition = -1)
    {
        item.gameObject.transform.parent = transform;
        item.gameObject.transform.localScale = Vector3.one;

        if (beforePosition == -1)
        {
            _childs.Add(item);
        }
        else
        {
            _childs.Insert(beforePosition, item);
        }

        // lets try to reserve scroll from start positon
        if (beforePosition == -1)
        {
            // Appending while scrolled away from the start adds the new width and spacing to the
            // position; at position 0 nothing is added.
            if (_scrollAbsolutePosition > 0)
            {
                _scrollAbsolutePosition += item.width;
                if (_childs.Count > 1)
                    _scrollAbsolutePosition += ItemSpacing;
            }
        }
        else
        {
            // if item recommendet to item going outside world, we leave everything as is
            int size = 0;
            bool can = true;
            // Sums the widths of the items in front of the insert point and stops as soon as that
            // sum passes the current scroll position.
            for (int i = 0; i < beforePosition && i < _childs.Count; ++i)
            {
                size += _childs[i].width;
                if (i > 0)
                    size += ItemSpacing;
                if (size > _scrollAbsolutePosition)
                {
                    can = false;
                    break;
                }
            }
            // The position grows by the item width only, without spacing, and only when the items
            // in front fit within the current scroll.
            if (can)
            {
                _scrollAbsolutePosition += item.width;
            }
        }

        _needRebuild = true;
    }

    public void RemoveItem(int index)
    {
        _needRebuild = true;
    }

    public void OnScroll(float delta)
    {
    }

    /// <summary>
    /// Executes next scroll automatically if list is not moving through dragging (user input)
    /// Theory: current frame (i) steps aside on some path (delta) when user releases mouse button in frame (i-1).
    /// Thus we need to calculate if scroll, or sroll+delta(i-1) is closer to aligned state
    /// </summary>
    void DoAutoScroll()
    {
     
        if (!_autoScrollEnabled)
            return;

        // Direction decides the snap: a last drag above 5 rounds down, one below -5 rounds up, and
        // anything else goes to the nearest page. With _itemSize 768 and current 900, these give
        // 768, 1536 and 768.
        double current = Math.Round(_scrollAbsolutePosition);
        float target = 0; // absolute position we have to scroll to
        float needDelta = 0; // needed delta we have to add

        // get absolute target based on top/bottom/normal
        if (_lastDelta.x > 5)
        {
            target = (int)Math.Floor(current / _itemSize) * _itemSize;
        }
        else if (_lastDelta.x < -5)
        {
            target = (int)Math.Ceiling(current / _itemSize) * _itemSize;
        }
        else
        {
            target = (int)Math.Round(current / _itemSize) * _itemSize;
        }

        // Once aligned, the page under the position is selected, which turns auto-scroll off until
        // the next press.
        if ((int)target == (int)(current))
        {
            SelectItem((int)Math.Round(current / _itemSize));
            return;
        }
        else
        {
            // The difference is cast to int before dividing, so steps are whole-pixel based, and a
            // gap smaller than the divisor still moves by a fraction.
            needDelta = (int)(target - current) / _scrollAutoSpeed;
        }

        // and target should be inside area anyway!
        if (_scrollAbsolutePosition + needDelta > _maxScrollPosition ||
            _scrollAbsolutePosition + needDelta < 0)
            return;

        _scrollAbsolutePosition += needDelta;
        _needRebuild = true;

    }

    public void SelectItem(float i)
    {
        // Selecting the item that is already selected does nothing and raises no event.
        if (_selectedItem == i)
            return;
            
        _autoScrollEnabled = false;
        // Jumps straight to the page start and blocks further auto-scroll until OnPress turns it
        // back on.
        ScrollToPosition(_scrollAbsolutePosition = _itemSize * i);
        _selectedItem = i;
        _needRebuild = true;

        if (ItemSelected != null)
            ItemSelected((int)i);
    }

    /// <summary>
    /// If driven by pressing, we should offment actual frame. If mouse is released, we are starting aount-scroll for 
    /// nearest screen item
    /// </summary>
    /// <param name="pressed"></param>
    public void OnPress(bool pressed)
    {
        _pressed = pressed;
        // Pressing or releasing turns auto-scroll on again, so a release snaps to the nearest
        // page.
        _autoScrollEnabled = true;

        if (Pressed != null)
            Pressed(pressed);
    }

    void ScrollInternall(float delta)
    {
        // reset frame correction if user has changed direction
        if (Mathf.Sign(delta) != Mathf.Sign(_scrollFix))
            _scrollFix = 0;
        // Drag pixels are divided by the panel scale so that movement matches screen distance.
        delta = Mathf.Floor(delta) / PanelManager.Instance.Scale;

        // check plausbility and finish scroll
        if (_scrollAbsolutePosition + delta > _maxScrollPosition ||
            _scrollAbsolutePosition + delta < 0)
            return;

        _scrollAbsolutePosition += delta;
        _needRebuild = true;
    }

    public void OnDrag(Vector2 delta)
    {
        _scrollFrame = Time.frameCount;
        _scrollFix = 0;
        _lastDelta = delta;

        if (Dragged != null)
            Dragged(delta.x, delta.y);

        // For any direction other than the first, the drag sign is flipped.
        if (_enabled)
            ScrollInternall(Direction == 0 ? delta.x : -delta.x);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Auto-scroll runs only in frames with no drag and while nothing is pressed.
        if (_scrollFrame != Time.frameCount && !_pressed)
            DoAutoScroll();

        if (_needRebuild)
            Rebuild();
    }


    // call this to re-order all containers
    void Rebuild()
    {
        _needRebuild = false;
        int contentSize = 0;

        // kill all possible dead references
        for (int i = 0; i < _childs.Count; ++i)
        {
            // Children that have been destroyed are dropped from the list; i is stepped back so
            // the next entry is not skipped.
            if (_childs[i] != null)
            {
                contentSize += _childs[i].width;
            }
            else
            {
                _childs.RemoveAt(i);
                i--;
            }
        }

        // also padding
        if (_childs.Count > 0)
        {
            contentSize += (_childs.Count - 1) * ItemSpacing;
        }

        // if scrolled inside, scroll back to edge
        if (_needScrollToPageIndex)
        {
            _needScrollToPageIndex = false;
            _needScrollRelative = false;
            _needScrollToItem = false;
            // Page requests use the widget width as the page size, not _itemSize.
            _scrollAbsolutePosition = width * _currentPageIndex;
        }
        if (_needScrollToItem)
        {
            _needScrollToPageIndex = false;
            _needScrollRelative = false;
            _needScrollToItem = false;
            // Adds the widths plus spacing of the items in front of _scrollItemIndex to the
            // position, which is reset to zero first.
            _scrollAbsolutePosition = 0;
            int i = _scrollItemIndex - 1, count = _childs.Count - 1, idx;
            for (idx = 0; idx < i && idx < count; idx ++)
            {
                _scrollAbsolutePosition += (int)Direction == 0 ? (_childs[idx].width) : (_childs[count-idx].width);
                _scrollAbsolutePosition += ItemSpacing;
            }
            if (idx < _scrollItemIndex && idx < _childs.Count)
                _scrollAbsolutePosition += (int)Direction == 0 ? (_childs[idx].width) : (_childs[count - idx].width);
        }
        if (_needScrollRelative)
        {
            _needScrollToPageIndex = false;
            _needScrollRelative = false;
            _needScrollToItem = false;
            _scrollAbsolutePosition = (int)(contentSize * _scrollRelative);
        }

        // so at this moment, everything is inside edge maybe. 
        // lets realign it to pages

        _maxScrollPosition = (_childs.Count - 1) * (int)_itemSize;

        if (Direction == 0)
        {
            float scrollPosNeg = -_scrollAbsolutePosition;
            bool spacingNeedHere = false;

            // when arranging items, we have to move first item on absolute zero (we do not know our actual width)
            for (int i = 0; i < _childs.Count; ++i)
            {
                Vector3 pos = _childs[i].transform.localPosition;
                pos.y = LeftMargin;
                // Spacing is applied from the second child onward, so the first child sits exactly
                // at minus the scroll offset.
                pos.x = -scrollPosNeg;

                if (spacingNeedHere)
                    pos.x -= ItemSpacing;

                _childs[i].transform.localPosition = pos;

                scrollPosNeg += _childs[i].width;
                if (spacingNeedHere)
                    scrollPosNeg += ItemSpacing;
               
                spacingNeedHere = true;
            }
        }
        else
        {
            // For the mirrored direction, children are placed leftward starting at the widget's
            // right edge.
            float scrollPosNeg = width + _scrollAbsolutePosition;
            bool spacingNeedHere = false;

            for (int i = 0; i < _childs.Count; ++i)
            {
                Vector3 pos = _childs[i].transform.localPosition;
                pos.y = LeftMargin;
                pos.x = -scrollPosNeg;

                if (spacingNeedHere)
                    pos.x += ItemSpacing;
                pos.x += _childs[i].width;

                _childs[i].transform.localPosition = pos;
                scrollPosNeg -= _childs[i].width;
                if (spacingNeedHere)
                    scrollPosNeg -= ItemSpacing;

                spacingNeedHere = true;
            }
        }

    }

}
