/// <summary>
/// A full-screen layer of the scene (load screen, input blocker, items): while shown it is one of
/// the root context's open panels, which CloseAllOpenedPanels hides.
/// </summary>
public class PanelControl : Control
{
    protected override void Showed()
    {
        base.Showed();
        if (Ngui.gui != null && !Ngui.gui.OpenPanelsList.Contains(this))
        {
            Ngui.gui.OpenPanelsList.Add(this);
        }
    }

    protected override void Hided()
    {
        base.Hided();
        if (Ngui.gui != null)
        {
            Ngui.gui.OpenPanelsList.Remove(this);
        }
    }
}
