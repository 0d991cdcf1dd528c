/*
 * Castle military unit statistics that use the localized Offense text as the attack caption.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix {
public class UnitsMilitaryDetailStatistics : Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.UnitsMilitaryDetailStatistics
{
    protected override string GetAttackCaptionText()
    {
        return Language.NewStrongholdStatistics.Offense;
    }
}
}
