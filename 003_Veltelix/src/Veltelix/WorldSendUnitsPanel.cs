/*
 * Fits the send-units panel's selected units to march capacity through the base per-percents
 * adjustment, passing the ignored unit id on.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;


namespace Veltelix
{
    public class WorldSendUnitsPanel : global::WorldSendUnitsPanel
    {
        public WorldSendUnitsPanel() : base()
        { }

        protected override void AdjustSelectedUnitsToMaxMarchCapacity(UnitId ignoreId)
        {
            AdjustSelectedUnitsToMaxMarchCapacityPerPercents(ignoreId);
        }
    }
}
