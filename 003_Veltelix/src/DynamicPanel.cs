using System;
using UnityEngine;

/// <summary>
/// A top-level control opened by PanelManager: it has no parent control, is built on the panels
/// root with its PanelData, lays itself out over the game panel rect and owns the update lock of
/// the controls inside it.
/// </summary>
public class DynamicPanel : DynamicControl
{
    private PanelData _data;
    private int _lockCount;

    protected ControlTweener _tweener;

    /// <summary>
    /// Fires when the open tween has finished (at once when there is none).
    /// </summary>
    public event EmptyHandler OpenTweenDone;

    /// <summary>
    /// Fires when the close tween has finished.
    /// </summary>
    public event EmptyHandler CloseTweenDone;

    /// <summary>
    /// Fires when PanelManager has shown the panel.
    /// </summary>
    public event EmptyHandler Opened;

    public DynamicPanel(string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "EmptyPanel" : prefabName)
    {
        // A panel stays hidden from its creation until PanelManager shows it.
        _visible = false;
        AllowUpdate = true;
        // Panels opened one after another tick their per-second updates at slightly different
        // moments of the second.
        PerSecondTimerOffset = (_offsetCounter++ % 10) / 10f;
    }

    private static int _offsetCounter;

    protected override string PrefabPath
    {
        get { return "Panels"; }
    }

    public override PanelData Data
    {
        get { return _data; }
    }

    /// <summary>
    /// Set by PanelManager while the panel is being closed.
    /// </summary>
    public bool IsCleaning { get; set; }

    /// <summary>
    /// Drawn above every panel that is not topmost.
    /// </summary>
    public bool Topmost { get; set; }

    /// <summary>
    /// The place of the panel in the order of opening.
    /// </summary>
    public int OrderIndex { get; set; }

    /// <summary>
    /// Keeps the panel built while another full panel covers it.
    /// </summary>
    public bool DontCleanPanel { get; set; }

    /// <summary>
    /// False stops every layout pass of the panel and its controls.
    /// </summary>
    public bool AllowUpdate { get; set; }

    public float PerSecondTimerOffset { get; private set; }

    public new bool IsUpdateLocked
    {
        get { return _lockCount > 0; }
    }

    /// <summary>
    /// Nested: each lock needs its unlock; the last unlock runs the update that was held back.
    /// </summary>
    public override void LockUpdate(bool lockIt = true)
    {
        if (lockIt)
        {
            _lockCount++;
            return;
        }
        if (_lockCount == 0)
        {
            return;
        }
        _lockCount--;
        if (_lockCount == 0 && IsCreated)
        {
            Update();
        }
    }

    /// <summary>
    /// Builds the panel with new data.
    /// </summary>
    public void Create(PanelData data)
    {
        _data = data;
        Create();
    }

    /// <summary>
    /// Builds the panel (again) with the data it has: instance, controls, position and layout.
    /// </summary>
    public void Create()
    {
        if (IsCreated)
        {
            return;
        }
        if (_data == null)
        {
            _data = new PanelData();
        }
        IsCleaning = false;
        InitializeResource();
        if (!Instance)
        {
            return;
        }
        // A panel prefab's root is a UIPanel.
        if (!UIPanel)
        {
            Instance.AddComponent<UIPanel>();
        }
        Helper.AttachToParent(Instance.transform, PanelManager.Instance.PanelsRoot);
        Instance.SetActive(true);
        UIPanel.alpha = _visible ? 1f : 0f;

        _lockCount = 0;
        LockUpdate(true);
        CreateControls();
        IsCreated = true;
        UpdatePosition();
        LockUpdate(false);
    }

    /// <summary>
    /// Places the panel over the game panel rect (below the top panel) and lays it out.
    /// </summary>
    protected void UpdatePosition()
    {
        Rect rect = PanelManager.Instance.GamePanelRect;
        SetPositionAndRect((int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
    }

    /// <summary>
    /// x is the middle and y the top of the rect, in the panels root (0 at the screen top). A side
    /// of PreferableSize that is set replaces the given one.
    /// </summary>
    public override void SetPositionAndRect(int x, int y, int w, int h, bool update = true)
    {
        if (!Instance)
        {
            return;
        }
        Point size = PreferableSize;
        if (size.X > 0)
        {
            w = size.X;
        }
        if (size.Y > 0)
        {
            h = size.Y;
        }
        if (UIWidget)
        {
            // The root widget's top left corner goes to the rect's.
            base.SetPositionAndRect(x - w / 2, y, w, h, false);
        }
        else
        {
            Instance.transform.localPosition = new Vector3(x, y, 0);
        }
        UIPanel panel = UIPanel;
        if (panel)
        {
            Vector3 local = Instance.transform.localPosition;
            panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
            panel.baseClipRegion = new Vector4(x - local.x, y - h / 2f - local.y, w, h);
        }
        if (update && IsCreated)
        {
            Update();
        }
    }

    public override Point PreferableSize
    {
        get { return new Point(); }
    }

    protected override void VisibleChanged()
    {
        if (UIPanel)
        {
            UIPanel.alpha = _visible ? 1f : 0f;
        }
        base.VisibleChanged();
        if (_visible && IsCreated)
        {
            Update();
        }
    }

    /// <summary>
    /// Called on a back press; true keeps the panel open (the panel handled the press itself).
    /// </summary>
    public virtual bool Back()
    {
        return false;
    }

    public override void Clean()
    {
        if (_tweener != null)
        {
            _tweener.Stop();
        }
        _tweener = null;
        _lockCount = 0;
        _visible = false;
        base.Clean();
    }

    public void FireOpened()
    {
        if (Opened != null)
        {
            Opened();
        }
    }

    /// <summary>
    /// Plays the show animation; a plain panel has none and is done at once.
    /// </summary>
    public virtual void OpenTween(Action<DynamicControl> action = null, bool immidiately = false)
    {
        if (action != null)
        {
            action(this);
        }
        FireOpenTweenDone();
    }

    /// <summary>
    /// Plays the hide animation; a plain panel has none and is done at once.
    /// </summary>
    public virtual void CloseTween(Action<DynamicControl> action)
    {
        if (action != null)
        {
            action(this);
        }
        FireCloseTweenDone();
    }

    protected void FireOpenTweenDone()
    {
        if (OpenTweenDone != null)
        {
            OpenTweenDone();
        }
    }

    protected void FireCloseTweenDone()
    {
        if (CloseTweenDone != null)
        {
            CloseTweenDone();
        }
    }
}
