using Builders;
using Data;
using Veltelix;
using Veltelix.Common.Scripts;
using Braredex.Vikings.Server.API.Controllers;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Notifications;
using UnityEngine;
using WorldMapData;


namespace Veltelix
{
    /// <summary>
    /// Reduces selected units to march capacity by percentage, leaving ignoreId as it is.
    /// </summary>
    public class WorldSendAssaultPanel : global::WorldSendAssaultPanel
    {
        public WorldSendAssaultPanel() : base()
        {
        }

        protected override void AdjustSelectedUnitsToMaxMarchCapacity(UnitId ignoreId)
        {
            AdjustSelectedUnitsToMaxMarchCapacityPerPercents(ignoreId);
        }
    }
}
