/*
 * Button control whose Click raises Clicked and does nothing when no handler is attached.
 */
using UnityEngine;
using EZData;

public class ReinforceSendBackButton : DynamicControl
{
    public event EmptyHandler Clicked;

    public ReinforceSendBackButton() : base("BuildingsPanel/CommandCenter/Garrison/SendBackButton") { }

    public void Click()
    {
        if (Clicked != null)
        {
            Clicked();
        }
    }
}
