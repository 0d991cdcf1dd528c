using Assets.Scripts.NGUIScripts.Dynamic.Controls.Base;
using Data;
using DynamicPanelInfs;
using GameHelpers;
using ObjectsPlacer.View.Controls.Squares.Base;

namespace Assets.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Sentinel.View
{
    /// <summary>
    /// Has no members.
    /// </summary>
    public class SentinelItemsContent
    {
    }
}
