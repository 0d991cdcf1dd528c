/// <summary>
/// A bar of group tabs without contents: the owner reacts to SelectedTabChanged and shows what
/// belongs to the group.
/// </summary>
public class TabsContainer : DynamicControl
{
    public TabsContainer(string prefabName = "TabsContainer", string buttonPrefabName = null) : base(prefabName)
    {
        _layoutType = LayoutType.Vertical;
        IsFlexibleWidth = true;
        GroupTabs = new TabsGroup(null, buttonPrefabName);
        GroupTabs.SelectedChanged += GroupTabsSelectedChanged;
        AddChild(GroupTabs);
    }

    public event ParameterHandler<int> SelectedTabChanged;

    public TabsGroup GroupTabs { get; private set; }

    public override Point PreferableSize
    {
        get { return new Point(0, GroupTabs.PreferableSize.Y); }
    }

    private void GroupTabsSelectedChanged(int index)
    {
        if (SelectedTabChanged != null)
        {
            SelectedTabChanged(index);
        }
    }
}
