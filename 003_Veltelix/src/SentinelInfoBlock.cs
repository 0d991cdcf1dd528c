/// <summary>
/// An info block that, when clicked, opens the building info panel whose type the IoC resolver
/// supplies.
/// </summary>
public class SentinelInfoBlock : BaseBlock
{
    public SentinelInfoBlock()
        : base("BuildingsPanel/Sentinel/InfoTab/SentinelInfoBlock")
    {
    }

    public void Click()
    {
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<SentinelBuildingInfoPanel>(), null, -1f);
    }
}
