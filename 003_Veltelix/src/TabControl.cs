using System.Collections.Generic;

/// <summary>
/// Tabs: a row of tab buttons on top and, under it, the content of the selected tab filling the
/// rest; the other tabs' contents are hidden. Changed fires when another tab is selected.
/// </summary>
public class TabControl : DynamicControl
{
    private readonly TabsGroup _tabs;
    private readonly List<DynamicControl> _contents = new List<DynamicControl>();

    public TabControl(string buttonPrefabName = null, string tabsPrefabName = null, string prefabName = null)
        : base(prefabName)
    {
        _layoutType = LayoutType.Vertical;
        IsFlexibleWidth = true;
        IsFlexibleHeight = true;
        _tabs = new TabsGroup(tabsPrefabName, buttonPrefabName);
        _tabs.SelectedChanged += SelectedChangedHandler;
        AddChild(_tabs);
    }

    public event EmptyHandler Changed;

    /// <summary>
    /// The selected tab, -1 without tabs.
    /// </summary>
    public int SelectedIndex
    {
        get { return _tabs.SelectedTab; }
    }

    /// <summary>
    /// The selected tab's content, null without tabs.
    /// </summary>
    public DynamicControl SelectedContent
    {
        get { return SelectedIndex >= 0 ? _contents[SelectedIndex] : null; }
    }

    public int TabsCount
    {
        get { return _tabs.Count; }
    }

    /// <summary>
    /// Adds a tab with its content (which may be null) and returns its button. The first tab is
    /// selected.
    /// </summary>
    public virtual TabButton AddTab(DynamicControl tab, string spriteIcon = null, string tabPrefab = null)
    {
        _contents.Add(tab);
        if (tab != null)
        {
            tab.Visible = false;
            AddChild(tab);
        }
        TabButton button = _tabs.AddTab(tab, spriteIcon, tabPrefab);
        UpdateContentsVisibility();
        return button;
    }

    public TabButton GetTabButton(int index)
    {
        return _tabs.GetButton(index);
    }

    /// <summary>
    /// Selects a tab; with playSound the click sound plays. An index out of range is ignored.
    /// </summary>
    public void SetSelectedIndex(int index, bool playSound = true)
    {
        if (index < 0 || index >= _tabs.Count || index == SelectedIndex)
        {
            return;
        }
        if (playSound)
        {
            SoundManager.Instance.PlaySoundByName("click_base");
        }
        _tabs.SelectedTab = index;
    }

    /// <summary>
    /// Shows or hides the row of buttons.
    /// </summary>
    public void SetTabsVisibility(bool visible)
    {
        _tabs.Visible = visible;
    }

    /// <summary>
    /// Shows the selected content again and lays the control out.
    /// </summary>
    public void UpdateView()
    {
        UpdateContentsVisibility();
        Update();
    }

    private void SelectedChangedHandler(int index)
    {
        UpdateContentsVisibility();
        Update();
        if (Changed != null)
        {
            Changed();
        }
    }

    private void UpdateContentsVisibility()
    {
        int selected = SelectedIndex;
        for (int i = 0; i < _contents.Count; i++)
        {
            DynamicControl content = _contents[i];
            if (content != null && content.Parent == this)
            {
                content.Visible = i == selected;
            }
        }
    }

    public override void Clean()
    {
        _contents.Clear();
        base.Clean();
    }
}
