/*
 * A power statistics tab that uses the "icon_02_power" sprite for the max power label. Where the
 * base asks for horizontal spacing, it adds a spacing control built with (100, 10).
 */
using UnityEngine;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;



namespace Veltelix {
public class PowerStatisticTab : global::PowerStatisticTab
{
    protected override string GetMaxPowerLabelIcon()
    {
        return "icon_02_power";
    }

    protected override void AddSpacing(HorizontalLayout layout)
    {
        layout.AddChild<SpacingControl>(new SpacingControl(100, 10));
    }
}
}
