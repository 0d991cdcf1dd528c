/// <summary>
/// Event data holding the PanelControl it was constructed with; it is read-only from outside.
/// </summary>
public class PanelControlEventArgs : System.EventArgs
{
    public PanelControlEventArgs(PanelControl panel)
    {
        Panel = panel;
    }

    public PanelControl Panel { get; private set; }
}
