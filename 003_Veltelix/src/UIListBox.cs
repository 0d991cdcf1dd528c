using UnityEngine;

/// <summary>
/// The scrolling list widget of a ListBox: the viewport is this widget's rect, the items sit under
/// the content transform, which moves up by the scroll position. A drag scrolls, a release keeps
/// the speed and slows down by DecelerationAmount a frame.
/// </summary>
public class UIListBox : UIWidget
{
    public enum ListDirection
    {
        TopToBottom,
        BottomToTop
    }

    public const string ContentName = "content";

    /// <summary>
    /// Fires when the position changes; the flag tells whether the user moved it.
    /// </summary>
    public event ParameterHandler<bool> ScrollPositionChanged;

    public ListDirection Direction = ListDirection.TopToBottom;

    /// <summary>
    /// Part of the speed kept each frame after a release.
    /// </summary>
    public float DecelerationAmount = 0.9f;

    /// <summary>
    /// The scroll may go past the ends (for a keyboard or a block under the last item).
    /// </summary>
    public bool AllowAnyScrollPosition;

    /// <summary>
    /// Drags do not move the list.
    /// </summary>
    public bool LockScroll;

    private Transform _content;
    private int _contentHeight;
    private float _position;
    private float _speed;
    private bool _pressed;

    /// <summary>
    /// The transform the items are laid out in.
    /// </summary>
    public Transform Content
    {
        get
        {
            if (!_content)
            {
                _content = transform.Find(ContentName);
                if (!_content)
                {
                    var content = new GameObject(ContentName);
                    content.transform.parent = transform;
                    content.transform.localScale = Vector3.one;
                    content.layer = gameObject.layer;
                    _content = content.transform;
                }
            }
            return _content;
        }
    }

    /// <summary>
    /// Height of all items together, set by the list's layout.
    /// </summary>
    public int ContentHeight
    {
        get { return _contentHeight; }
        set
        {
            _contentHeight = value;
            if (!AllowAnyScrollPosition)
            {
                SetPosition(_position, false);
            }
        }
    }

    /// <summary>
    /// How far the items are scrolled up from the start, in units.
    /// </summary>
    public int ScrollAbsolutePosition
    {
        get { return Mathf.RoundToInt(_position); }
    }

    /// <summary>
    /// The largest position: the part of the content that does not fit the viewport.
    /// </summary>
    public int MaxScrollPosition
    {
        get { return Mathf.Max(0, _contentHeight - height); }
    }

    /// <summary>
    /// True while the list neither moves nor is held.
    /// </summary>
    public bool IsIdle
    {
        get { return !_pressed && _speed == 0f; }
    }

    /// <summary>
    /// Puts a control's object into the list; the list's layout places it (the position is the
    /// ListBox's business, which keeps the order of its children).
    /// </summary>
    public void AddItem(DynamicControl child, int position)
    {
        if (!child.Instance)
        {
            child.InitializeResource();
        }
        if (!child.Instance)
        {
            return;
        }
        Helper.AttachToParent(child.Instance.transform, Content);
        child.Instance.SetActive(true);
    }

    public void ScrollToPosition(int position)
    {
        _speed = 0f;
        SetPosition(position, false);
    }

    public void StopScroll()
    {
        _speed = 0f;
    }

    public void OnPress(bool pressed)
    {
        _pressed = pressed;
    }

    public void OnDrag(Vector2 delta)
    {
        if (LockScroll)
        {
            return;
        }
        // Screen pixels to list units; dragging up (positive y) scrolls forward.
        float value = delta.y / PanelManager.Instance.Scale;
        if (Direction == ListDirection.BottomToTop)
        {
            value = -value;
        }
        _speed = value;
        SetPosition(_position + value, true);
    }

    public void OnScroll(float delta)
    {
        OnDrag(new Vector2(0, -delta * height));
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (_pressed || _speed == 0f)
        {
            return;
        }
        _speed *= DecelerationAmount;
        if (Mathf.Abs(_speed) < 0.5f)
        {
            _speed = 0f;
            return;
        }
        SetPosition(_position + _speed, true);
    }

    private void SetPosition(float position, bool byUser)
    {
        if (!AllowAnyScrollPosition)
        {
            position = Mathf.Clamp(position, 0, MaxScrollPosition);
        }
        Vector3 local = Content.localPosition;
        local.y = Direction == ListDirection.TopToBottom ? position : -position;
        Content.localPosition = local;
        if (Mathf.Approximately(_position, position))
        {
            return;
        }
        _position = position;
        if (!byUser)
        {
            _speed = 0f;
        }
        if (ScrollPositionChanged != null)
        {
            ScrollPositionChanged(byUser);
        }
    }
}
