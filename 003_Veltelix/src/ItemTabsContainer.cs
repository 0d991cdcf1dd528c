/// <summary>
/// Tab strip for the item store; its constructor adds five group tabs in fixed order (treasure,
/// resources, boost, bonus and military), each with its icon and localized caption.
/// </summary>
public class ItemTabsContainer : TabsContainer
{
    public ItemTabsContainer()
    {
        GroupTabs.AddTab(icon: TabButtonIcons.Treasure).Text = Language.Items_Store_Dialog.Tab_Treasure;
        GroupTabs.AddTab(icon: TabButtonIcons.Resources).Text = Language.Items_Store_Dialog.Tab_Resource;
        GroupTabs.AddTab(icon: TabButtonIcons.SpeedUp).Text = Language.Items_Store_Dialog.Tab_Boost;
        GroupTabs.AddTab(icon: TabButtonIcons.Bonus).Text = Language.Items_Store_Dialog.Tab_Bonus;
        GroupTabs.AddTab(icon: TabButtonIcons.Army).Text = Language.Items_Store_Dialog.Tab_Military;
    }
}
