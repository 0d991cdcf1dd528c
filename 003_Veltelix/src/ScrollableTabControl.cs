/// <summary>
/// Tabs whose button row may hold more buttons than fit; the alliance tab has its own button.
/// </summary>
public class ScrollableTabControl : TabControl
{
    public const string AllianceTabButtonPrefab = "AlliancePanel/AllianceTabButton";

    public ScrollableTabControl(string buttonPrefabName = null, string tabsPrefabName = null, string prefabName = null)
        : base(buttonPrefabName, tabsPrefabName, prefabName)
    {
    }

    /// <summary>
    /// Adds a tab with the alliance button unless another button prefab is given.
    /// </summary>
    public TabButton AddAllianceTab(DynamicControl tab, string spriteIcon = null, string tabPrefab = null)
    {
        return AddTab(tab, spriteIcon, string.IsNullOrEmpty(tabPrefab) ? AllianceTabButtonPrefab : tabPrefab);
    }
}
