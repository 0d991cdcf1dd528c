using System.Collections.Generic;

/// <summary>
/// The row of tab buttons: each tab added gets a button, the buttons share the row's width, and
/// exactly one is selected once there is a tab (the first by default).
/// </summary>
public class TabsGroup : HorizontalLayout
{
    private readonly string _buttonPrefabName;
    private readonly List<TabButton> _buttons = new List<TabButton>();
    private int _selectedTab = -1;

    public TabsGroup(string prefabName = null, string buttonPrefabName = null)
        : base(HorizontalAnchor.Center, string.IsNullOrEmpty(prefabName) ? "LayoutControl" : prefabName)
    {
        _buttonPrefabName = buttonPrefabName;
    }

    /// <summary>
    /// The selected tab changed (the new index).
    /// </summary>
    public event ParameterHandler<int> SelectedChanged;

    public int Count
    {
        get { return _buttons.Count; }
    }

    /// <summary>
    /// The index of the selected tab, -1 without tabs. Setting it selects that tab; an index out
    /// of range is ignored.
    /// </summary>
    public int SelectedTab
    {
        get { return _selectedTab; }
        set
        {
            if (value < 0 || value >= _buttons.Count || value == _selectedTab)
            {
                return;
            }
            _selectedTab = value;
            for (int i = 0; i < _buttons.Count; i++)
            {
                _buttons[i].Selected = i == value;
            }
            if (SelectedChanged != null)
            {
                SelectedChanged(value);
            }
        }
    }

    /// <summary>
    /// Adds a button for a tab; the content is not shown by the row itself.
    /// </summary>
    public TabButton AddTab(DynamicControl content = null, string icon = null, string buttonPrefab = null)
    {
        var button = new TabButton(string.IsNullOrEmpty(buttonPrefab) ? _buttonPrefabName : buttonPrefab);
        button.Icon = icon;
        button.Clicked += ButtonClickedHandler;
        _buttons.Add(button);
        AddChild(button);
        // The first tab is selected without a change: a panel restores its start tab afterwards.
        if (_selectedTab < 0)
        {
            _selectedTab = 0;
            button.Selected = true;
        }
        return button;
    }

    public TabButton GetButton(int index)
    {
        return index >= 0 && index < _buttons.Count ? _buttons[index] : null;
    }

    private void ButtonClickedHandler(TabButton button)
    {
        int index = _buttons.IndexOf(button);
        if (index == _selectedTab)
        {
            return;
        }
        SoundManager.Instance.PlaySoundByName("click_base");
        SelectedTab = index;
    }

    public override void Clean()
    {
        base.Clean();
        _buttons.Clear();
        _selectedTab = -1;
    }
}
