/*
 * A list entry for a unit type that shows how many of that unit the player has, counting those
 * inside and outside the city.
 */
namespace Veltelix {
public class BarrackUnitListItem : global::BarrackUnitListItem
{
    public BarrackUnitListItem(DictionaryInfo.Unit unit)
        : base(unit)
    {
    }

    protected override void UpdateUnitsCount()
    {
        base.UpdateUnitsCount();
        var unit = DataHelper.GetUnitById(Unit.Id, Data.CityId);
        // A city with no record of this unit counts as 0 before the out-of-city units are added;
        // for example, 40 at home and 15 away show as 55.
        long count = (unit != null) ? unit.Count : 0;
        count += DataHelper.GetOutOfCityUnitCount(Unit.Id, Data.CityId);
        YouHaveValue = Language.BuildingInfo.YouHave + Helper.FormatNumberWithSeparator(count);
    }

    protected override void UpdateUnitLock()
    {
        base.UpdateUnitLock();
    }
}
}
