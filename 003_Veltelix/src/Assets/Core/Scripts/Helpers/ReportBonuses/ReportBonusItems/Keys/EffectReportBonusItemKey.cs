/*
 * Item key for an Effect entry, identified by an integer effect id. The id indexes the localized
 * effect names and is mixed into the ordering and the hash.
 */
namespace Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems.Keys
{
  public class EffectReportBonusItemKey : ReportBonusItemKey
  {
    public readonly int EffectId;

    public EffectReportBonusItemKey( int effectId ) : base( ReportBonusItemType.Effect )
    {
      EffectId = effectId;
    }

    /// <summary>
    /// EffectId is used directly as an index into the localized Effect table, so it must be within
    /// that table's range.
    /// </summary>
    public override string Name => Language.ReportsStatisticsDialog.Effect[EffectId];

    public override bool Equals(ReportBonusItemKey other) => other is EffectReportBonusItemKey otherFiltersGroup && otherFiltersGroup.EffectId == EffectId;

    public override int CompareTo(ReportBonusItemKey other)
    {
      int comparison = base.CompareTo(other);
      return comparison == 0 ? EffectId.CompareTo( ( (EffectReportBonusItemKey)other ).EffectId ) : comparison;
    }

    public override bool Equals(object obj) => Equals(obj as ReportBonusItemKey);

    /// <summary>
    /// The effect id is shifted left 8 bits and ORed with the item type. For example, type 2 with
    /// id 5 gives 2 | 1280 = 1282.
    /// </summary>
    public override int GetHashCode() => base.GetHashCode() | EffectId << 8;
  }
}
