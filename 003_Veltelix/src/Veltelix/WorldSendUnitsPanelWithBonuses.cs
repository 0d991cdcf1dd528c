/*
 * Fits the bonus send-units panel's selected units to march capacity through the base per-percents
 * adjustment, passing the ignored unit id on.
 */
using Data;
using Veltelix;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;


namespace Veltelix
{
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
