/*
 * A characteristics table row that maps a unit type to its icon sprite name. The constructor
 * passes the current, weak and strong types straight to the base row.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix {
public class BarrackUnitCharacteristicsItem : global::BarrackUnitCharacteristicsItem
{
    public BarrackUnitCharacteristicsItem(UnitType currentId, UnitType weakId = UnitType.Empty, UnitType strengthId = UnitType.Empty)
        : base(currentId, weakId, strengthId)
    {
    }

    protected override string CreateIcon(UnitType unitType)
    {
        switch (unitType)
        {
            case UnitType.Archer:
                return "Archers";
            case UnitType.Cavalry:
                return "Cavalry";
            case UnitType.Infantry:
                return "Infantry";
            case UnitType.Siege:
                return "Siege";
            case UnitType.Scout:
                return "Scout";
            case UnitType.Killer:
                return "Killer";
            // Any other type, including the UnitType.Empty used to pad the shorter column, shows
            // the "Infantry" icon.
            default:
                return "Infantry";
        }
    }
}
}
