/*
 * Builds the looted-resources statistics page. For each of food, wood, metal, stone and silver, it
 * adds a separator tile titled with the resource name, then five item tiles. Each item tile pairs
 * a StatisticType with a caption made by inserting the resource's localized name into one of five
 * shared templates, so only the statistic types and the name change between resources. The rows
 * come in the same order every time: produced, spent, produced in the player's city, produced in
 * resource locations, and stolen from other players' cities.
 */
using Braredex.Vikings.Server.API;

namespace Veltelix {
public class DetailOtherGrabResourcesStatistics : global::DetailOtherGrabResourcesStatistics
{
    /// <summary>
    /// Food section: the separator uses the common Food label, while the captions use the
    /// statistics screen's own Food word.
    /// </summary>
    protected override void CreateFoodStatistics(StatisticGroupType groupType)
    {
        CreateSeparatorTile(groupType, Language.Common.Food);
        // Captions come from StringFormat. With a template of the form "{0} produced" and a Food
        // word "Food", the caption would read "Food produced".
        CreateItemTile(groupType, StatisticType.UniversityRateFood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Produced, Language.Stronghold_Statistics_Looted_Screen.Food));
        CreateItemTile(groupType, StatisticType.UniversityLossFood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Spent, Language.Stronghold_Statistics_Looted_Screen.Food));
        CreateItemTile(groupType, StatisticType.UniversityBornOwnerFood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedInPlayersCity, Language.Stronghold_Statistics_Looted_Screen.Food));
        CreateItemTile(groupType, StatisticType.UniversityBornResourceFood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedResourceInResourceLocations, Language.Stronghold_Statistics_Looted_Screen.Food));
        CreateItemTile(groupType, StatisticType.UniversityStealFood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.StolenFromCitiesOfOtherPlayers, Language.Stronghold_Statistics_Looted_Screen.Food));
    }

    /// <summary>
    /// Wood section, built in the same five-row order as food, using the Wood statistic types.
    /// </summary>
    protected override void CreateWoodStatistics(StatisticGroupType groupType)
    {
        CreateSeparatorTile(groupType, Language.Common.Wood);
        CreateItemTile(groupType, StatisticType.UniversityRateWood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Produced, Language.Stronghold_Statistics_Looted_Screen.Wood));
        CreateItemTile(groupType, StatisticType.UniversityLossWood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Spent, Language.Stronghold_Statistics_Looted_Screen.Wood));
        CreateItemTile(groupType, StatisticType.UniversityBornOwnerWood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedInPlayersCity, Language.Stronghold_Statistics_Looted_Screen.Wood));
        CreateItemTile(groupType, StatisticType.UniversityBornResourceWood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedResourceInResourceLocations, Language.Stronghold_Statistics_Looted_Screen.Wood));
        CreateItemTile(groupType, StatisticType.UniversityStealWood, StringFormat(Language.Stronghold_Statistics_Looted_Screen.StolenFromCitiesOfOtherPlayers, Language.Stronghold_Statistics_Looted_Screen.Wood));
    }

    /// <summary>
    /// Metal section: the labels say Metal, but the statistic types are the Iron ones, so metal
    /// totals come from the Iron counters.
    /// </summary>
    protected override void CreateMetalStatistics(StatisticGroupType groupType)
    {
        CreateSeparatorTile(groupType, Language.Common.Metal);
        CreateItemTile(groupType, StatisticType.UniversityRateIron, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Produced, Language.Stronghold_Statistics_Looted_Screen.Metal));
        CreateItemTile(groupType, StatisticType.UniversityLossIron, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Spent, Language.Stronghold_Statistics_Looted_Screen.Metal));
        CreateItemTile(groupType, StatisticType.UniversityBornOwnerIron, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedInPlayersCity, Language.Stronghold_Statistics_Looted_Screen.Metal));
        CreateItemTile(groupType, StatisticType.UniversityBornResourceIron, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedResourceInResourceLocations, Language.Stronghold_Statistics_Looted_Screen.Metal));
        CreateItemTile(groupType, StatisticType.UniversityStealIron, StringFormat(Language.Stronghold_Statistics_Looted_Screen.StolenFromCitiesOfOtherPlayers, Language.Stronghold_Statistics_Looted_Screen.Metal));
    }

    /// <summary>
    /// Stone section, with the same order and templates, using the Stone statistic types.
    /// </summary>
    protected override void CreateStoneStatistics(StatisticGroupType groupType)
    {
        CreateSeparatorTile(groupType, Language.Common.Stone);
        CreateItemTile(groupType, StatisticType.UniversityRateStone, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Produced, Language.Stronghold_Statistics_Looted_Screen.Stone));
        CreateItemTile(groupType, StatisticType.UniversityLossStone, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Spent, Language.Stronghold_Statistics_Looted_Screen.Stone));
        CreateItemTile(groupType, StatisticType.UniversityBornOwnerStone, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedInPlayersCity, Language.Stronghold_Statistics_Looted_Screen.Stone));
        CreateItemTile(groupType, StatisticType.UniversityBornResourceStone, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedResourceInResourceLocations, Language.Stronghold_Statistics_Looted_Screen.Stone));
        CreateItemTile(groupType, StatisticType.UniversityStealStone, StringFormat(Language.Stronghold_Statistics_Looted_Screen.StolenFromCitiesOfOtherPlayers, Language.Stronghold_Statistics_Looted_Screen.Stone));
    }

    /// <summary>
    /// Silver section, with the same order and templates, using the Silver statistic types.
    /// </summary>
    protected override void CreateSilverStatistics(StatisticGroupType groupType)
    {
        CreateSeparatorTile(groupType, Language.Common.Silver);
        CreateItemTile(groupType, StatisticType.UniversityRateSilver, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Produced, Language.Stronghold_Statistics_Looted_Screen.Silver));
        CreateItemTile(groupType, StatisticType.UniversityLossSilver, StringFormat(Language.Stronghold_Statistics_Looted_Screen.Spent, Language.Stronghold_Statistics_Looted_Screen.Silver));
        CreateItemTile(groupType, StatisticType.UniversityBornOwnerSilver, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedInPlayersCity, Language.Stronghold_Statistics_Looted_Screen.Silver));
        CreateItemTile(groupType, StatisticType.UniversityBornResourceSilver, StringFormat(Language.Stronghold_Statistics_Looted_Screen.ProducedResourceInResourceLocations, Language.Stronghold_Statistics_Looted_Screen.Silver));
        CreateItemTile(groupType, StatisticType.UniversityStealSilver, StringFormat(Language.Stronghold_Statistics_Looted_Screen.StolenFromCitiesOfOtherPlayers, Language.Stronghold_Statistics_Looted_Screen.Silver));
    }

    /// <summary>
    /// Inserts value into the template str. The fixed-label text is returned only when both are
    /// null or empty. Otherwise string.Format fills the template's {0}, so an empty template with a
    /// non-empty value gives an empty caption.
    /// </summary>
    private static string StringFormat(string str, string value)
    {
        if ((string.IsNullOrEmpty(str) == true) && (string.IsNullOrEmpty(value) == true))
        {
            // Both inputs appear after their labels, so two missing strings show as visible text
            // instead of an empty caption.
            return ("строка = " + str + " значение = " + value);
        }
        else
        {
            return string.Format(str, value);
        }
    }
}
}
