/*
 * Panel that becomes visible through Open and adds nothing to the base Showed.
 */
using UnityEngine;

public class ItemsPanel : PanelControl
{
    protected override void Showed()
    {
		base.Showed ();
    }

    public void Open()
    {
        Visible = true;
    }
}
