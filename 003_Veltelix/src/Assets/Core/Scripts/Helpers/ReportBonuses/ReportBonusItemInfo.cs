/*
 * Holds one report bonus entry: whether it counts as positive, the filters that apply to it, and a
 * map from bonus type to item key. Instances are made only through the CreateSimple overloads, and
 * each narrower overload passes through to the one above it. An item type is first wrapped in a
 * base key, and that key then goes into a one-entry dictionary.
 */
using System.Collections.Generic;
using Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems.Keys;

namespace Assets.Core.Scripts.Helpers.ReportBonuses
{
  public class ReportBonusItemInfo
  {
    public readonly bool                                   IsPositive;
    public readonly Dictionary<ReportBonusType, ReportBonusItemKey> Types;
    public readonly ReportBonusFiltersGroup                Filters;

    /// <summary>
    /// The constructor is private, so every instance comes from a factory. The dictionary is stored
    /// as passed in, not copied.
    /// </summary>
    private ReportBonusItemInfo( bool isPositive, ReportBonusFiltersGroup filters, Dictionary<ReportBonusType, ReportBonusItemKey> types )
    {
      IsPositive = isPositive;
      Types      = types;
      Filters    = filters;
    }

    public static ReportBonusItemInfo CreateSimple( bool isPositive, ReportBonusFiltersGroup filters, Dictionary<ReportBonusType, ReportBonusItemKey> types ) => 
      new ReportBonusItemInfo( isPositive, filters, types );

    /// <summary>
    /// The one-entry dictionary uses EnumComparer.ReportBonusType as its key comparer, so lookups
    /// on it go through that comparer.
    /// </summary>
    public static ReportBonusItemInfo CreateSimple( bool isPositive, ReportBonusFiltersGroup filters, ReportBonusType type, ReportBonusItemKey key ) => 
      CreateSimple( isPositive, filters, new Dictionary<ReportBonusType, ReportBonusItemKey>( EnumComparer.ReportBonusType ) { {type, key} } );

    public static ReportBonusItemInfo CreateSimple( bool isPositive, ReportBonusFiltersGroup filters, ReportBonusType type, ReportBonusItemType key ) => 
      CreateSimple( isPositive, filters, type, new ReportBonusItemKey( key ) );
  }
}
