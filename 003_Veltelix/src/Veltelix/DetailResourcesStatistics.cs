/*
 * Builds rows of the per-resource statistics page using NGUI markup. These include header rows for
 * buildings and units, per-building production rows, per-unit upkeep rows, and capacity rows for a
 * building type and for storage. Each cell is wrapped in colour tags of the form [rrggbb]...[-],
 * and values are also wrapped in [b]...[/b].
 */
using System;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix {
public class DetailResourcesStatistics : global::DetailResourcesStatistics
{
    protected override void CreateBuildingItem(StatisticGroupType groupType, DictionaryInfo.BuildingType buildingType)
    {
        // The caption names the level-0 dictionary entry of the building type. The value is the
        // city's bonus of the capacity bonus type that GetBuildingBonusTypeCapacity picks for that
        // building type.
        CreateItemTile(groupType, Language.Stronghold_Statistics_AnyResourse_Screen.Capacity + ": " + Language.Buildings.Name[DataHelper.GetBuildingByType(buildingType, 0).Id], Helper.FormatNumberWithSeparator(DataHelper.GetBuildingBonusType(Data.CityId, buildingType, GetBuildingBonusTypeCapacity(buildingType))), false, false);
    }

    protected override void CreateStorageItem(StatisticGroupType groupType)
    {
        // Works like CreateBuildingItem, but always for Storage, with the bonus type chosen from
        // this page's own Type.
        CreateItemTile(groupType, Language.Stronghold_Statistics_AnyResourse_Screen.Capacity + ": " + Language.Buildings.Name[DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Storage, 0).Id], Helper.FormatNumberWithSeparator(DataHelper.GetBuildingBonusType(Data.CityId, DictionaryInfo.BuildingType.Storage, GetBuildingBonusTypeResourceCapacity(Type))), false, false);
    }

    protected override void CreateResourceBuildingTile(StatisticGroupType groupType)
    {
        // Header rows pass true as the last argument, which the data rows leave at its default.
        CreateBuildingTile(groupType, "[ffe49c]" + Language.Stronghold_Statistics_AnyResourse_Screen.Building + "[-]", "[ffe49c]" + Language.Stronghold_Statistics_AnyResourse_Screen.Production + "[-]", "[ffe49c]" + Language.Stronghold_Statistics_AnyResourse_Screen.Level + "[-]", true);
    }

    protected override void CreateSecondaryBuildingTile(StatisticGroupType groupType, DictionaryInfo.Building building, Data.BuildingData buildingData, float gain)
    {
        // The production value and level are bold and share one colour, while the building name
        // uses the other colour; the unit rows follow the same scheme.
        CreateBuildingTile(groupType, "[dca563]" + Language.Buildings.Name[building.Id] + "[-]", "[ffe49c][b]" + Helper.FormatNumberWithSeparator(gain) + "[/b][-]", "[ffe49c][b]" + buildingData.Level + "[/b][-]");
    }

    protected override void CreateUnitBuildingTile(StatisticGroupType groupType)
    {
        CreateBuildingTile(groupType, "[ffe49c]" + Language.Stronghold_Statistics_AnyResourse_Screen.TypeOfWarriors + "[-]", "[ffe49c]" + Language.Stronghold_Statistics_AnyResourse_Screen.Consumption + "[-]", "[ffe49c]" + Language.Stronghold_Statistics_AnyResourse_Screen.Number + "[-]", true);
    }

    protected override void CreateSecondaryUnitTile(StatisticGroupType groupType, DictionaryInfo.Unit unit, long unitsUpkeep, long count)
    {
        // Upkeep shows as a negative number: a leading minus and the formatted value inside red
        // and bold tags.
        CreateBuildingTile(groupType, "[dca563]" + unit.Name + "[-]", "[b][ff0000]-" + Helper.FormatNumberWithSeparator(unitsUpkeep) + "[-][/b]", "[ffe49c][b]" + Helper.FormatNumberWithSeparator(count) + "[/b][-]");
    }
}
}
