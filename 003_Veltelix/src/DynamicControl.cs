using System;
using System.Collections.Generic;
using Data;
using EZData;
using UnityEngine;

public class DynamicControl : Context
{
    public class Request
    {
        public Request()
        {
        }

        public bool IsDone { get; private set; }

        public event ParameterHandler<Request> OnDone;

        public virtual void Done()
        {
            // Done is idempotent: OnDone fires at most once per request.
            if (IsDone)
                return;

            IsDone = true;
            if (OnDone != null)
                OnDone(this);
        }
    }

    public const string DefaultResourcePath = "GUI/Dynamics";
    public const string DefaultPrefabPath = "Controls";
    private static System.Reflection.BindingFlags _methodSearchFlags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.FlattenHierarchy;

    protected struct UIWParameter
    {
        public UIWidget Widget;
        public int Depth;
        public bool IgnoreBounds;
    }

    private struct UIPParameter
    {
        public UIPanel Panel;
        public int Depth;
    }
    #region public Fields
    /// <summary>
    /// Occurs when visible changed.
    /// </summary>
    public event ParameterHandler<DynamicControl> OnVisibleChanged;
    #endregion

    #region private Fields
    /// <summary>
    /// The instance widget.
    /// </summary>
    private UIWidget _instanceWidget;
    /// <summary>
    /// The instance panel.
    /// </summary>
    private UIPanel _instancePanel;
    /// <summary>
    /// The content transform widget.
    /// </summary>
    private UIWidget _contentTransformWidget;
    /// <summary>
    /// The content transform panel.
    /// </summary>
    private UIPanel _contentTransformPanel;
    /// <summary>
    /// The depth.
    /// </summary>
    protected int _depth;
    /// <summary>
    /// The native widgets.
    /// </summary>
    protected readonly List<UIWParameter> _nativeWidgets = new List<UIWParameter>();
    /// <summary>
    /// The native panels.
    /// </summary>
    private readonly List<UIPParameter> _nativePanels = new List<UIPParameter>();
    /// <summary>
    /// The depth of all Childrens
    /// </summary>
    protected int _childrenDepth = 10;

    /// <summary>
    /// The parent UIPanel
    /// </summary>
    private UIPanel _parentUIPanel;
    /// <summary>
    /// Время последнего обновления Per Second
    /// </summary>
    private float _perSecondTimer;
    /// <summary>
    /// Виджеты и панели, у которых обновляются Anchors контрола.
    /// </summary>
    private List<UIRect> _anchorHelperList = new List<UIRect>();
    /// <summary>
    /// The _visible.
    /// </summary>
    protected bool _visible = true;
    /// <summary>
    /// The _fullscreen.
    /// </summary>
    private bool _fullscreen;
    /// <summary>
    /// The _layout type.
    /// </summary>
    protected LayoutType _layoutType = LayoutType.Vertical;
    /// <summary>
    /// The _childs.
    /// </summary>
    protected readonly List<DynamicControl> _childs = new List<DynamicControl>();
    /// <summary>
    /// The _requests.
    /// </summary>
    private readonly List<Request> _requests = new List<Request>();
    /// <summary>
    /// The image loader.
    /// </summary>
    private readonly DynamicImageLoader _imageLoader;
    /// <summary>
    /// The _preferable size controller.
    /// </summary>
    protected PreferableSizeController _preferableSizeController;

    #endregion
    public DynamicControl(string prefabName = null)
    {
        WeakVisible = true;
        RequireContextBinding = true;
        PrefabName = !string.IsNullOrEmpty(prefabName) ? prefabName : "EmptyControl";

        _imageLoader = new DynamicImageLoader(() => UniqueName);
        // The control subscribes to the manager's frame events only when a subclass overrides the
        // hook, so plain controls add no per-frame cost. Clean always unsubscribes all three
        // events, which is harmless when nothing was added.
        if(HasMethodInDerivedClass("FrameUpdate"))
            PanelManager.Instance.FrameUpdate += FrameUpdate;
        if (HasMethodInDerivedClass("FrameLateUpdate"))
            PanelManager.Instance.FrameLateUpdate += FrameLateUpdate;

        if (HasMethodInDerivedClass("PerSecondUpdate"))
            PanelManager.Instance.FrameUpdate += CheckPerSecondUpdate;

    }

    #region Public Properties
    /// <summary>
    /// Gets the content transform.
    /// </summary>
    public virtual Transform ContentTransform
    {
        get { return Instance ? Instance.transform : null; }
    }
    /// <summary>
    /// Gets the UIWidget.
    /// </summary>
    public UIWidget UIWidget
    {
        get
        {
            if (!_instanceWidget && Instance)
                _instanceWidget = Instance.GetComponent<UIWidget>();
            return _instanceWidget;
        }
    }
    /// <summary>
    /// Gets the UIPanel.
    /// </summary>
    public UIPanel UIPanel
    {
        get
        {
            if (!_instancePanel && Instance)
                _instancePanel = Instance.GetComponent<UIPanel>();

            return _instancePanel;
        }
    }
    /// <summary>
    /// Gets the widget of Content Transform.
    /// </summary>
    public UIWidget ContentTransformWidget
    {
        get
        {
            if (!_contentTransformWidget && ContentTransform)
                _contentTransformWidget = ContentTransform.GetComponent<UIWidget>();
            return _contentTransformWidget;
        }
    }
    /// <summary>
    /// Gets the panel of Content Transform.
    /// </summary>
    protected UIPanel ContentTransformPanel
    {
        get
        {
            if (!_contentTransformPanel && ContentTransform)
                _contentTransformPanel = ContentTransform.GetComponent<UIPanel>();
            return _contentTransformPanel;
        }
    }
    /// <summary>
    /// Контрол обновляется?
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is updating; otherwise, <c>false</c>.
    /// </value>
    public bool IsUpdating { get; protected set; }
    /// <summary>
    /// The resource path.
    /// </summary>
    protected virtual string PrefabPath
    {
        get { return DefaultPrefabPath; }
    }
    /// <summary>
    /// The name of Prefab in Resources.
    /// </summary>
    public string PrefabName { get; protected set; }
    /// <summary>
    /// The resource path.
    /// </summary>
    protected string ResourcePath
    {
        get { return string.Format("{0}/{1}/{2}", DefaultResourcePath, PrefabPath, PrefabName); }
    }
    /// <summary>
    /// Gets the parent.
    /// </summary>
    public DynamicControl Parent { get; private set; }
    /// <summary>
    /// Gets the panel.
    /// </summary>
    public GameObject Instance { get; private set; }
    /// <summary>
    /// Gets the parent panel.
    /// </summary>
    public DynamicPanel ParentPanel
    {
        get
        {
            if (this is DynamicPanel)
                return (DynamicPanel)this;
            return Parent != null ? Parent.ParentPanel : null;
        }
    }

    /// <summary>
    /// Gets the parent scroll box.
    /// </summary>
    public ListBox ParentScroll
    {
        get
        {
            if (this is ListBox)
                return (ListBox)this;
            return Parent != null ? Parent.ParentScroll : null;
        }
    }

    /// <summary>
    /// Gets or sets the panel caption.
    /// </summary>
    public string PanelCaption
    {
        get
        {
            var panel = ParentPanel as CaptionPanel;
            return panel != null ? panel.Caption : null;
        }
        set
        {
            var panel = ParentPanel as CaptionPanel;
            if (panel == null)
                return;
            panel.Caption = value;
        }
    }

    /// <summary>
    /// This is true when there is no owning panel, so detached controls are treated as if they were
    /// being cleaned.
    /// </summary>
    public bool IsPanelCleaning { get { return ParentPanel == null || ParentPanel.IsCleaning; } }

    /// <summary>
    /// Gets the childs.
    /// </summary>
    public int ChildCount { get { return _childs.Count; } }

    /// <summary>
    /// Gets or sets the parent UI panel.
    /// </summary>
    public UIPanel ParentUIPanel
    {
        get
        {
            if (this is DynamicPanel)
                return null;
            // The lookup is cached. The search starts above Instance, so a control whose root has
            // a UIPanel does not return its own panel.
            if (!_parentUIPanel && Instance)
            {
                Transform parentTransform = Instance.transform.parent;
                _parentUIPanel = parentTransform ? parentTransform.GetComponentInParent<UIPanel>() : null;
            }
            return _parentUIPanel;
        }
    }

    /// <summary>
    /// Gets the data.
    /// </summary>
    public virtual PanelData Data { get { return Parent != null ? Parent.Data : null; } }
    public T GetData<T>(string data)
    {
        return Data == null ? default(T) : Data.Get<T>(data);
    }
    #endregion

    /// <summary>
    /// Gets or sets a value indicating that the control was changed visible by ParentPanel.
    /// </summary>
    public bool WeakVisible { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="DynamicControl"/> is visible.
    /// </summary>
    /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
    public virtual bool Visible
    {
        get
        {
            return _visible;
        }
        set
        {
            if (_visible == value)
                return;
            _visible = value;
            // Setting Visible to true makes WeakVisible true even if an ancestor is hidden.
            SetWeakVisible(_visible);
            VisibleChanged();
            if (Parent != null)
                Parent.Update();
        }
    }
    /// <summary>
    /// Проверяет, что контрол открыт или закрыт у Parent.
    /// </summary>
    /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
    public virtual void SetWeakVisible(bool visible)
    {
        WeakVisible = visible;
        for (int i = 0; i < _nativeWidgets.Count; i++)
        {
            UIWParameter nwInfo = _nativeWidgets[i];
            // A hidden control's widgets are excluded from rect and bounds. Visible widgets go
            // back to the ignore flag captured from the prefab.
            nwInfo.Widget.mIgnoreRect = !visible || nwInfo.IgnoreBounds;
        }
        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            DynamicControl control = _childs[i];
            // A child counts as weakly visible only when both its ancestors and the child itself
            // are visible.
            control.SetWeakVisible(visible && control.Visible);
        }
    }

    /// <summary>
    /// Gets the visible childs count.
    /// </summary>
    public virtual int VisibleChildsCount
    {
        get
        {
            int count = 0;
            for (int i = 0, cnt = _childs.Count; i < cnt; i++)
            {
                if (_childs[i].Visible)
                    count++;
            }
            return count;
        }
    }
    /// <summary>
    /// If true, Panel already created
    /// </summary>
    public bool IsCreated { get; protected set; }
    /// <summary>
    /// If true, control re-creates every update
    /// </summary>
    public bool AlwaysRecreate { get; set; }
    /// <summary>
    /// Gets the unique name.
    /// </summary>
    public string UniqueName
    {
        get
        {
            if (Instance == null)
                return null;
            // The name is a dotted path of instance names from the top ancestor, for example a
            // panel named P with child C gives "P.C". It is null until the instance exists, and an
            // ancestor without an instance adds an empty segment.
            return Parent != null ? Parent.UniqueName + "." + Instance.name : Instance.name;
        }
    }
    /// <summary>
    /// Верхний отступ дочерних контролов
    /// </summary>
    public int ChildsTopPadding { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="DynamicControl"/> is fullscreen.
    /// </summary>
    /// <value><c>true</c> if fullscreen; otherwise, <c>false</c>.</value>
    public bool Fullscreen
    {
        get { return _fullscreen; }
        set
        {
            if (_fullscreen == value)
                return;
            _fullscreen = value;
            FullscreenChanged();
            if (Parent != null)
                Parent.Update();
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is update lock.
    /// </summary>
    public bool IsUpdateLocked
    {
        get
        {
            var parent = ParentPanel;
            return parent != null && parent.IsUpdateLocked;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="DynamicControl"/> is flexible width.
    /// False - менять ширину нельзя. !IgnoreBounds
    /// True - можно положить ширину в зависимости от контента. IgnoreBounds
    /// </summary>
    /// <value><c>true</c> if this instance is flexible width; otherwise, <c>false</c>.</value>
    public bool IsFlexibleWidth { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="DynamicControl"/> is flexible height.
    /// </summary>
    /// <value><c>true</c> if this instance is flexible height; otherwise, <c>false</c>.</value>
    public bool IsFlexibleHeight { get; set; }

    public PreferableSizeController PreferableSizeController
    {
        get { return _preferableSizeController; }
        set { _preferableSizeController = value; }
    }
    /// <summary>
    /// Gets the preferable size.
    /// </summary>
    /// <value>The size of the preferable.</value>
    public virtual Point PreferableSize
    {
        get
        {
            if (!Instance)
                return new Point();
            if (_preferableSizeController != null)
                return _preferableSizeController.GetSize(this);
            // When both axes are flexible the size is (0,0), meaning that the layout decides both
            // axes.
            if (IsFlexibleWidth && IsFlexibleHeight)
                return new Point();

            // An inactive instance has no meaningful widget bounds, so the root widget's declared
            // size is used instead.
            if (!Instance.activeInHierarchy && UIWidget)
                return new Point(IsFlexibleWidth ? 0 : UIWidget.width, IsFlexibleHeight ? 0 : UIWidget.height);

            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(Instance.transform);
            return new Point(Mathf.RoundToInt(IsFlexibleWidth ? 0 : bounds.size.x), Mathf.RoundToInt(IsFlexibleHeight ? 0 : bounds.size.y));
        }
    }

    /// <summary>
    /// Occurs when the control is cleaned.
    /// </summary>
    public event EmptyHandler Cleaned;

    /// <summary>
    /// Occurs when prefab create for this control and UIPanel.onChangeRect says that change.
    /// This situation not guaranteed (only if you change rect).
    /// </summary>
    public event EmptyHandler RectChangedEvent;

    public int IndexInParent
    {
        get
        {
            if (Parent == null)
                return -1;

            for (int i = 0; i < Parent.ChildCount; i++)
            {
                DynamicControl child = Parent.GetChild(i);
                if (child != this)
                    continue;
                return i;
            }
            return -1;
        }
    }

    /// <summary>
    /// For the first child, or a detached control, the index -1 or -2 falls outside GetChild's
    /// range, which returns null.
    /// </summary>
    public DynamicControl PrevSibling { get { return Parent != null ? Parent.GetChild(IndexInParent - 1) : null; } }
    public DynamicControl NextSibling
    {
        get
        {
            int childIndex = IndexInParent;
            return childIndex != -1 ? Parent.GetChild(childIndex + 1) : null;
        }
    }

    /// <summary>
    /// Исключен из лайаута, т.е. assigned в лайаут класса managed.
    /// </summary>
    public bool ExcludeFromLayout { get; protected set; }

    public bool RequireContextBinding { get; protected set; }

    private bool HasMethodInDerivedClass(string methodName)
    {
        // A method counts as overridden when its most-derived declaration is not in
        // DynamicControl. GetMethod throws if more than one non-public overload has this name.
        Type declaringType = GetType().GetMethod(methodName, _methodSearchFlags).DeclaringType;
        return declaringType != typeof(DynamicControl);
    }

    public string GetClassName()
    {
        return GetType().Name;
    }

    #region Public Methods
    /// <summary>
    /// Clean this instance.
    /// </summary>
    public virtual void Clean()
    {
        // cleaning of this control
        if (Cleaned != null)
            Cleaned();
        Cleaned = null;

        IsCreated = false;

        // stoping handles of this control
        PanelManager.Instance.FrameUpdate -= FrameUpdate;
        PanelManager.Instance.FrameLateUpdate -= FrameLateUpdate;
        PanelManager.Instance.FrameUpdate -= CheckPerSecondUpdate;

        // clean childs
        for (int i = _childs.Count - 1; i >= 0; i--)
        {
            _childs[i].Clean();
            if (_childs.Count > i)
            {
                CoreBase.LogError("{0} by index {1} not removed from Parent {2} on clean", _childs[i].GetType(), i, GetType());
                _childs.RemoveAt(i);
            }
        }

        _anchorHelperList.Clear();

        // remove from parent
        DynamicControl parent = Parent;
        // Clean removes the control from its parent before destroying the instance. The parent is
        // relaid out only when its panel is not being cleaned, which avoids cascading layouts
        // during a panel teardown.
        if (parent != null)
        {
            parent.RemoveChild(this);

            // если один из родителе находится в состоянии очистки, не надо обновлять контрол
            // также не обновляем панель
            if (!parent.IsPanelCleaning)
                parent.Update();
        }

        // stop using widget!
        for (int i = 0; i < _nativeWidgets.Count; i++)
            _nativeWidgets[i].Widget.mIgnoreRect = true;
        _nativeWidgets.Clear();
        _nativePanels.Clear();

        _preferableSizeController = null;

        // destroy instance
        if (Instance)
            UnityEngine.Object.Destroy(Instance);
        Instance = null;

        CleanTextures();
        CleanRequests();
    }
    #region Layout
    /// <summary>
    /// Sets the position and rect.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <param name="w">The w.</param>
    /// <param name="h">The h.</param>
    public virtual void SetPositionAndRect(int x, int y, int w, int h, bool update = true)
    {
        UIWidget widget = UIWidget;
        if (!widget)
            return;

        // A negative width or height leaves that dimension unchanged; off-screen parking relies on
        // this.
        if (w >= 0)
            widget.width = w;
        if (h >= 0)
            widget.height = h;

        widget.transform.localPosition = Helper.GetWidgetPosition(x, y, widget);

        RectChanged();

        if (update)
            UpdateInternal();
    }
    /// <summary>
    /// Sets the size of the rect.
    /// </summary>
    /// <param name="w">The width.</param>
    /// <param name="h">The height.</param>
    public void SetRect(int w, int h)
    {
        UIWidget widget = UIWidget;
        if (!widget)
            return;

        // In SetRect, negative values also keep the current dimension. Layout runs again only
        // while the control is Visible.
        if (w < 0)
            w = widget.width;
        if (h < 0)
            h = widget.height;

        widget.width = w;
        widget.height = h;

        RectChanged();

        if (Visible)
            UpdateInternal();
    }
    #endregion

    #region Childs
    public T AddChild<T>() where T : DynamicControl, new()
    {
        T control = new T();
        AddChild<T>(control);
        return control;
    }
    public T AddChild<T>(T control, DynamicControl beforeControl) where T : DynamicControl
    {
        AddChild(control, beforeControl == null ? -1 : _childs.IndexOf(beforeControl));
        return control;
    }
    public virtual T AddChild<T>(T control, int beforePosition = -1) where T : DynamicControl
    {
        if (control == null)
            return null;
        // Attaching a control first removes it from its old parent, so a control is never in two
        // child lists.
        if (control.Parent != null)
            control.Parent.RemoveChild(control);
        if (beforePosition < 0)
            _childs.Add(control);
        else
            _childs.Insert(beforePosition, control);
        control.SetParent(this);
        return control;
    }
    public void RemoveChild(int index)
    {
        RemoveChild(GetChild(index));
    }
    public virtual void RemoveChild(DynamicControl control)
    {
        if (control == null)
            return;

        // проверить лист детей и удалить
        // проверить у ребенка
        if (_childs.Remove(control))
            control.SetParent(null);
        // если ошибка - удалили 2 раза
        else
            CoreBase.LogError("Can't remove child: {0}.Parent != {1}", control.GetType(), GetType());
    }
    public DynamicControl GetChild(int index)
    {
        if (index < 0 || index >= _childs.Count)
            return null;
        return _childs[index];
    }
    public int GetChildsCount<T>() where T : DynamicControl
    {
        int count = 0;
        for (int i = 0; i < _childs.Count; i++)
        {
            if (_childs[i] is T)
                count++;
        }
        return count;
    }
    public T GetChild<T>() where T : DynamicControl
    {
        List<T> list = GetChilds<T>();
        return list.Count > 0 ? list[0] : null;
    }
    public List<T> GetChilds<T>() where T : DynamicControl
    {
        return GetChilds<T>(false);
    }
    public List<T> GetChilds<T>(bool recursive) where T : DynamicControl
    {
        List<T> list = new List<T>();
        for (int i = 0; i < _childs.Count; i++)
        {
            DynamicControl child = _childs[i];
            if (recursive)
            {
                List<T> recChilds = child.GetChilds<T>(true);
                if (recChilds.Count > 0)
                    list.AddRange(recChilds);
            }
            T childRes = child as T;
            if (childRes == null)
                continue;
            list.Add(childRes);
        }
        return list;
    }
    public void CleanChilds()
    {
        while (_childs.Count > 0)
        {
            DynamicControl child = _childs[0];
            RemoveChild(child);
            child.Clean();
        }
    }
    /// <summary>
    /// Sorting of Childs
    /// </summary>
    /// <param name="comparison">The comparison.</param>
    public virtual void SortChilds(Comparison<DynamicControl> comparison)
    {
        _childs.Sort(comparison);
        // Update On sort changed!
        Update();
    }
    public virtual void SetChildPosition(DynamicControl child, int index)
    {
        int prevIndex = _childs.IndexOf(child);
        if (prevIndex == -1)
        {
            // When the child is new to the list, it is inserted without SetParent, so its Parent
            // and instance stay unchanged.
            _childs.Insert(index, child);
        }
        else
        {
            if (index == prevIndex)
                return;
            _childs.Remove(child);
            _childs.Insert(index, child);
        }
        Update();
    }
    /// <summary>
    /// Gets the child.
    /// </summary>
    /// <returns>The child.</returns>
    public T FindChild<T>() where T : DynamicControl
    {
        // Search in DirectChildren
        for (int i = 0; i < _childs.Count; i++)
        {
            T foundControl = _childs[i] as T;
            if (foundControl != null)
                return foundControl;
        }

        // Didn't find :(
        return null;
    }
    #endregion
    public virtual void LockUpdate(bool lockIt = true)
    {
        DynamicPanel parent = ParentPanel;
        if (parent != null)
            parent.LockUpdate(lockIt);
    }
    /// <summary>
    /// Обработчик для пула.
    /// </summary>
    public virtual void Pooled()
    {
        CleanTextures();
        SetWeakVisible(true);
    }

    /// <summary>
    /// Обработчик для пула.
    /// </summary>
    public virtual void Unpooled()
    {

    }
    /// <summary>
    /// Создает Instance по префабу.
    /// </summary>
    public void InitializeResource()
    {
        if (Instance)
            return;
        GameObject resource = PoolManager.Instance.GetResource<GameObject>(ResourcePath);
        if (!resource)
            resource = Resources.Load<GameObject>(ResourcePath);
        if (resource == null)
        {
            CoreBase.LogError("Failed to load resource: {0}", ResourcePath);
            return;
        }

        InstantiateResource(resource);
    }
    private void InstantiateResource(GameObject resource)
    {
        Instance = UnityEngine.Object.Instantiate<GameObject>(resource);
        if (Instance == null)
            return;

        Instance.name = GetType().ToString();
        // A blank resource (there are no prefabs in this build) is given the prefab's plainest form.
        PrefabPlaceholder.Complete(Instance, PrefabName, this);
        _preferableSizeController = Instance.GetComponent<PreferableSizeController>();
        FindPanelsAndWidgets();
        if (!RequireContextBinding)
            return;
        var dataContext = Instance.AddComponent<NguiItemDataContext>();
        dataContext.SetContext(this);
    }
    /// <summary>
    /// Ищет виджеты и запоминает какие используются.
    /// Также запоминает значения ignoreBounds.
    /// </summary>
    private void FindPanelsAndWidgets()
    {
        foreach (UIWidget widget in Instance.GetComponentsInChildren<UIWidget>(true))
        {
            // The original depths and ignore flags are captured once here. Depth updates add
            // offsets to these values, and visibility changes restore the flags.
            _nativeWidgets.Add(new UIWParameter { Widget = widget, Depth = widget.depth, IgnoreBounds = widget.mIgnoreRect });
        }

        foreach (UIPanel panel in Instance.GetComponentsInChildren<UIPanel>(true))
        {
            _nativePanels.Add(new UIPParameter { Panel = panel, Depth = panel.depth });
        }
    }
    /// <summary>
    /// Creates the controls. If override performs custom operations before all subscribed handlers.
    /// </summary>
    protected virtual void CreateControls()
    {
    }
    /// <summary>
    /// Resets this instance.
    /// </summary>
    protected virtual void Reset()
    {
        foreach (DynamicControl child in _childs)
        {
            child.Reset();
        }
    }
    /// <summary>
    /// Updates this instance.
    /// </summary>
    public void Update()
    {
        var isPanel = this is DynamicPanel;
        if (!isPanel && Parent == null)
            return;

        if (!IsCreated || Instance == null)
            return;

        if (!Instance.activeInHierarchy)
            return;

        if (!Visible && !isPanel)
            return;

        if (IsUpdating)
            return;

        // When the checks above pass, ParentPanel is not null: either this control is a panel, or
        // its Parent chain must lead to one. A control whose chain has no DynamicPanel would throw
        // here.
        if (!ParentPanel.AllowUpdate || ParentPanel.IsUpdateLocked)
            return;

        if (CoreBase.Params.IsDebugVerbose && Application.isEditor)
        {
            var panel = this as DynamicPanel;
            if (panel != null)
                CoreBase.LogWarning("Update panel");
        }

        // IsUpdating is set before the control and depth pass so that a re-entrant Update from a
        // child, for example through Visible or Fullscreen setters, returns early. It is cleared
        // before UpdateInternal, which uses the same flag as its own guard.
        IsUpdating = true;

        UpdateControls();
        UpdateDepth();

        IsUpdating = false;
        // Anchors and layout run after depth. SetPositionAndRect and SetRect call UpdateInternal
        // directly, so a resize goes through layout without the visibility and lock checks in
        // Update.
        UpdateInternal();
    }
    private void UpdateInternal()
    {
        var isPanel = this is DynamicPanel;
        if (!isPanel && Parent == null)
            return;

        if (!IsCreated || Instance == null)
            return;

        if (IsUpdating)
            return;

        IsUpdating = true;

        UpdateAnchors();
        UpdateLayout();

        PostUpdateLayout();

        IsUpdating = false;
    }
    protected void UpdateAnchors()
    {
        // The list of anchored rects is built once and then cached; Clean clears it. The list is
        // gathered from ContentTransform up to Instance and then reversed, so outer rects update
        // their anchors before inner ones.
        if (_anchorHelperList.Count == 0)
        {
            Transform trans = ContentTransform;
            if (trans == null)
                return;

            while (true)
            {
                UIWidget tWidget = trans.GetComponent<UIWidget>();
                if (tWidget)
                    _anchorHelperList.Add(tWidget);

                UIPanel tPanel = trans.GetComponent<UIPanel>();
                if (tPanel)
                    _anchorHelperList.Add(tPanel);

                // The walk stops at Instance, or at the scene root if ContentTransform is not
                // below Instance.
                if (trans == Instance.transform)
                    break;
                trans = trans.parent;
                if (!trans)
                    break;
            }
            _anchorHelperList.Reverse();
        }

        for (int i = 0; i < _anchorHelperList.Count; i++)
        {
            UIRect prect = _anchorHelperList[i];
            prect.ResetAnchors();
            prect.UpdateAnchors();
        }

        for (int i = 0; i < _nativeWidgets.Count; i++)
        {
            UIWParameter nwInfo = _nativeWidgets[i];
            if (!nwInfo.Widget.mAnchorsCached)
                nwInfo.Widget.ResetAnchors();
        }

        for (int i = 0; i < _nativePanels.Count; i++)
        {
            UIPParameter npInfo = _nativePanels[i];
            if (!npInfo.Panel.mAnchorsCached)
                npInfo.Panel.ResetAnchors();
        }
    }
    /// <summary>
    /// Updates the controls. ctor don't call this fields, DON"T OVERRIDE METHOD. Override CreateControls() instead
    /// </summary>
    protected virtual void UpdateControls()
    {
        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
            _childs[i].UpdateControls();
    }
    #endregion

    #region Private Methods
    private void SetParent(DynamicControl parent)
    {
        // When the new parent has no content transform, and always on removal, the instance is
        // moved under the pool root instead of being destroyed.
        Parent = parent;
        Transform parentTransform = Parent != null ? Parent.ContentTransform : null;
        if (!parentTransform)
        {
            if (Instance)
                Instance.transform.parent = PoolManager.Instance.Root;
            return;
        }

        // The prefab is instantiated and CreateControls runs only on the first attach. Later
        // re-attachments call Reset, and only when the owning panel has already been created.
        var allowCreate = Parent != null && !IsCreated;
        if (allowCreate)
            InitializeResource();

        if (!Instance)
            return;

        Helper.AttachToParent(Instance.transform, parentTransform);

        // Instance is activated only after it is parented, so it becomes active under the new
        // hierarchy.
        Instance.SetActive(true);

        if (Parent != null && !IsCreated)
        {
            CreateControls();
            IsCreated = true;
        }
        else
        {
            var panel = ParentPanel;
            if (panel != null && panel.IsCreated)
                Reset();
        }

        // Children are re-attached recursively. This creates them lazily once this control has an
        // instance to host them.
        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
            _childs[i].SetParent(this);
    }
    #endregion

    #region Events
    /// <summary>
    /// Frames the update.
    /// </summary>
    protected virtual void FrameUpdate()
    {
    }
    /// <summary>
    /// Frames the late update.
    /// </summary>
    protected virtual void FrameLateUpdate()
    {
    }
    protected virtual void FullscreenChanged()
    {
    }
    protected virtual void VisibleChanged()
    {
        if (OnVisibleChanged != null)
            OnVisibleChanged(this);
    }
    /// <summary>
    /// Event for Anchors.
    /// </summary>
    protected virtual void RectChanged()
    {
        if (RectChangedEvent != null)
            RectChangedEvent();
    }
    #endregion

    #region Optimization
    public void AddChildsToPool<T>() where T : DynamicControl
    {
        for (int i = ChildCount - 1; i >= 0; i--)
        {
            var control = GetChild(i) as T;
            if (control == null)
                continue;
            // Children are iterated from last to first, in case pooling removes a child from this
            // list.
            PoolManager.Instance.AddControl(control, 60);
        }
    }
    #endregion

    #region PerSecondUpdate
    protected virtual void PerSecondUpdate()
    {
    }
    private void CheckPerSecondUpdate()
    {
        float timerOffset = 0f;
        var panel = this as DynamicPanel;
        if (panel != null)
            timerOffset = panel.PerSecondTimerOffset;
        else
            timerOffset = GetPerSecondTimerOffset();

        float realTime = Time.realtimeSinceStartup + timerOffset;
        // The timer fires once at least one second of real, unscaled time has passed, plus the
        // panel offset. Storing the current time and not adding 1 lets the phase drift by up to
        // one frame per tick. _perSecondTimer starts at 0, so the first tick comes on the first
        // frame at least 1 second after startup.
        if (realTime - _perSecondTimer >= 1)
        {
            _perSecondTimer = realTime;
            PerSecondUpdate();
        }
    }
    protected virtual float GetPerSecondTimerOffset()
    {
        DynamicPanel parent = ParentPanel;
        return parent != null ? parent.PerSecondTimerOffset : 0f;
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Finds the game object.
    /// </summary>
    /// <returns>The game object.</returns>
    /// <param name="name">Name.</param>
    public Transform Find(string name)
    {
        return Instance ? Instance.transform.Find(name) : null;
    }

    public GameObject FindGameObject(string name)
    {
        Transform t = Find(name);
        return t ? t.gameObject : null;
    }
    /// <summary>
    /// Finds the and get component.
    /// </summary>
    /// <returns>The and get component.</returns>
    /// <param name="name">Name.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public T FindAndGetComponent<T>(string name) where T : Component
    {
        Transform getChild = Find(name);
        return getChild ? getChild.GetComponent<T>() : null;
    }
    /// <summary>
    /// Finds the and get component in children.
    /// </summary>
    /// <returns>The and get component in children.</returns>
    /// <param name="name">Name.</param>
    /// <param name="includeInactive">If set to <c>true</c> include inactive.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public T FindAndGetComponentInChildren<T>(string name, bool includeInactive = false) where T : Component
    {
        Transform getChild = Find(name);
        return getChild ? getChild.GetComponentInChildren<T>(includeInactive) : null;
    }
    /// <summary>
    /// Finds the and get components in children.
    /// </summary>
    /// <returns>The and get components in children.</returns>
    /// <param name="name">Name.</param>
    /// <param name="includeInactive">If set to <c>true</c> include inactive.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public T[] FindAndGetComponentsInChildren<T>(string name, bool includeInactive = false) where T : Component
    {
        Transform getChild = Find(name);
        return getChild ? getChild.GetComponentsInChildren<T>(includeInactive) : new T[0];
    }
    /// <summary>
    /// Finds the parent.
    /// </summary>
    /// <returns>The parent.</returns>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public T FindParent<T>() where T : DynamicControl
    {
        DynamicControl child = this;
        while (true)
        {
            DynamicControl parent = child.Parent;
            if (parent == null)
                return null;
            var uiElement = parent as T;
            if (uiElement != null)
            {
                return uiElement;
            }
            child = parent;
        }
    }
    protected internal void SetImageFromResource(Property<Texture2D> property, string path, bool now = false, bool customPath = false)
    {
        _imageLoader.SetImageFromResource(property, path, now, customPath);
    }
    protected internal void SetImage(Property property, string path, bool unloadImmediately = false)
    {
        _imageLoader.SetImage(property, path, unloadImmediately);
    }
    protected void SetImageCallback(EZData.Property property, string path, UnityEngine.Object resource, bool unloadImmediately)
    {
        _imageLoader.SetImageCallback(property, path, resource, unloadImmediately);
    }
    protected void CleanTextures()
    {
        _imageLoader.CleanTextures();
    }
    #endregion

    #region Depth
    private int UpdatePanelDepth()
    {
        UIPanel parentPanel = ParentUIPanel;
        int panelDepth = 10;
        var panel = this as DynamicPanel;
        if (panel != null)
        {
            // Поверх всех панелей
            if (panel.Topmost)
            {
                // A topmost panel uses a fixed base depth of 2000 so that it draws above panels
                // stacked by sibling order.
                panelDepth = 2000;
            }
            else
            {
                panelDepth = 10;
                // A non-topmost panel is stacked 10 above the previous sibling panel's depth, so
                // panels opened later draw on top.
                DynamicPanel prevSiblingPanel = PanelManager.Instance.GetPrevSiblingPanel(panel);
                if (prevSiblingPanel != null)
                    panelDepth += prevSiblingPanel.UIPanel.depth;
            }
        }
        else if (parentPanel)
        {
            panelDepth = parentPanel.depth + 1;
        }

        for (int i = 0; i < _nativePanels.Count; i++)
        {
            UIPParameter npInfo = _nativePanels[i];
            // Each native panel keeps its depth relative to the prefab. For example, panelDepth
            // 10, a prefab depth of 2 and _depth 0 give 12. The stored Depth is the original
            // value, so calling this again does not accumulate.
            npInfo.Panel.depth = panelDepth + npInfo.Depth + _depth;
        }

        return panelDepth;
    }

    protected virtual void UpdateControlsDepth()
    {
        int widgetDepth = 0;
        if (this.UIWidget != null)
            widgetDepth = this.UIWidget.depth;

        for (int i = 0; i < _nativeWidgets.Count; i++)
        {
            UIWParameter wnInfo = _nativeWidgets[i];
            // The control's own root widget is skipped. Its depth is set by the parent in
            // UpdateChildsDepth and acts as the base for the other widgets.
            if (wnInfo.Widget == this.UIWidget)
                continue;
            wnInfo.Widget.depth = widgetDepth + wnInfo.Depth + _depth;
        }
    }

    private void UpdateChildsDepth(int panelDepth)
    {
        int widgetDepth = 0;
        if (this.UIWidget != null)
            widgetDepth = this.UIWidget.depth;

        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            DynamicControl control = _childs[i];
            if (control.UIWidget)
            {
                // Every child root widget gets the same base depth, which is _childrenDepth (10 by
                // default) above this control's widget. A fullscreen child is raised by a further
                // 200 so that it covers its siblings.
                control.UIWidget.depth = widgetDepth + _childrenDepth + _depth;
                if (control.Fullscreen)
                {
                    control.UIWidget.depth += 200;
                }
            }
            else if (control.UIPanel)
            {
                // A child without a root widget but with a root panel takes the panel depth
                // returned by UpdatePanelDepth.
                control.UIPanel.depth = panelDepth + _depth;
            }
            control.UpdateDepth();
        }
    }

    /// <summary>
    /// Обновляет глубину панелей у дочерних.
    /// </summary>
    private void UpdateDepth()
    {
        // Depth is skipped while the owning panel is being cleaned, and also when there is no
        // panel, because IsPanelCleaning is true when ParentPanel is null.
        if (!IsCreated || Instance == null || IsPanelCleaning)
            return;
        int panelDepth = UpdatePanelDepth();
        UpdateControlsDepth();
        UpdateChildsDepth(panelDepth);
    }
    #endregion

    #region Layout
    /// <summary>
    /// Updates the layout.
    /// </summary>
    private void UpdateLayout()
    {
        if (!IsCreated || Instance == null)
            return;
        if (_childs.Count == 0)
            return;
        if (!ContentTransform)
            return;

        if (_layoutType == LayoutType.None)
            UpdateNoneLayout();
        else if (_layoutType == LayoutType.Horizontal)
            UpdateHorizontalLayout();
        else
            UpdateVerticalLayout();
    }

    protected virtual void PostUpdateLayout()
    {
        // Update child 
        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            DynamicControl control = _childs[i];
            // PostUpdateLayout calls CustomUpdateLayout only on children that are excluded from
            // the layout. Those children are skipped by the row and column passes and must
            // position themselves here.
            if (!control.IsCreated || !control.Visible || control.Fullscreen || !control.WeakVisible)
                continue;
            if (!control.ExcludeFromLayout)
                continue;

            control.CustomUpdateLayout();
        }
    }
    protected virtual void CustomUpdateLayout()
    {
    }

    protected virtual void UpdateNoneLayout()
    {
        // Используем PreferableSize для взятия размера контента
        UIWidget ctWidget = ContentTransformWidget;
        UIPanel ctPanel = ContentTransformPanel;
        if (!ctWidget && !ctPanel)
            return;

        int ctWidth = ctWidget ? ctWidget.width : (int)ctPanel.width;
        int ctHeight = ctWidget ? ctWidget.height : (int)ctPanel.height;

        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            DynamicControl control = _childs[i];
            // Контрол не подходит по условиям: пропускаем его
            if (!control.IsCreated || !control.Visible || control.Fullscreen || !control.WeakVisible)
                continue;

            // Sizing runs twice, because PreferableSize may change once the first SetRect has
            // resized the control.
            for (int j = 0; j < 2; j++)
            {
                Point preferableSize = control.PreferableSize;
                // A zero size on either axis means "flexible", so that axis fills the content
                // transform.
                if (preferableSize.X == 0)
                    preferableSize.X = ctWidth;
                if (preferableSize.Y == 0)
                    preferableSize.Y = ctHeight;

                control.SetRect(preferableSize.X, preferableSize.Y);
            }
        }
    }

    protected virtual void UpdateHorizontalLayout()
    {
        UIWidget ctWidget = ContentTransformWidget;
        UIPanel ctPanel = ContentTransformPanel;
        if (!ctWidget && !ctPanel)
            return;

        int ctWidth = ctWidget ? ctWidget.width : (int)ctPanel.width;
        int ctHeight = ctWidget ? ctWidget.height : (int)ctPanel.height;

        // Подсчитаем размер окна и количество расширяемых контролов
        int flexWidthCount = 0;
        int staticWidth = 0;

        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            DynamicControl control =  _childs[i];
            if (!control.IsCreated || !control.Visible || control.Fullscreen || !control.WeakVisible)
                continue;
            if (control.ExcludeFromLayout)
                continue;

            Point preferableSize = control.PreferableSize;
            // фиксированная ширина
            if (preferableSize.X > 0)
            {
                int height = preferableSize.Y > 0 ? preferableSize.Y : ctHeight;
                control.SetPositionAndRect(0, 0, preferableSize.X, height);

                // ReSharper disable AccessToModifiedClosure
                preferableSize = control.PreferableSize;
                staticWidth += preferableSize.X;
                // ReSharper restore AccessToModifiedClosure
            }
            else
            {
                flexWidthCount++;
            }
        }
        int flexWidth = ctWidth - staticWidth;

        if (flexWidth <= 0 && flexWidthCount > 0)
        {
            CoreBase.LogVerbose("Control have layout problem: {0}", this);
        }

        // The width of one item
        int flexWidthItem = flexWidthCount > 0 ? flexWidth / flexWidthCount : 0;
        int flexWidthItemReal = staticWidth + (flexWidthCount * flexWidthItem);
        int offsetX = 0;

        // Начало всех контролов на форме
        if (ctWidget)
        {
            if (Helper.IsLeftAnchor(ctWidget))
                offsetX = 0;
            else if (Helper.IsRightAnchor(ctWidget))
                offsetX = -flexWidthItemReal;
            else
                offsetX = -(flexWidthItemReal / 2);
        }

        // Set layout
        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            DynamicControl control = _childs[i];
            Point preferableSize = control.PreferableSize;

            // In the horizontal layout, width comes from flexWidth / flexWidthCount with integer
            // division. For example, 100 split over 3 gives 33 each, and flexWidthItemReal is 99,
            // not 100.
            int newWidth = preferableSize.X > 0 ? preferableSize.X : flexWidthItem;
            int height = preferableSize.Y > 0 ? preferableSize.Y : ctHeight;

            // Спрятать контрол, если не нужно обновлять или ctTransform открыт
            if (!control.IsCreated || !control.Visible || !control.WeakVisible)
            {
                // уводим за пределы видимой области
                control.SetPositionAndRect(10000, 0, -1, -1);
            }
            else
            {
                if (control.ExcludeFromLayout)
                    continue;

                if (control.Fullscreen && ctWidget)
                {
                    // Если Fullscreen, то найдем координаты UIRoot в виде ctTransform и установим ShareBack размером
                    Vector3 pos = PanelManager.Instance.PanelsRoot.TransformPoint(-384f, 0f, 0f);
                    pos = ctWidget.transform.InverseTransformPoint(pos);
                    control.SetPositionAndRect((int)pos.x, (int)pos.y, 768, (int)(Screen.height / PanelManager.Instance.Scale));
                }
                else
                {
                    // Найдем y контрола в ctTransform, относительно якорей
                    int offsetY = 0;
                    if (ctWidget)
                    {
                        if (Helper.IsBottomAnchor(ctWidget))
                            offsetY += height;
                        else if (!Helper.IsTopAnchor(ctWidget))
                            offsetY += height / 2;
                    }

                    // The final argument re-runs the child's own layout only for flexible-width
                    // children, whose width has just been decided.
                    control.SetPositionAndRect(offsetX, offsetY, newWidth, height, preferableSize.X == 0);
                    // ReSharper disable once AccessToModifiedClosure
                    offsetX += newWidth;
                }
            }
        }
    }

    protected virtual void UpdateVerticalLayout()
    {
        UIWidget ctWidget = ContentTransformWidget;
        UIPanel ctPanel = ContentTransformPanel;
        if (!ctWidget && !ctPanel)
            return;

        int ctWidth = ctWidget ? ctWidget.width : (int)ctPanel.width;
        int ctHeight = ctWidget ? ctWidget.height : (int)ctPanel.height;

        // Подсчитаем размер окна и количество расширяемых контролов
        int flexHeightCount = 0;
        int staticHeight = 0;
        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            DynamicControl control = _childs[i];
            if (!control.IsCreated || !control.Visible || control.Fullscreen || !control.WeakVisible)
                continue;
            if (control.ExcludeFromLayout)
                continue;

            Point preferableSize = control.PreferableSize;
            // фиксированная высота
            if (preferableSize.Y > 0)
            {
                int width = preferableSize.X > 0 ? preferableSize.X : ctWidth;
                control.SetPositionAndRect(0, 0, width, preferableSize.Y);

                // ReSharper disable AccessToModifiedClosure
                preferableSize = control.PreferableSize;
                staticHeight += preferableSize.Y;
                // ReSharper restore AccessToModifiedClosure
            }
            else
            {
                flexHeightCount++;
            }
        }
        // ChildsTopPadding is taken from the space left for flexible rows. It is also subtracted
        // from offsetY below, so the first child starts that far down from the top.
        int flexHeight = ctHeight - staticHeight - ChildsTopPadding;

        // A negative or zero flexHeight is only logged. Flexible rows then get a zero or negative
        // height share, which SetPositionAndRect ignores, because it skips any size below 0.
        if (flexHeight <= 0 && flexHeightCount > 0)
        {
            CoreBase.LogVerbose("Control have layout problem: {0}", this);
        }

        // The height of one item
        int flexHeightItem = flexHeightCount > 0 ? flexHeight / flexHeightCount : 0;
        int flexHeightItemReal = staticHeight + (flexHeightCount * flexHeightItem);
        int offsetY = 0;

        // Начало всех контролов на форме
        if (ctWidget)
        {
            if (Helper.IsTopAnchor(ctWidget))
                offsetY = 0;
            else if (Helper.IsBottomAnchor(ctWidget))
                offsetY = flexHeightItemReal;
            else
                offsetY = flexHeightItemReal / 2;
        }

        offsetY -= ChildsTopPadding;

        // Set layout
        for (int i = 0, cnt = _childs.Count; i < cnt; i++)
        {
            DynamicControl control = _childs[i];
            Point preferableSize = control.PreferableSize;

            int width = preferableSize.X > 0 ? preferableSize.X : ctWidth;
            // Flexible rows all get flexHeight / flexHeightCount with integer division, so any
            // remainder stays unused; for example a flexHeight of 100 split over 3 rows gives 33
            // each, leaving 1 pixel below the last row.
            int newHeight = preferableSize.Y > 0 ? preferableSize.Y : flexHeightItem;

            // Спрятать контрол, если не нужно обновлять или ctTransform открыт
            if (!control.IsCreated || !control.Visible || !control.WeakVisible)
            {
                // A hidden or not-yet-created child that is flexible in height is still sized to
                // the whole flexible height, not to a single share; -1 leaves its height
                // unchanged.
                newHeight = control.IsFlexibleHeight ? flexHeight : -1;

                // уводим за пределы видимой области
                if (!control.Visible || !control.IsCreated)
                    control.SetPositionAndRect(10000, 0, -1, newHeight);
            }
            else
            {
                if (control.ExcludeFromLayout)
                    continue;

                if (control.Fullscreen && ctWidget)
                {
                    // Если Fullscreen, то найдем координаты UIRoot в виде ctTransform и установим ShareBack размером
                    Vector3 pos = PanelManager.Instance.PanelsRoot.TransformPoint(-384f, 0f, 0f);
                    pos = ctWidget.transform.InverseTransformPoint(pos);
                    control.SetPositionAndRect((int)pos.x, (int)pos.y, 768, (int)(Screen.height / PanelManager.Instance.Scale));
                }
                else
                {
                    // Найдем x контрола в ctTransform, относительно якорей
                    int offsetX = 0;
                    if (ctWidget)
                    {
                        if (Helper.IsRightAnchor(ctWidget))
                            offsetX -= width;
                        else if (!Helper.IsLeftAnchor(ctWidget))
                            offsetX -= width / 2;
                    }
                    else
                    {
                        offsetX -= width / 2;
                    }

                    // Only flexible-height children trigger their own layout pass here, because
                    // fixed-height children were already sized and laid out in the first pass.
                    control.SetPositionAndRect(offsetX, offsetY, width, newHeight, preferableSize.Y == 0);
                    // ReSharper disable once AccessToModifiedClosure
                    offsetY -= newHeight;
                }
            }
        }
    }
    #endregion

    #region Request API
    public void AddRequest(Request request)
    {
        // A request that is already done is not tracked, because its OnDone would never fire again
        // to remove it.
        if (request.IsDone)
            return;
        _requests.Add(request);
        request.OnDone += RemoveRequest;
    }
    private void RemoveRequest(Request request)
    {
        _requests.Remove(request);
    }
    private void CleanRequests()
    {
        // Each request is unsubscribed before Done is called, so RemoveRequest does not change the
        // list during this loop. Done on a request that is already finished does nothing.
        for (int i = 0; i < _requests.Count; i++)
        {
            _requests[i].OnDone -= RemoveRequest;
            _requests[i].Done();
        }
        _requests.Clear();
    }
    public void RequestUserStatistic(int userId, ParameterHandler<UserStatistic> response)
    {
        AddRequest(new UserStatisticRequest(userId, response));
    }
    public void RequestUserStatistic(UserData user, ParameterHandler<UserStatistic> response)
    {
        if (user == null)
            return;

        AddRequest(new UserStatisticRequest(user.Id, response));
    }
    #endregion
}
