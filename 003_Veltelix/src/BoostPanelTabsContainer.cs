/// <summary>
/// Tabs container for the boost panel that defaults to the Boosts/BoostTabsContainer prefab.
/// </summary>
public class BoostPanelTabsContainer : TabsContainer
{
    public BoostPanelTabsContainer(string prefabName = "Boosts/BoostTabsContainer", string buttonPrefabName = null) : base(prefabName, buttonPrefabName)
    {
    }
}
