/*
 * Item key for a Building entry that is identified by its building type. Its display name needs a
 * building id, which it looks up once from the city building info and then caches.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems.Keys
{
  public class BuildingReportBonusItemKey : ReportBonusItemKey
  {
    public readonly DictionaryInfo.BuildingType BuildingType;

    /// <summary>
    /// -1 means the building id has not been looked up yet. Any value of 0 or more is the cached
    /// id.
    /// </summary>
    private int _id = -1;

    public BuildingReportBonusItemKey( DictionaryInfo.BuildingType buildingType ) : base( ReportBonusItemType.Building )
    {
      BuildingType = buildingType;
    }

    public override string Name
    {
      get
      {
        // Only the first read of Name calls DataHelper, always with CityType.City. Later reads use
        // the cached id to index the localized table.
        if( _id < 0 )
          _id = DataHelper.GetBuildingInfo( BuildingType, CityType.City ).Id;

        return Language.ReportsStatisticsDialog.BuildingType[_id];
      }
    }

    /// <summary>
    /// The base equality is not called here. A null or non-building key fails the pattern match and
    /// returns false.
    /// </summary>
    public override bool Equals(ReportBonusItemKey other) => other is BuildingReportBonusItemKey otherFiltersGroup && otherFiltersGroup.BuildingType == BuildingType;

    public override int CompareTo(ReportBonusItemKey other)
    {
      int comparison = base.CompareTo(other);
      return comparison == 0 ? BuildingType.CompareTo( ( (BuildingReportBonusItemKey)other ).BuildingType ) : comparison;
    }

    public override bool Equals(object obj) => Equals(obj as ReportBonusItemKey);

    public override int GetHashCode() => base.GetHashCode() | (int)BuildingType << 8;
  }
}
