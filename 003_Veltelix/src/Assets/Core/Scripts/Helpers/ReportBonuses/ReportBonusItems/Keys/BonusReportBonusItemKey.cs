/*
 * Item key for a Bonus entry that also carries a BonusType. Equality, ordering and hashing all
 * take BonusType into account, so keys for different bonus types stay separate in dictionaries and
 * sorted lists.
 */
using Braredex.Vikings.Server.API;

namespace Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems.Keys
{
  public class BonusReportBonusItemKey : ReportBonusItemKey
  {
    public readonly BonusType BonusType;

    public BonusReportBonusItemKey(BonusType bonusType) : base( ReportBonusItemType.Bonus )
    {
      BonusType = bonusType;
    }

    public override string Name => Language.ReportsStatisticsDialog.BonusType[(int)BonusType];
    
    /// <summary>
    /// The constructor always passes Bonus, so the left side of the || is false. Equality therefore
    /// needs the base check (not null, same Type) plus another BonusReportBonusItemKey with the
    /// same BonusType.
    /// </summary>
    public override bool Equals(ReportBonusItemKey other) => base.Equals(other) 
                                                             && (Type != ReportBonusItemType.Bonus || other is BonusReportBonusItemKey otherFiltersGroup && otherFiltersGroup.BonusType == BonusType);
    
    public override int CompareTo(ReportBonusItemKey other)
    {
      int comparison = base.CompareTo(other);
      // Keys are ordered by item type first, and by BonusType only when the types tie.
      return comparison == 0 ? BonusType.CompareTo( ( (BonusReportBonusItemKey)other ).BonusType ) : comparison;
    }
    
    public override bool Equals(object obj) => Equals(obj as ReportBonusItemKey);

    /// <summary>
    /// Type fills the low bits and BonusType is shifted above them. For example, Type 3 with
    /// BonusType 2 gives 3 | 512 = 515.
    /// </summary>
    public override int GetHashCode() => base.GetHashCode() | (int)BonusType << 8;
  }
}
