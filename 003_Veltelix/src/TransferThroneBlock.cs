/// <summary>
/// Prefab-bound block whose transfer click opens the transfer panel for the current world location.
/// </summary>
public class TransferThroneBlock : DynamicControl
{
    public TransferThroneBlock() : base("WorldThrone/TransferThroneBlock")
    {
    }

    public void TransferClicked()
    {
        PanelManager.ShowTransferThronePanel(Data.WorldLocation);
    }
}
