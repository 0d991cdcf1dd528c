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
    /// Bonus variant of the send-units panel, adjusting by percentage as the others do.
    /// </summary>
    public class WorldSendUnitsPanelWithBonuses : global::WorldSendUnitsPanelWithBonuses
    {
        public WorldSendUnitsPanelWithBonuses() : base()
        {
        }

        protected override void AdjustSelectedUnitsToMaxMarchCapacity( UnitId ignoreId )
        {
            AdjustSelectedUnitsToMaxMarchCapacityPerPercents( ignoreId );
        }
    }
}
