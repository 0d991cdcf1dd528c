/*
 * Declares an empty class, SentinelItemsContent, with no members or behaviour.
 */
using Data;

namespace Assets.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Sentinel.View
{
    public class SentinelItemsContent
    {
    }
}
