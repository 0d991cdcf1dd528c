/*
 * Builds one UnitsImproveData per entry of an event's "uim" array, keyed by unit type. A later
 * entry of the same type replaces the earlier one, and a missing array leaves the map empty.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class UnitsImprovesEventData {
    public UnitsImprovesEventData(Server.SocketEventData data) {
        Improves = new Dictionary<UnitType, UnitsImproveData>(EnumComparer.UnitType);

        var unitsData = data.GetArray("uim");
        if (unitsData == null)
            return;

        foreach (var rawData in unitsData) {
            var unit = new UnitsImproveData(rawData);
            Improves[unit.UnitType] = unit;
        }
    }

    public Dictionary<UnitType, UnitsImproveData> Improves { get; private set; }
}
